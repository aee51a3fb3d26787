/*
 * Holds one trigger as entered in the editor, a resolved tag plus a comparison operator and value,
 * and renders it as text. GetTriggerString and GetEventString build display strings with the value
 * upper-cased, and GetBooleanValue maps a TRUE or FALSE equality trigger to a digit.
 */
using System.Text;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic
{
    public class InputTrigger
    {
        public InputTrigger(TriggerControlAutoCompleteSolution autoCompleteSolution, string value, string triggerEvent)
        {
            AutoCompleteSolution = autoCompleteSolution;
            Value = value;
            TriggerEvent = triggerEvent;
        }

        public TriggerControlAutoCompleteSolution AutoCompleteSolution { get; }
        public string Value { get; set; }
        public string TriggerEvent { get; set; }

        public string GetTriggerString()
        {
            // Without a resolved tag there is nothing to name, so an empty string is returned
            // instead of a partial trigger.
            if (AutoCompleteSolution == null)
            {
                return "";
            }

            string value = Value.ToUpperInvariant();
            string completeTriggerEvent = TriggerEvent + " " + Value.ToUpperInvariant();

            StringBuilder trigger = new StringBuilder();
            // The tag name is preferred; an unnamed tag falls back to its address string.
            trigger.Append(string.IsNullOrEmpty(AutoCompleteSolution.Name)
                ? AutoCompleteSolution.AddressString
                : AutoCompleteSolution.Name);
            trigger.Append(" ");

            if (SequenceTriggerBusinessLogic.IsBooleanTrigger(completeTriggerEvent))
            {
                trigger.Append(completeTriggerEvent);
                return trigger.ToString();
            }

            trigger.Append(TriggerEvent);
            trigger.Append(" ");
            trigger.Append(value);

            return trigger.ToString();
        }

        public string GetEventString()
        {
            return TriggerEvent + " " + Value.ToUpperInvariant();
        }

        public string GetBooleanValue()
        {
            // Only an "=" operator can carry a boolean: "=" with "true" yields "1", while "<>", or
            // a value other than true or false, yields an empty string.
            if (TriggerEvent != "=")
            {
                return "";
            }

            string booleanValue = Value.ToUpperInvariant();
            if (booleanValue == "FALSE")
            {
                return "0";
            }
            if (booleanValue == "TRUE")
            {
                return "1";
            }
            return "";
        }
    }
}
