/*
 * Declares the identifiers for one model type: a type id from GeneratedCodeHelper, three attribute
 * ids, one attribute-set id and a Parent relation id. They are grouped in nested static classes,
 * so callers write names such as CfcPartitionData.Attributes.Name.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class CfcPartitionData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304347);

        public static class Attributes 
        {
            internal static readonly MicroAttributeId Name = GeneratedCodeHelper.CreateAttributeId(1);

            internal static readonly MicroAttributeId Id = GeneratedCodeHelper.CreateAttributeId(2);

            /// <summary>
            /// The attribute arguments run 1, 2, 4 with no 3, so code must not assume a dense 1..n
            /// range of attribute ids for this type.
            /// </summary>
            internal static readonly MicroAttributeId Comment = GeneratedCodeHelper.CreateAttributeId(4);

        }

        public static class AttributeSets 
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations 
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
        }
    }
}
