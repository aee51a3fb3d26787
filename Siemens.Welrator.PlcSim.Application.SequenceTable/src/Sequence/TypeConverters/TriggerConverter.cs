/*
 * Turns an edited InputTrigger into the InputTriggerData used for display, and validates it
 * against the row along the way. The constructor binds a TriggerValidator to the same core object.
 * Each conversion rebuilds the trigger text and asks the validator to check it. For boolean events
 * it then rewrites the trigger's value and event. Finally it copies address, name, value, event
 * and validity into a new InputTriggerData.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.Controls.InputTriggerControl.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.Validators;
using System;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.PlcSim.Sequence.TypeConverters
{
    class TriggerConverter : TypeConverter
    {
        readonly TriggerValidator TriggerValidator;

        ICoreObject CoreObject { get; }

        public TriggerConverter(ICoreObject coreObject) {
            CoreObject = coreObject;
            TriggerValidator = new TriggerValidator(CoreObject);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(InputTrigger)); 
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(InputTriggerData));
        }

        static InputTriggerData CreateInputTriggerData(InputTrigger inputTrigger, bool isValid) {
            var address = inputTrigger.AutoCompleteSolution;
            var value = inputTrigger.Value;
            var evt = inputTrigger.TriggerEvent;
            // The same validity flag fills both flag arguments of InputTriggerData.
            return new InputTriggerData(address.Address, address.AddressString, address.Name, value, evt, isValid, isValid);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Anything that is not an InputTrigger, including null, converts to null.
            if (!(value is InputTrigger newTrigger)) { return null; }
            var stringTrigger = newTrigger.GetTriggerString();
            // Validation runs on the text built before the boolean rewrite below, so the result
            // reflects the trigger as entered.
            var isTriggerCorrect = TriggerValidator.CheckAndSetTrigger(stringTrigger);
            var eventString = newTrigger.GetEventString();
            var isBooleanTrigger = SequenceTriggerBusinessLogic.IsBooleanTrigger(eventString);
            if (!isBooleanTrigger)
            {
                return CreateInputTriggerData(newTrigger, isTriggerCorrect);
            }
            var booleanValue = newTrigger.GetBooleanValue();
            // For boolean events the trigger's value and event are overwritten on the caller's
            // InputTrigger object itself.
            newTrigger.Value = booleanValue;
            newTrigger.TriggerEvent = eventString;
            return CreateInputTriggerData(newTrigger, isTriggerCorrect);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Follows the same path as ConvertFrom, so value must be an InputTrigger or the result
            // is null.
            return ConvertFrom(context, culture, value);
        }
    }
}
