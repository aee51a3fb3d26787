/*
 * Collects the identifiers for this object kind: a MicroFrame type id, three attribute ids, three
 * relation ids and ten LocalTypeId values under HostedTypes. Each is a static readonly field set
 * once from a GeneratedCodeHelper call with a literal argument.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class SequencerData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304578);

        public static class Attributes
        {
            /// <summary>
            /// The three attributes use 101 to 103, far from the low numbers starting at 1 that the
            /// other classes here use for attributes.
            /// </summary>
            internal static readonly MicroAttributeId StartConditionLoupe = GeneratedCodeHelper.CreateAttributeId(101);
            internal static readonly MicroAttributeId PreprocessingLoupe = GeneratedCodeHelper.CreateAttributeId(102);
            internal static readonly MicroAttributeId PostprocessingLoupe = GeneratedCodeHelper.CreateAttributeId(103);
        }

        public static class Relations
        {
            /// <summary>
            /// TextBlocks is 10 and Elements is 1, with Parent at -1 as in every class here.
            /// </summary>
            internal static readonly MicroRelationId TextBlocks = GeneratedCodeHelper.CreateRelationId(10);
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
            internal static readonly MicroRelationId Elements = GeneratedCodeHelper.CreateRelationId(1);
        }

        public static class HostedTypes
        {
            /// <summary>
            /// Hosted type numbers run from 1 to 10 in declaration order. They are separate from
            /// the TypeId values of the classes with matching names: StepData's type id is 5304584,
            /// while its local id here is 4.
            /// </summary>
            internal static readonly LocalTypeId TextBlockData = GeneratedCodeHelper.CreateLocalTypeId(1);
            internal static readonly LocalTypeId StepSequenceData = GeneratedCodeHelper.CreateLocalTypeId(2);
            internal static readonly LocalTypeId TransitionSequenceData = GeneratedCodeHelper.CreateLocalTypeId(3);
            internal static readonly LocalTypeId StepData = GeneratedCodeHelper.CreateLocalTypeId(4);
            internal static readonly LocalTypeId TransitionData = GeneratedCodeHelper.CreateLocalTypeId(5);
            internal static readonly LocalTypeId ParallelBranchData = GeneratedCodeHelper.CreateLocalTypeId(6);
            internal static readonly LocalTypeId AlternativeBranchData = GeneratedCodeHelper.CreateLocalTypeId(7);
            internal static readonly LocalTypeId LoopData = GeneratedCodeHelper.CreateLocalTypeId(8);
            internal static readonly LocalTypeId JumpBranchData = GeneratedCodeHelper.CreateLocalTypeId(9);
            internal static readonly LocalTypeId JumpData = GeneratedCodeHelper.CreateLocalTypeId(10);

        }
    }
}
