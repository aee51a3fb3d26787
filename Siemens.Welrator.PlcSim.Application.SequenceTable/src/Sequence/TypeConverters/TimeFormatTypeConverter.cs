/*
 * Type converter for a time-format property that accepts text and substitutes a default pattern
 * when none is given.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.PlcSim.Sequence.TypeConverters
{
    public class TimeFormatTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(int) || destinationType == typeof(string));
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var xValue = (string)value;
            // Null or empty input gives the pattern "hh:mm:ss.ms"; any other text, valid or not,
            // is returned unchanged.
            return string.IsNullOrEmpty(xValue) ? "hh:mm:ss.ms" : xValue;
        }
    }
}
