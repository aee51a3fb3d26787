/*
 * Holds the MicroFrame type id and three relation ids for this object kind. It declares no
 * attributes or attribute sets.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class JumpData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304590);

        public static class Relations
        {
            /// <summary>
            /// Transition is 1 here but 2 in LoopData, so the same number names different relations
            /// in different classes.
            /// </summary>
            internal static readonly MicroRelationId Transition = GeneratedCodeHelper.CreateRelationId(1);
            internal static readonly MicroRelationId TargetStep = GeneratedCodeHelper.CreateRelationId(2);
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
        }
    }
}
