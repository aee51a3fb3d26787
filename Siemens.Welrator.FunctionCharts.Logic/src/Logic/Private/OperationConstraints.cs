using System;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Constraint flags to be evaluated by <see cref="IRepresentative"/> objects when
    /// <see cref="IRepresentative.OnAccess"/> and <see cref="IRepresentative.OnEdit"/>
    /// respectively get called.
    /// </summary>
    [Flags]
    internal enum OperationConstraints
    {
        /// <summary>
        /// SkipAccessAndEditCheck is SkipAccessCheck | SkipEditCheck (1 | 2 = 3), so test single
        /// skips by bit, not by equality. Merge is a separate bit and can be combined with either
        /// skip.
        /// </summary>
        None = 0,

        /// <summary>
        /// Skips the evaluation of an existing <see cref="AccessUnit"/>. For internal use.
        /// </summary>
        SkipAccessCheck = 1,

        /// <summary>
        /// Skips the evaluation of an existing <see cref="EditContext"/>. For internal use.
        /// </summary>
        SkipEditCheck = 2,

        /// <summary>
        /// Skips the evaluation of an existing context and unit. For internal use.
        /// </summary>
        SkipAccessAndEditCheck = 3,

        /// <summary>
        /// Merges access and edit state with an outer object.
        /// Or e.g. check and overwrite part of the expected state.
        /// </summary>
        Merge = 4
    }
}
