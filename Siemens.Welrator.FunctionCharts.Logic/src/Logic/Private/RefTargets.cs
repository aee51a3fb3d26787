using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    [Flags]
    internal enum RefTargets : byte
    {
        /// <summary>
        /// None is zero. The other targets are separate bits, so Self | Parents = 3.
        /// </summary>
        None,

        /// <summary>
        /// the reference owner itself
        /// </summary>
        Self = 1,

        /// <summary>
        /// all parents, recursively
        /// </summary>
        Parents = 2,

        /// <summary>
        /// specific structure members (by index, name is uncheckable)
        /// spanned from the reference owner (which acts as the structure obj) and/or any of it's parents
        /// </summary>
        Members = 4,

        All = Self | Parents | Members
    }
}
