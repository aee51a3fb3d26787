/*
 * Declares the type id of one model type, seven relation ids and one hosted local type id, without
 * importing the Logic namespace that its sibling files bring in.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class ProgramSfcData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304577);

        public static class Relations 
        {
            /// <summary>
            /// Sequencers takes argument 101, well above the 10 to 14 range of the other non-parent
            /// relations, and is listed first although its number is highest.
            /// </summary>
            internal static readonly MicroRelationId Sequencers = GeneratedCodeHelper.CreateRelationId(101);

            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);

            internal static readonly MicroRelationId ForcedExpressions = GeneratedCodeHelper.CreateRelationId(11);

            internal static readonly MicroRelationId ReferencedExpressions = GeneratedCodeHelper.CreateRelationId(12);

            internal static readonly MicroRelationId SymbolicReferences = GeneratedCodeHelper.CreateRelationId(13);

            internal static readonly MicroRelationId WatchValues = GeneratedCodeHelper.CreateRelationId(14);

            internal static readonly MicroRelationId IOVariables = GeneratedCodeHelper.CreateRelationId(10);
        }

        public static class HostedTypes 
        {
            internal static readonly LocalTypeId IOVariableData = GeneratedCodeHelper.CreateLocalTypeId(1);
        }
    }
}
