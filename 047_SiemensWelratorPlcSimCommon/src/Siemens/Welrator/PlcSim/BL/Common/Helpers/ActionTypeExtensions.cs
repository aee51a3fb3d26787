using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common.Annotations;
using static Siemens.Welrator.PlcSim.BL.ObjectModel.Model.ActionType;

namespace Siemens.Welrator.PlcSim.BL.Common.Helpers
{
    public static class ActionTypeExtensions
    {
        /// <summary>
        /// Every action type in a fixed order; callers that list actions get this order.
        /// </summary>
        [NotNull]
        public static readonly IEnumerable<ActionType> ActionTypes = new[] { SetToValue, SetToFrequency, StopSequence, RepeatSequence, ContinuousSequence, StartSequence, TriggerCondition };

        /// <summary>
        /// Start rows and job rows are disjoint; the end actions belong to neither.
        /// </summary>
        public static bool IsStartRow(this ActionType actionType)
        {
            return actionType == StartSequence || actionType == TriggerCondition;
        }

        public static bool IsJobRow(this ActionType actionType)
        {
            return actionType == SetToValue || actionType == SetToFrequency;
        }
    }
}
