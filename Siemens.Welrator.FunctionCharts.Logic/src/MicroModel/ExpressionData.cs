/*
 * Holds the identifiers for one model type: its type id and six relation ids. All are static
 * readonly values fetched from GeneratedCodeHelper when their nested class is first used.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class ExpressionData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304341);

        public static class Relations 
        {
            /// <summary>
            /// Relations 11 to 15 carry the same names and arguments in ExternalVarData,
            /// HardReferenceData, ParameterData and SymbolicReferenceData.
            /// </summary>
            internal static readonly MicroRelationId IOAssignmentsAsSource = GeneratedCodeHelper.CreateRelationId(11);

            internal static readonly MicroRelationId IOAssignmentsAsSink = GeneratedCodeHelper.CreateRelationId(12);

            internal static readonly MicroRelationId ForcedUnit = GeneratedCodeHelper.CreateRelationId(13);

            internal static readonly MicroRelationId ReferencedUnit = GeneratedCodeHelper.CreateRelationId(14);

            internal static readonly MicroRelationId HardReferences = GeneratedCodeHelper.CreateRelationId(15);

            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
        }
    }
}
