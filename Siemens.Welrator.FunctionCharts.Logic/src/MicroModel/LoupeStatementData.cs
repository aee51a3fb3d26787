/*
 * Declares the type id, two attribute ids, one target attribute set and the Parent relation for
 * this object kind, each built once into a static readonly field.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class LoupeStatementData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304592);

        public static class Attributes
        {
            /// <summary>
            /// Location and Size use 1 and 2 here. CallData and FcCallData give their attributes of
            /// the same names the same two numbers.
            /// </summary>
            internal static readonly MicroAttributeId Location = GeneratedCodeHelper.CreateAttributeId(1);
            internal static readonly MicroAttributeId Size = GeneratedCodeHelper.CreateAttributeId(2);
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
