/*
 * Declares the identifiers for one model type: a type id, eight attribute ids, one attribute-set
 * id and five relation ids, each fetched once through GeneratedCodeHelper. Attributes 1 to 7,
 * Parent and relations 1 to 4 repeat InputAssignmentData and OutputAssignmentData name for name
 * and argument for argument. SubstituteValue is the one extra attribute.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class IOAssignmentData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304338);

        public static class Attributes 
        {
            internal static readonly MicroAttributeId Negation = GeneratedCodeHelper.CreateAttributeId(1);

            internal static readonly MicroAttributeId SourceLocation = GeneratedCodeHelper.CreateAttributeId(2);

            internal static readonly MicroAttributeId SourceSize = GeneratedCodeHelper.CreateAttributeId(3);

            internal static readonly MicroAttributeId SinkLocation = GeneratedCodeHelper.CreateAttributeId(4);

            internal static readonly MicroAttributeId SinkSize = GeneratedCodeHelper.CreateAttributeId(5);

            internal static readonly MicroAttributeId SourcePartitionId = GeneratedCodeHelper.CreateAttributeId(6);

            internal static readonly MicroAttributeId SinkPartitionId = GeneratedCodeHelper.CreateAttributeId(7);

            /// <summary>
            /// SubstituteValue, argument 8, exists only in this class; InputAssignmentData and
            /// OutputAssignmentData stop at 7, so code written against all three can rely only on
            /// ids 1 to 7.
            /// </summary>
            internal static readonly MicroAttributeId SubstituteValue = GeneratedCodeHelper.CreateAttributeId(8);

        }

        public static class AttributeSets 
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations 
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);

            /// <summary>
            /// The expression and chart relations come in source and sink pairs that mirror the
            /// Source and Sink attributes above.
            /// </summary>
            internal static readonly MicroRelationId SourceExpression = GeneratedCodeHelper.CreateRelationId(1);

            internal static readonly MicroRelationId SinkExpression = GeneratedCodeHelper.CreateRelationId(2);

            internal static readonly MicroRelationId SourceChart = GeneratedCodeHelper.CreateRelationId(3);

            internal static readonly MicroRelationId SinkChart = GeneratedCodeHelper.CreateRelationId(4);
        }
    }
}
