/*
 * Declares the identifiers for one model type: a type id, seven attribute ids, a TargetAttributes
 * set id and five relation ids, each taken from GeneratedCodeHelper. The attribute and relation
 * names and arguments match IOAssignmentData and OutputAssignmentData, minus IOAssignmentData's
 * SubstituteValue.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class InputAssignmentData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304339);

        public static class Attributes 
        {
            internal static readonly MicroAttributeId Negation = GeneratedCodeHelper.CreateAttributeId(1);

            internal static readonly MicroAttributeId SourceLocation = GeneratedCodeHelper.CreateAttributeId(2);

            internal static readonly MicroAttributeId SourceSize = GeneratedCodeHelper.CreateAttributeId(3);

            internal static readonly MicroAttributeId SinkLocation = GeneratedCodeHelper.CreateAttributeId(4);

            internal static readonly MicroAttributeId SinkSize = GeneratedCodeHelper.CreateAttributeId(5);

            /// <summary>
            /// SourcePartitionId and SinkPartitionId, arguments 6 and 7, are the last attributes of
            /// this type; argument 8 is not declared here.
            /// </summary>
            internal static readonly MicroAttributeId SourcePartitionId = GeneratedCodeHelper.CreateAttributeId(6);

            internal static readonly MicroAttributeId SinkPartitionId = GeneratedCodeHelper.CreateAttributeId(7);

        }

        public static class AttributeSets 
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations 
        {
            /// <summary>
            /// Parent uses argument -1 in every class of this set, so the same field name and value
            /// appear whatever the type.
            /// </summary>
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);

            internal static readonly MicroRelationId SourceExpression = GeneratedCodeHelper.CreateRelationId(1);

            internal static readonly MicroRelationId SinkExpression = GeneratedCodeHelper.CreateRelationId(2);

            internal static readonly MicroRelationId SourceChart = GeneratedCodeHelper.CreateRelationId(3);

            internal static readonly MicroRelationId SinkChart = GeneratedCodeHelper.CreateRelationId(4);
        }
    }
}
