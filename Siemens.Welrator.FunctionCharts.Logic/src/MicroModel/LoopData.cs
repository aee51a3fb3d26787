/*
 * Declares the type id, a target attribute set and three relations for this object kind, each
 * created once into a static readonly field.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class LoopData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304588);

        public static class AttributeSets
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations
        {
            /// <summary>
            /// Transition is declared first but numbered 2, after Elements at 1, because the
            /// arguments fix the numbers, not the field order. Parent stays at -1.
            /// </summary>
            internal static readonly MicroRelationId Transition = GeneratedCodeHelper.CreateRelationId(2);
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
            internal static readonly MicroRelationId Elements = GeneratedCodeHelper.CreateRelationId(1);
        }
    }
}
