/*
 * Declares the MicroFrame type id, nine attribute ids, one target attribute set and two relations
 * for this object kind, each set once into a static readonly field through GeneratedCodeHelper.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.AdvancedProtection;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class StepData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304584);

        public static class Attributes
        {
            internal static readonly MicroAttributeId Name = GeneratedCodeHelper.CreateAttributeId(1);
            internal static readonly MicroAttributeId Comment = GeneratedCodeHelper.CreateAttributeId(2);
            /// <summary>
            /// The three loupe-named attributes take 3 to 5, while the loupe-named attributes of
            /// SequencerData use 101 to 103. Each class numbers its attributes on its own, so the
            /// numbers alone do not show whether two attributes correspond.
            /// </summary>
            internal static readonly MicroAttributeId InitializationLoupe = GeneratedCodeHelper.CreateAttributeId(3);
            internal static readonly MicroAttributeId ProcessingLoupe = GeneratedCodeHelper.CreateAttributeId(4);
            internal static readonly MicroAttributeId TerminationLoupe = GeneratedCodeHelper.CreateAttributeId(5);
            /// <summary>
            /// Attribute numbers run without gaps from 1 to 9 in declaration order, so 10 is the
            /// lowest free number.
            /// </summary>
            internal static readonly MicroAttributeId MinActivityTime = GeneratedCodeHelper.CreateAttributeId(6);
            internal static readonly MicroAttributeId MaxActivityTime = GeneratedCodeHelper.CreateAttributeId(7);
            internal static readonly MicroAttributeId AckRequest = GeneratedCodeHelper.CreateAttributeId(8);
            internal static readonly MicroAttributeId Kind = GeneratedCodeHelper.CreateAttributeId(9);
        }

        public static class AttributeSets
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations
        {
            /// <summary>
            /// TargetingJumps is the only child relation, at 1, and Parent keeps -1.
            /// </summary>
            internal static readonly MicroRelationId TargetingJumps = GeneratedCodeHelper.CreateRelationId(1);
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
        }
    }
}
