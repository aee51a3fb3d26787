/*
 * Immutable description of a stored input trigger: the tag's address and name, the comparison
 * operator and value, and two validity flags. CreateString renders it back into the "tag operator
 * value" text the editor shows.
 */
using System.Text;

using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.InputTriggerControl.BusinessLogic
{
    public class InputTriggerData
    {
        public InputTriggerData(InputTriggerData triggerData)
        {
            RealAddress = triggerData.RealAddress;
            TagAddress = triggerData.TagAddress;
            TagName = triggerData.TagName;
            ComparisonOperation = triggerData.ComparisonOperation;
            ComparisonValue = triggerData.ComparisonValue;
            IsTagValid = triggerData.IsTagValid;
            IsValueValid = triggerData.IsValueValid;
        }

        /// <summary>
        /// The value argument precedes the operation argument, and each is assigned to its matching
        /// property, so positional callers must keep this order.
        /// </summary>
        public InputTriggerData(
            IAddress realAddress,
            string address,
            string name,
            string comparisonValue,
            string comparisonType,
            bool isTagValid,
            bool isValueValid)
        {
            RealAddress = realAddress;
            TagAddress = address;
            TagName = name;
            ComparisonOperation = comparisonType;
            ComparisonValue = comparisonValue;
            IsTagValid = isTagValid;
            IsValueValid = isValueValid;
        }

        public IAddress RealAddress { get; }

        public string TagAddress { get; }

        public string TagName { get; }

        public string ComparisonValue { get; }

        public string ComparisonOperation { get; }

        public bool IsTagValid { get; }

        public bool IsValueValid { get; }

        public string CreateString()
        {
            StringBuilder triggerBuilder = new StringBuilder();
            // The name is preferred, and the address is used when no name is set.
            triggerBuilder.Append(!string.IsNullOrEmpty(TagName) ? TagName : TagAddress);
            triggerBuilder.Append(" ");
            triggerBuilder.Append(ComparisonOperation);
            // Boolean operators already contain their value: name "Start" with "= TRUE" gives
            // "Start = TRUE", while "=" with value "5" gives "Start = 5".
            if (!SequenceTriggerBusinessLogic.IsBooleanTrigger(ComparisonOperation))
            {
                triggerBuilder.Append(" ");
                triggerBuilder.Append(ComparisonValue);
            }

            return triggerBuilder.ToString();
        }
    }
}
