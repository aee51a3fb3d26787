/*
 * Converts between the default interval's millisecond integer and text in the sequence's current
 * time format. The format is read from SequenceTimeFormatBl at each conversion, so one converter
 * follows later format changes. Only conversions from and to string are supported.
 */
namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using Siemens.Automation.Basics;
    using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
    using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence;
    using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat;
    using Siemens.Welrator.PlcSim.Sequence.Model;

    public class TimeIncrementTypeConverter : TypeConverter
    {
        private readonly SequenceTimeFormatBl TimeFormat;

        public TimeIncrementTypeConverter(SequenceTimeFormatBl timeFormat)
        {
            this.TimeFormat = timeFormat;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Non-string or unparsable input yields DefaultMs instead of an exception.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is not string s)
            {
                return AutomaticTimeIncrement.DefaultMs;
            }

            // The shown text uses the invariant point; text typed in the user's culture is still read.
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsedValue)
                && !double.TryParse(s, out parsedValue))
            {
                return AutomaticTimeIncrement.DefaultMs;
            }

            // Negative input is clamped to zero.
            if (parsedValue < 0)
            {
                parsedValue = 0;
            }

            // Text is read in the current unit, capped at Maximum, then rounded by
            // Util.RoundToNearestPermissibleTime. For example, "1.5" in Seconds format gives 1500
            // ms before the cap and rounding.
            TimeSpan ts = this.TimeFormat.Format switch
            {
                SequenceTimeFormats.Minutes => TimeSpan.FromMinutes(parsedValue),
                SequenceTimeFormats.Seconds => TimeSpan.FromSeconds(parsedValue),
                _ => TimeSpan.FromMilliseconds(parsedValue)
            };

            if (ts > AutomaticTimeIncrement.Maximum)
            {
                ts = AutomaticTimeIncrement.Maximum;
            }

            TimeSpan timeSpan = Util.RoundToNearestPermissibleTime(ts);
            return (int)timeSpan.TotalMilliseconds;
        }

        /// <summary>
        /// A value that is not an int is shown as Default. For example, 1500 ms is shown as "1.500"
        /// in Seconds format, "0.0250" in Minutes format, and "1500" otherwise.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string))
            {
                return null;
            }

            TimeSpan timeSpan = value is int ms ? TimeSpan.FromMilliseconds(ms) : AutomaticTimeIncrement.Default;

            return this.TimeFormat.Format switch
            {
                SequenceTimeFormats.Seconds => timeSpan.TotalSeconds.ToString("F3", CultureInfo.InvariantCulture),
                SequenceTimeFormats.Minutes => timeSpan.TotalMinutes.ToString("F4", CultureInfo.InvariantCulture),
                _ => timeSpan.TotalMilliseconds.ToString("F0", CultureInfo.InvariantCulture),
            };
        }
    }
}
