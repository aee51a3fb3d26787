using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Specifies which maintenance has to be applied for a relationship change.
    /// </summary>
    [Flags]
    internal enum MaintenanceTriggers
    {
        /// <summary>
        /// Each trigger is a distinct bit, so several can be combined in one value.
        /// </summary>
        None = 0b00000,

        Create = 0b00001,

        CreateChild = 0b00010,

        DeleteChild = 0b00100,

        ChangeSequence = 0b01000,

        Dependencies = 0b10000
    }
}
