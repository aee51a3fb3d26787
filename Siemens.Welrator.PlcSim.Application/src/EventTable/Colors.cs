/*
 * Holds two shared colors, parsed once from HTML hex notation, for the background and text of add
 * cells.
 */
using System.Drawing;

namespace Siemens.Welrator.PlcSim.Application.EventTable
{
    internal static class Colors
    {
        public static readonly Color AddCellBackColor = ColorTranslator.FromHtml("#F0F0F0");
        public static readonly Color AddCellForeColor = ColorTranslator.FromHtml("#939393");
    }
}
