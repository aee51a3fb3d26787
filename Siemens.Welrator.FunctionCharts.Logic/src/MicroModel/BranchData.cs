/*
 * Holds the MicroFrame type id and the two relation ids, Parent and Sequences, that address this
 * object kind. It declares no attribute set, unlike AlternativeBranchData and ParallelBranchData,
 * which use the same relation numbers.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class BranchData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304583);

        public static class Relations
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
            internal static readonly MicroRelationId Sequences = GeneratedCodeHelper.CreateRelationId(1);
        }
    }
}
