/*
 * Sorts sequence-table actions into three groups: start rows (Start_Sequence, Trigger_Condition),
 * end rows (Stop_Sequence, Continuous_Sequence, Repeat_Sequence) and job rows (Set_to_Value,
 * Set_to_Frequency). Each of the seven members in ActionTypes falls into exactly one group.
 */
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common.Annotations;
using static Siemens.Welrator.PlcSim.BL.ObjectModel.Model.ActionType;

namespace Siemens.Welrator.PlcSim.BL.Common.Helpers
{
    public static class ActionTypeExtensions
    {
        [NotNull]
        public static readonly IEnumerable<ActionType> ActionTypes = new[] { Set_to_Value, Set_to_Frequency, Stop_Sequence, Repeat_Sequence, Continuous_Sequence, Start_Sequence, Trigger_Condition };

        public static bool IsStartRow(this ActionType actionType)
        {
            // A value outside all three groups returns false from each check.
            return actionType == Start_Sequence || actionType == Trigger_Condition;
        }

        public static bool IsEndRow(this ActionType actionType)
        {
            return actionType == Stop_Sequence || actionType == Continuous_Sequence || actionType == Repeat_Sequence;
        }

        public static bool IsJobRow(this ActionType actionType)
        {
            return actionType == Set_to_Value || actionType == Set_to_Frequency;
        }
    }
}
