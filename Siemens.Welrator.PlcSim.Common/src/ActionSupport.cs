/*
 * Builds a table from each of seven ActionType values to a MultiLanguageString and returns the
 * text for a given culture. The constructor registers the instance through UnitySingletonExtension
 * and fills the table once, and GetString only reads it.
 */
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
            UnitySingletonExtension.RegisterSingleton(this);

            // Each key string is the enum member's own name, and ToDictionary wraps it with the
            // same two fixed strings, so a new ActionType needs a row here.
            AllActions = new Dictionary<ActionType, string>
            {
                { Continuous_Sequence, "Continuous_Sequence" },
                { Repeat_Sequence, "Repeat_Sequence" },
                { Set_to_Frequency, "Set_to_Frequency" },
                { Set_to_Value, "Set_to_Value" },
                { Start_Sequence, "Start_Sequence" },
                { Stop_Sequence, "Stop_Sequence" },
                { Trigger_Condition, "Trigger_Condition" },
            }.ToDictionary(kvp => kvp.Key, kvp => new MultiLanguageString(kvp.Value, "Siemens.Welrator.PlcSim.Application.SequenceTable", "Siemens.Welrator.PlcSim.Sequence.Resource"));
        }

        public string GetString(ActionType actionType, string culture)
        {
            // An ActionType that is not in the table makes the indexer throw KeyNotFoundException.
            return AllActions[actionType].ToString(culture);
        }
    }
}
