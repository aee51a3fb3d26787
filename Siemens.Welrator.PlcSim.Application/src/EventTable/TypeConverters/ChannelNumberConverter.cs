/*
 * Parses and formats channel numbers as uint. Text with a 16# prefix is read as hexadecimal and
 * any other text as decimal. Numbers below 32768 are written in decimal and larger ones in
 * hexadecimal. Instance is a shared object for callers that need no copy of their own.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.TypeConverters
{
    internal class ChannelNumberConverter : TypeConverter
    {
        public static readonly ChannelNumberConverter Instance = new ChannelNumberConverter();

        private readonly IntegerConverter<uint> DecConverter = IntegerConverterCreator.UintConverter(NumberFormat.Decimal, 0);
        private readonly IntegerConverter<uint> HexConverter = IntegerConverterCreator.UintConverter(NumberFormat.Hexadecimal, 4);

#pragma warning disable IDE0060 // Entferne nicht verwendete Parameter: null
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => 
            sourceType == typeof(string) || sourceType == typeof(MultiLanguageString);
        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => 
            destinationType == typeof(string) || destinationType == typeof(MultiLanguageString);
#pragma warning restore IDE0060 // Entferne nicht verwendete Parameter

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string stringValue = value?.ToString();
            // Null, empty or whitespace input gives null instead of an error.
            if (string.IsNullOrWhiteSpace(stringValue))
                return null;

            // Only the 16# prefix selects hexadecimal: "16#8000" goes to HexConverter, while "100"
            // goes to DecConverter.
            if (!stringValue.StartsWith("16#"))
                return DecConverter.ConvertFrom(stringValue);
            else
                return HexConverter.ConvertFrom(stringValue);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Asking for uint parses the value, so callers that only use ConvertTo can also parse
            // with it.
            if (destinationType == typeof(uint))
                return ConvertFrom(context, culture, value);

            if (destinationType == typeof(string) || destinationType == typeof(MultiLanguageString))
            {
                // Any value that is not a boxed uint, including null or an int, gives null instead
                // of text.
                if (!(value is uint uintValue))
                    return null;

                // For example, 100 is written by DecConverter, while 40000 goes to HexConverter.
                if (uintValue < 32768)
                    return DecConverter.ConvertTo(context, culture, value, destinationType);
                else
                    return HexConverter.ConvertTo(context, culture, value, destinationType);
            }

            throw new InvalidOperationException("Unsupported destinationType: " + destinationType.FullName);
        }
    }
}
