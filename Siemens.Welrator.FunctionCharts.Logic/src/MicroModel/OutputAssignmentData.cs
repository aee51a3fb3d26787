/*
 * Declares the identifiers for one model type: a type id, seven attribute ids, one attribute-set
 * id and five relation ids. Its members copy InputAssignmentData's exactly, so the two differ only
 * in TypeId; IOAssignmentData has the same members plus SubstituteValue.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class OutputAssignmentData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304340);

        public static class Attributes 
        {
            /// <summary>
            /// Negation is argument 1 in all three assignment classes. Because these ids are static
            /// readonly rather than const, they cannot serve as switch case labels or as attribute
            /// arguments.
            /// </summary>
            internal static readonly MicroAttributeId Negation = GeneratedCodeHelper.CreateAttributeId(1);

            internal static readonly MicroAttributeId SourceLocation = GeneratedCodeHelper.CreateAttributeId(2);

            internal static readonly MicroAttributeId SourceSize = GeneratedCodeHelper.CreateAttributeId(3);

            internal static readonly MicroAttributeId SinkLocation = GeneratedCodeHelper.CreateAttributeId(4);

            internal static readonly MicroAttributeId SinkSize = GeneratedCodeHelper.CreateAttributeId(5);

            internal static readonly MicroAttributeId SourcePartitionId = GeneratedCodeHelper.CreateAttributeId(6);

            internal static readonly MicroAttributeId SinkPartitionId = GeneratedCodeHelper.CreateAttributeId(7);

        }

        public static class AttributeSets 
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations 
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);

            /// <summary>
            /// SourceExpression and SinkExpression take arguments 1 and 2, and the chart relations
            /// take 3 and 4, keeping source before sink in each pair.
            /// </summary>
            internal static readonly MicroRelationId SourceExpression = GeneratedCodeHelper.CreateRelationId(1);

            internal static readonly MicroRelationId SinkExpression = GeneratedCodeHelper.CreateRelationId(2);

            internal static readonly MicroRelationId SourceChart = GeneratedCodeHelper.CreateRelationId(3);

            internal static readonly MicroRelationId SinkChart = GeneratedCodeHelper.CreateRelationId(4);
        }
    }
}
