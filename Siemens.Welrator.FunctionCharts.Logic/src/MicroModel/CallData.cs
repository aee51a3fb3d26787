/*
 * Collects the MicroFrame identifiers for this object kind: a type id, six attribute ids, two
 * attribute sets and two relations, each stored in a static readonly field filled by a
 * GeneratedCodeHelper call. FcCallData declares the same attribute, set and relation numbers and
 * differs only in its type id.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class CallData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304593);

        public static class Attributes
        {
            /// <summary>
            /// The arguments set the numbers, not the field order. Name is 3, while Location and
            /// Size, declared later, are 1 and 2. Moving a field is harmless, but changing an
            /// argument changes the id.
            /// </summary>
            internal static readonly MicroAttributeId Name = GeneratedCodeHelper.CreateAttributeId(3);
            internal static readonly MicroAttributeId Comment = GeneratedCodeHelper.CreateAttributeId(4);
            internal static readonly MicroAttributeId TypeIndex = GeneratedCodeHelper.CreateAttributeId(5);
            internal static readonly MicroAttributeId Location = GeneratedCodeHelper.CreateAttributeId(1);
            internal static readonly MicroAttributeId Size = GeneratedCodeHelper.CreateAttributeId(2);
            /// <summary>
            /// ParameterInfo jumps to 31, which leaves the numbers 6 to 30 unused in this class.
            /// </summary>
            internal static readonly MicroAttributeId ParameterInfo = GeneratedCodeHelper.CreateAttributeId(31);
        }

        public static class AttributeSets
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
            internal static readonly MicroAttributeSetId ExtraAttributes = GeneratedCodeHelper.CreateAttributeSetId(2);
        }

        public static class Relations
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
            internal static readonly MicroRelationId Parameters = GeneratedCodeHelper.CreateRelationId(1);
        }
    }
}
