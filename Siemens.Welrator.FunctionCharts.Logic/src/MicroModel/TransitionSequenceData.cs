/*
 * Holds the type id and the Parent and Elements relation ids for this object kind, each created
 * once in a static readonly field. The relation numbers equal those of StepSequenceData and
 * SequenceData.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class TransitionSequenceData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304581);

        public static class Relations
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
            internal static readonly MicroRelationId Elements = GeneratedCodeHelper.CreateRelationId(1);
        }
    }
}
