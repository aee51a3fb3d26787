/*
 * Exposes an English label for each of seven action types as static properties, each delegating to
 * one helper that asks the container-resolved ActionSupport for the en-US string.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common.Resources;

namespace Siemens.Welrator.PlcSim.Common.Constants
{
    /// <summary>
    /// Needs no instance, but every property read requires the container to resolve an
    /// ActionSupport at that moment.
    /// </summary>
    public static class ActionCode
    {
        /// <summary>
        /// Expression-bodied, so nothing is cached: every read repeats the lookup and returns
        /// whatever the current ActionSupport yields.
        /// </summary>
        public static string Set_to_Value => GetString(ActionType.Set_to_Value);

        public static string Set_to_Frequencey => GetString(ActionType.Set_to_Frequency);

        public static string Stop_Sequence => GetString(ActionType.Stop_Sequence);
        
        public static string Continuous_Sequence => GetString(ActionType.Continuous_Sequence);
        
        public static string Start_Sequence => GetString(ActionType.Start_Sequence);
        
        public static string Repeat_Sequence => GetString(ActionType.Repeat_Sequence);

        public static string Trigger_Condition => GetString(ActionType.Trigger_Condition);
        
        private static string GetString(ActionType action)
        {
            // Labels are always English whatever the UI culture; ActionSupport is resolved from
            // the container on every access.
            return Ioc.Resolve<ActionSupport>().GetString(action, "en-US");
        }
    }
}
