/*
 * Converts integers of type T to and from text in a fixed number base, with delegates doing the
 * actual parsing and formatting. Non-decimal text carries a prefix made of the base number and
 * '#'. ConvertFrom strips that prefix and ConvertTo adds it. Parse failures come back as
 * BadNumberValue objects instead of exceptions, so callers must check the result type.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Common.TypeConverters
{
    public class IntegerConverter<T> : TypeConverter
    {
        public IntegerConverter(Func<string, int, T> convertStringToT, Func<T, int, string> convertTToString,
            Func<object, T> convertObjectToT, NumberFormat fromBase, int numDigits = 0)
        {
            ConvertStringToT = convertStringToT;
            ConvertTToString = convertTToString;
            ConvertObjectToT = convertObjectToT;
            // The enum's numeric value is used directly as the radix passed to the delegates and
            // in the prefix. For a value of 16 the prefix is "16#".
            FromBase = (int) fromBase;
            NumDigits = numDigits;

            BasePrefix = $"{FromBase}#";
        }
        private readonly string BasePrefix;
        private readonly Func<object, T> ConvertObjectToT;
        private readonly Func<string, int, T> ConvertStringToT;
        private readonly Func<T, int, string> ConvertTToString;
        private readonly int FromBase;
        private readonly int NumDigits;
        /// <inheritdoc />
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(MultiLanguageString) || sourceType == typeof(string);
        }

        /// <inheritdoc />
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(MultiLanguageString) || destinationType == typeof(string);
        }

        /// <inheritdoc />
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var s = value?.ToString();

            if (string.IsNullOrWhiteSpace(s))
                return null;

            if (FromBase != (int) NumberFormat.Decimal)
                s = s.Replace(BasePrefix, string.Empty);

            // Overflow is caught first so it is reported separately. Every other parse failure
            // counts as invalid format.
            try
            {
                return ConvertStringToT(s, FromBase);
            }
            catch (OverflowException)
            {
                return new BadNumberValue(BadNumberValue.Type.Overflow, value.ToString());
            }
            catch (Exception)
            {
                return new BadNumberValue(BadNumberValue.Type.InvalidInputFormat, value.ToString());
            }
        }

        /// <inheritdoc />
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            var number = default(T);

            try
            {
                number = value is T t ? t : ConvertObjectToT(value);
            }
            catch (Exception)
            {
                // A value the delegate cannot convert gives null for every destination type.
                return null;
            }

            // With value 255, base 16 and NumDigits 4, the delegate returns "ff". That becomes
            // "FF", is padded to "00FF", and ends as "16#00FF".
            var stringValue = ConvertTToString(number, FromBase).ToUpperInvariant();

            // Make sure value has at least NumDigits
            if (NumDigits > 0)
                stringValue = stringValue.PadLeft(NumDigits, '0');


            // append the base if the format is not deciamal
            var str = (FromBase == (int) NumberFormat.Decimal ? string.Empty : BasePrefix) + stringValue;

            if (destinationType == typeof(MultiLanguageString))
            {
                return new MultiLanguageString(str);
            }

            // Every destination other than MultiLanguageString receives the plain string.
            return str;
        }
    }
}
