using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Siemens.Welrator.PlcSim.Common.Constants;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence
{
    [SuppressMessage("ReSharper", "StringStartsWithIsCultureSpecific", Justification = ErrorMessageConstants.SequenceTimeIsValidatedBySequenceTabModelBeforeUpdatingSequenceModelTime)]
    public static class TimeFormatConverter
    {

        /// <summary>
        /// Milliseconds after rounding to the sequencer step; 0 when parsing fails.
        /// </summary>
        public static Boolean ParseTime(String timeString, out Int32 ms)
        {
            if (ParseTime(timeString, out TimeSpan time))
            {
                ms = (Int32)time.TotalMilliseconds;
                return true;
            }

            ms = 0;
            return false;
        }

        /// <summary>
        ///  Attempts to parse input into a valid TimeSpan. Input does not need to conform any particular format.
        /// </summary>
        /// <param name="timeString">Any string that can be interpreted either as a number (in seconds), a valid TimeSpan, or a more freeform description of a TimeSpan.</param>
        /// <param name="time">If successful, will be a valid TimeSpan.</param>
        /// <remarks>
        /// <para>
        /// Numeric input is interpreted as seconds, with period and comma accepted as delimiters.
        /// </para>
        /// <para>
        /// TimeSpans can be parsed if the hours, minutes, and optionally the seconds fields are delimited by colons.
        /// For example, `12:00`, `01:12:30`, `23:59`, and `23:59:59` are all parsed into valid TimeSpans.
        /// The input`12:01:00` parses to the same TimeSpan as `12:01`.
        /// </para>
        /// <para>
        /// TimeSpans can also parse an integral number of days as a prefix, e.g. `1:00:00:00` for 1 day.
        /// </para>
        /// <para>
        /// More freeform strings where the hour, and optionally the minute field are simply space delimited can also be parsed into a TimeSpan,
        /// and the behaviour is the same as the standard formats. E.g. `12 00` => `12:00`, `12 00 00` => `12:00:00`
        /// </para>
        /// <para>
        /// All valid TimeSpans will be rounded to the granularity of the sequencer.
        /// </para>
        /// </remarks>
        /// <returns>Indicates whether input can be successfully parsed into a TimeSpan.</returns>
        public static Boolean ParseTime(String timeString, out TimeSpan time)
        {
            // "1,5" reads as 1.5 seconds and "12 00" as "12:00".
            timeString = timeString
                .Replace(',', '.')
                .Replace(' ', ':');

            // A plain number is tried first so "90" means 90 seconds; TimeSpan.TryParse would read
            // it as 90 days.
            if (Double.TryParse(timeString, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            {
                time = TimeSpan.FromSeconds(seconds);
            }
            else if (!TimeSpan.TryParse(timeString, out time))
            {
                return false;
            }

            // Both the numeric and the clock form are rounded to the step.
            time = Util.RoundToNearestPermissibleTime(time);

            return true;
        }

        public static String FromSequenceTimeToString(ISequenceRow time, SequenceTimeFormats format)
        {
            // Text that failed to parse is shown back unchanged.
            if (!String.IsNullOrEmpty(time.InvalidTime))
            {
                return time.InvalidTime;
            }

            // Negative times are shown as the raw number.
            if (time.Time < 0)
            {
                return Convert.ToString(time.Time);
            }

            var timeSpan = TimeSpan.FromMilliseconds(time.Time);

            switch (format)
            {
                case SequenceTimeFormats.Seconds: return SequenceTimeStringFormat.AsSeconds(timeSpan);
                case SequenceTimeFormats.Minutes: return SequenceTimeStringFormat.AsMinutes(timeSpan);
                case SequenceTimeFormats.Milliseconds: return SequenceTimeStringFormat.AsMilliseconds(timeSpan);
                case SequenceTimeFormats.DateTime: return SequenceTimeStringFormat.AsTime(timeSpan);
                // Unknown formats fall back to the clock form.
                default: return SequenceTimeStringFormat.AsTime(timeSpan);
            }
        }

        /// <summary>
        /// By converting to a double first, then using rounding before attempting to return the integer, user input with decimal
        /// points can be rounded to an integer value and return a valid millisecond value instead only returning invalid.
        /// </summary>
        private static Int32 RoundTimeToInteger(String time)
        {
            // Returns -1 for text that is not a number at all. A negative number passes through,
            // and the caller treats it as invalid too.
            if (Int32.TryParse(time, out var timeInt))
            {
                return timeInt;
            }

            if (!Double.TryParse(time, out var doubleTime))
            {
                return -1;
            }

            // AwayFromZero makes 2.5 give 3, where the default banker's rounding gives 2.
            var rounded = Math.Round(doubleTime, 0, MidpointRounding.AwayFromZero);
            if (!(rounded >= Int32.MinValue && rounded <= Int32.MaxValue))
            {
                return -1;
            }

            return Convert.ToInt32(rounded);
        }

        [SuppressMessage("ReSharper", "StringStartsWithIsCultureSpecific")]
        public static ISequenceRow FromMilliSecondsToSequenceTime(String timeString)
        {
            // Non-numeric text goes through the clock parser, so "00:01" is still accepted in the
            // milliseconds column.
            if (!Double.TryParse(timeString, out _))
            {
                return ParseDateTime(timeString);
            }

            var time = RoundTimeToInteger(timeString);
            // A negative value is kept as invalid text.
            if (time < 0)
            {
                return ToInvalid(timeString);
            }

            time = Util.RoundToNearestPermissibleTime(time);
            return CreateSequenceTime(time);
        }

        public static ISequenceRow FromMinutesToSequenceTime(String timeString)
        {
            if (!Double.TryParse(timeString.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                return ParseDateTime(timeString);
            }

            // The tick ratio is 60000 ms per minute, so 1.5 gives 90000 ms before rounding. The
            // cast drops any fraction.
            var time = Util.RoundToNearestPermissibleTime((Int32)(value * (TimeSpan.TicksPerMinute / TimeSpan.TicksPerMillisecond)));
            return CreateSequenceTime(time);
        }

        public static ISequenceRow FromSecondsToSequenceTime(String timeString)
        {
            if (!Double.TryParse(timeString.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                return ParseDateTime(timeString);
            }

            // The tick ratio is 1000 ms per second, so 2.25 gives 2250 ms before rounding.
            var time = Util.RoundToNearestPermissibleTime((Int32)(value * (TimeSpan.TicksPerSecond / TimeSpan.TicksPerMillisecond)));
            return CreateSequenceTime(time);
        }

        public static ISequenceRow ToInvalid(String timeString)
        {
            // The original text is kept so it can be shown back to the user.
            return new SequenceRowNonCoreObject(0, false, timeString);
        }

        public static ISequenceRow ParseDateTime(String timeString)
        {
            if (!ParseTime(timeString, out Int32 time))
            {
                return ToInvalid(timeString);
            }

            return CreateSequenceTime(time);
        }


        /// <summary>
        /// The new configurable step lengths are leading to an edge case where the longest total
        /// script length is greater than INT32.MaxValue when a single step is set to its maximum valid
        /// time. This is a concern because the total time is displayed in the sequence view.
        /// Therefore the maximum time should be capped to the longest permissible step time
        /// For the standard sequencer, the new maximum time value will be 23:59:59.900.
        /// </summary>
        public static readonly Int32 MaximumTimeValueInMilliseconds = Convert.ToInt32((TimeSpan.FromDays(1) - (TimeSpan.FromMilliseconds(100))).TotalMilliseconds);

        /// <summary> Create a new sequence row </summary>
        /// <returns>SequenceRow</returns>
        private static SequenceRowNonCoreObject CreateSequenceTime(Int32 milliseconds)
        {
            var row = new SequenceRowNonCoreObject(0, false, milliseconds.ToString()) { Time = milliseconds };
            // Values above the cap are clamped to 86,399,900 ms, which is one day minus 100 ms.
            // The stored text keeps the unclamped number.
            if (milliseconds > MaximumTimeValueInMilliseconds)
            {
                row.Time = MaximumTimeValueInMilliseconds;
            }
            row.TimeIsValid = true;
            // Clears the invalid text so formatting shows the time instead.
            row.InvalidTime = null;
            return row;
        }
    }
}
