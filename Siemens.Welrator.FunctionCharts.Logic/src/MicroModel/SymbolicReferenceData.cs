/*
 * Holds the identifiers for one model type: a type id and a single Path attribute id. It also
 * declares Parent and the 11 to 15 relation group that ExpressionData, ExternalVarData,
 * HardReferenceData and ParameterData also declare.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class SymbolicReferenceData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304346);

        public static class Attributes 
        {
            internal static readonly MicroAttributeId Path = GeneratedCodeHelper.CreateAttributeId(1);

        }

        public static class Relations 
        {
            /// <summary>
            /// Nested public static classes inside this internal class are reachable only within
            /// the assembly, so the public and internal modifiers on these fields give the same
            /// reach.
            /// </summary>
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);

            internal static readonly MicroRelationId IOAssignmentsAsSource = GeneratedCodeHelper.CreateRelationId(11);

            internal static readonly MicroRelationId IOAssignmentsAsSink = GeneratedCodeHelper.CreateRelationId(12);

            internal static readonly MicroRelationId ForcedUnit = GeneratedCodeHelper.CreateRelationId(13);

            internal static readonly MicroRelationId ReferencedUnit = GeneratedCodeHelper.CreateRelationId(14);

            internal static readonly MicroRelationId HardReferences = GeneratedCodeHelper.CreateRelationId(15);
        }
    }
}
