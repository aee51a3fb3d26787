using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Unity;
using static Siemens.Welrator.PlcSim.BL.ObjectModel.Model.ActionType;

namespace Siemens.Welrator.PlcSim.Common
{
    public class ActionSupport
    {
        private readonly Dictionary<ActionType, MultiLanguageString> AllActions;

        public ActionSupport()
        {
            // Registers the instance before the table exists.
            UnitySingletonExtension.RegisterSingleton(this);

            // Keys into the SequenceTable resource set; the text for each key is resolved per
            // culture at lookup time.
            AllActions = new Dictionary<ActionType, string>
            {
                { ContinuousSequence, "Continuous_Sequence" },
                { RepeatSequence, "Repeat_Sequence" },
                { SetToFrequency, "Set_to_Frequency" },
                { SetToValue, "Set_to_Value" },
                { StartSequence, "Start_Sequence" },
                { StopSequence, "Stop_Sequence" },
                { TriggerCondition, "Trigger_Condition" },
            }.ToDictionary(kvp => kvp.Key, kvp => new MultiLanguageString(kvp.Value, "Siemens.Welrator.PlcSim.Application.SequenceTable", "Siemens.Welrator.PlcSim.Sequence.Resource"));
        }

        /// <summary>
        /// Throws KeyNotFoundException for an ActionType missing from the table above.
        /// </summary>
        public string GetString(ActionType actionType, string culture)
        {
            return AllActions[actionType].ToString(culture);
        }
    }
}
