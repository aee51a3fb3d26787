/*
 * Mirrors CallData id for id, except for its own type id. It has the same six attribute numbers,
 * the same two attribute sets and the same Parent and Parameters relations, each held in a static
 * readonly field built by GeneratedCodeHelper.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class FcCallData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304594);

        public static class Attributes
        {
            /// <summary>
            /// Name, Comment and TypeIndex take 3 to 5, ahead of Location and Size at 1 and 2. The
            /// numbers come from the arguments, not from declaration order.
            /// </summary>
            internal static readonly MicroAttributeId Name = GeneratedCodeHelper.CreateAttributeId(3);
            internal static readonly MicroAttributeId Comment = GeneratedCodeHelper.CreateAttributeId(4);
            internal static readonly MicroAttributeId TypeIndex = GeneratedCodeHelper.CreateAttributeId(5);
            internal static readonly MicroAttributeId Location = GeneratedCodeHelper.CreateAttributeId(1);
            internal static readonly MicroAttributeId Size = GeneratedCodeHelper.CreateAttributeId(2);
            /// <summary>
            /// ParameterInfo uses 31. A new attribute numbered 1 to 5 or 31 would share an id with
            /// an existing field.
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
