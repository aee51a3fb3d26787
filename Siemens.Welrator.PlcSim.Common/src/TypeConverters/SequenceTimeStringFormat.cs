/*
 * Formats a TimeSpan as total minutes, seconds or milliseconds, or as a clock time. All four use
 * the invariant culture, so the decimal separator is a period.
 */
using System;
using System.Globalization;

namespace Siemens.Welrator.PlcSim.Common.TypeConverters
{
    public class SequenceTimeStringFormat
    {
        public const string Minutes = "F4";
        public const string Seconds = "F3";
        public const string Milliseconds = "F0";
        public const string Time = @"hh\:mm\:ss\.fff";

        public static string AsMinutes(TimeSpan t)
        {
            return t.TotalMinutes.ToString(Minutes, CultureInfo.InvariantCulture);
        }
        public static string AsSeconds(TimeSpan t)
        {
            return t.TotalSeconds.ToString(Seconds, CultureInfo.InvariantCulture);
        }
        public static string AsMilliseconds(TimeSpan t)
        {
            return t.TotalMilliseconds.ToString(Milliseconds, CultureInfo.InvariantCulture);
        }
        public static string AsTime(TimeSpan t)
        {
            // For 90.5 seconds the four results are "1.5083", "90.500", "90500" and
            // "00:01:30.500"; hh drops whole days.
            return t.ToString(Time, CultureInfo.InvariantCulture);
        }
    }
}
