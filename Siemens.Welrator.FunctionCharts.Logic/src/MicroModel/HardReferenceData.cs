/*
 * Lists the identifiers for one model type: its type id, one attribute-set id and seven relation
 * ids. These are TargetExpression, Parent, and the 11 to 15 group shared with ExpressionData.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class HardReferenceData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304345);

        public static class AttributeSets 
        {
            /// <summary>
            /// The same name and argument 1 are used for TargetAttributes in CfcPartitionData,
            /// IOAssignmentData and other classes here, so a reader must go by the containing class
            /// to know which type's set is meant.
            /// </summary>
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations 
        {
            internal static readonly MicroRelationId TargetExpression = GeneratedCodeHelper.CreateRelationId(1);

            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);

            internal static readonly MicroRelationId IOAssignmentsAsSource = GeneratedCodeHelper.CreateRelationId(11);

            internal static readonly MicroRelationId IOAssignmentsAsSink = GeneratedCodeHelper.CreateRelationId(12);

            internal static readonly MicroRelationId ForcedUnit = GeneratedCodeHelper.CreateRelationId(13);

            internal static readonly MicroRelationId ReferencedUnit = GeneratedCodeHelper.CreateRelationId(14);

            internal static readonly MicroRelationId HardReferences = GeneratedCodeHelper.CreateRelationId(15);
        }
    }
}
