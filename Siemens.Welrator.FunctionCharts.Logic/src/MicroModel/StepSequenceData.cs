/*
 * Holds the type id and the Parent and Elements relation ids for this object kind.
 * TransitionSequenceData declares the same two relation numbers, so only the type id, 5304580,
 * sets this class apart.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class StepSequenceData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304580);

        public static class Relations
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
            internal static readonly MicroRelationId Elements = GeneratedCodeHelper.CreateRelationId(1);
        }
    }
}
