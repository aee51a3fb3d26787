/*
 * Independent bit flags, so Value, Enable, Visible, ReadOnly and Unknown can be set together in
 * one value.
 */
using System;
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    [Flags]
    internal enum StatusValueCheckBox
    {
        None = 0,
        Value = 1,
        Enable = 2,
        Visible = 4,
        ReadOnly = 8,
        Unknown = 16
    }
}
