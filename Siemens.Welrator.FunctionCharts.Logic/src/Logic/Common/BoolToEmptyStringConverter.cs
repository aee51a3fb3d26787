/*
 * Boolean converter that shows a null value as an empty string and reads only 0, 1, true and false
 * (trimmed, with the words in any case), turning every other string into false instead of raising
 * an error.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class BoolToEmptyStringConverter : BooleanConverter
    {
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            if (value == null)
                return false;
            var stringValue = value as string;
            if (stringValue != null)
            {
                stringValue = stringValue.Trim();
                // Whitespace is trimmed first, so " TRUE " is valid while "yes" or "2" is not.
                return (stringValue.Equals("0")
                    || stringValue.Equals("1")
                    || stringValue.Equals("true", StringComparison.OrdinalIgnoreCase)
                    || stringValue.Equals("false", StringComparison.OrdinalIgnoreCase));
            }
            return base.IsValid(context, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value == null)
                return String.Empty;
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null reads as false; an empty string also ends up as false in the string branch
            // below.
            if (value == null)
                return false;
            if (value.GetType() == typeof (bool))
                return value;

            var stringValue = value as string;
            if (stringValue != null)
            {
                stringValue = stringValue.Trim();
                // Only "1" or "true" gives true; any other string, including "0", "false" or
                // invalid text, gives false.
                return (stringValue.Equals("1") || stringValue.Equals("true", StringComparison.OrdinalIgnoreCase));
            }
            return base.ConvertFrom(context, culture, value);
        }


    }
}
