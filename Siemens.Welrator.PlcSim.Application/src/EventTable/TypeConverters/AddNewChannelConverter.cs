/*
 * Converts the add-channel cell between text and channel numbers. A null value stands for the
 * add-new-channel prompt, and any other value is handled by ChannelNumberConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.EventTable.TypeConverters
{
    internal class AddNewChannelConverter : TypeConverter
    {
        private readonly ChannelNumberConverter ChannelNumberConverter = new ChannelNumberConverter();

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(MultiLanguageString) || sourceType == typeof(string);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) =>
            destinationType == typeof(MultiLanguageString) || destinationType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string stringValue = value?.ToString();
            // Blank input, or the prompt text itself, means no channel was entered, so null is
            // returned without trying to parse.
            if (string.IsNullOrWhiteSpace(stringValue) || stringValue == Resources.AddNewChannelPrompt)
                return null;

            return ChannelNumberConverter.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Null is shown as the localized prompt: as a MultiLanguageString when that type is
            // requested, otherwise as its string.
            if (value == null)
            {
                var multiLanguageString = MultiLanguage.Load(() => Resources.AddNewChannelPrompt);
                if (destinationType == typeof(MultiLanguageString))
                    return multiLanguageString;

                return multiLanguageString.ToString();
            }
            // Non-null values follow the channel number rules, including the exception thrown for
            // unsupported destination types.
            return ChannelNumberConverter.ConvertTo(context, culture, value, destinationType);
        }
    }
}
