/*
 * Converts sequence time text to numbers and finds the row with the latest time. Text is read
 * three ways: clock text "HH:mm:ss.ff" via TimeSpan.Parse, plain numbers scaled by the chosen
 * SequenceTimeFormats unit, or a de-DE DateTime parse in CalcNewTime that rewrites text to
 * two-digit hundredths. FindLargestTimeInCollection chains these steps: it finds the latest row,
 * rewrites its text, then converts it to milliseconds.
 */
using System;
using System.Globalization;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.PlcSim.Sequence.Model;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid
{
    /// <summary>
    /// This class calculates current time for the Sequence table. 
    /// </summary>
    public static class SequenceTimeCalculator
    {
        /// <summary>
        /// Returns -1 when no row is found. Example: "00:01:30.50" comes back from CalcNewTime
        /// unchanged, passes CheckTimeFormat and gives 90500.
        /// </summary>
        public static int FindLargestTimeInCollection(IDomainGridObjectCollection gridRowCol,
            SequenceTimeFormats format)
        {
            var largestRow = FindRowWithLargestDate(gridRowCol);
            if (largestRow != null)
            {
                var largestValue = ConvertTimeInMilliSeconds(CalcNewTime(
                        largestRow.GetStringAttribute("Time"), 0, 0, 0, 0, 0),format);
                return largestValue;
            }
            return -1;
        }

        /// <summary>
        /// Seeds the maximum with the first row, and the strict comparison keeps the earliest of
        /// equal times. An empty collection or any Time text that Convert.ToDateTime cannot read
        /// under the current culture throws inside the try, and the catch turns that into null.
        /// </summary>
        public static IDomainGridObject FindRowWithLargestDate(IDomainGridObjectCollection gridRowCol)
        {
            try
            {
                var max = Convert.ToDateTime(gridRowCol[0].GetStringAttribute("Time"));
                var largestRow = gridRowCol[0];
                foreach (IDomainGridObject row in gridRowCol)
                {
                    var time = Convert.ToDateTime(row.GetStringAttribute("Time"));
                    if (time > max)
                    {
                        max = time;
                        largestRow = row;
                    }
                }
                return largestRow;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Null or empty text gives 0; other text goes to TimeSpan.Parse, which throws on bad
        /// input. Example: "00:00:01" gives 10000000 ticks.
        /// </summary>
        public static long ConvertTimeInTicks(string currentTime)
        {
            long convertedTimeInTicks = 0;
            
            if (!string.IsNullOrEmpty(currentTime))
            {
                convertedTimeInTicks = TimeSpan.Parse(currentTime).Ticks;
            }
            return convertedTimeInTicks;
        }

        /// <summary>
        /// The numeric readers parse with the current culture and return 0 on failure. With "." as
        /// the decimal separator, "1.5" gives 90000 here.
        /// </summary>
        private static double ConvertFromMinute(string currentTime)
        {
            double min;
            if (!Double.TryParse(currentTime, out min))
            {
                return 0;
            }
            return min * 1000 * 60;
        }

        private static double ConvertFromSecond(string currentTime)
        {
            double second;
            if (!Double.TryParse(currentTime, out second))
            {
                return 0;
            }
            return second * 1000;
        }

        private static double ConvertFromMiliseconds(string currentTime)
        {
            double miliseconds;
            if (!Double.TryParse(currentTime, out miliseconds))
            {
                return 0;
            }
            return miliseconds;
        }

        /// <summary>
        /// Throws on text TimeSpan.Parse cannot read. Example: "00:00:01.25" gives 1250.
        /// </summary>
        private static double ConvertFromDateTimeFormat(string currentTime)
        {
            return TimeSpan.Parse(currentTime).TotalMilliseconds;
        }

        /// <summary>
        /// Unknown formats are read as clock text, the same as DateTime.
        /// </summary>
        private static double TimeFormat(string currentTime, SequenceTimeFormats timeFormat)
        {
            switch (timeFormat)
            {
                case SequenceTimeFormats.DateTime:
                    return ConvertFromDateTimeFormat(currentTime);
                case SequenceTimeFormats.Seconds:
                    return ConvertFromSecond(currentTime);
                case SequenceTimeFormats.Minutes:
                    return ConvertFromMinute(currentTime);
                case SequenceTimeFormats.Milliseconds:
                    return ConvertFromMiliseconds(currentTime);
                default:
                    return ConvertFromDateTimeFormat(currentTime);
            }
        }

        /// <summary>
        /// Accepts only text matching "HH:mm:ss.ff" exactly under the installed UI culture. Empty
        /// text is rejected.
        /// </summary>
        private static bool CheckTimeFormat(string currentTime)
        {
            if (string.IsNullOrEmpty(currentTime))
            {
                return false;
            }

            string[] timeFormats = { "HH:mm:ss.ff" };

            DateTime dateTimeNow;
            if (DateTime.TryParseExact(currentTime, timeFormats, CultureInfo.InstalledUICulture, DateTimeStyles.NoCurrentDateDefault, out dateTimeNow))
            {
                return true;
            }
            return false;
        }
        #region Convert Time in MliSeconds
        /// <summary>
        /// Clock text is read as clock time. Other text is read as a number for the Seconds, Minutes
        /// and Milliseconds formats, and gives 0 otherwise. Convert.ToInt32 rounds half to even and throws
        /// on overflow.
        /// </summary>
        public static int ConvertTimeInMilliSeconds(string currentTime,SequenceTimeFormats format)
        {
            // Clock-formatted text takes the first branch whatever the format, so "00:00:02.00"
            // gives 2000 even when Seconds is chosen.
            int convertedTimeInMs = 0;

            if (CheckTimeFormat(currentTime))
            {
                convertedTimeInMs = Convert.ToInt32(ConvertFromDateTimeFormat(currentTime));
            }
            else if (format == SequenceTimeFormats.Seconds || format == SequenceTimeFormats.Minutes ||
                     format == SequenceTimeFormats.Milliseconds)
            {
                // Example: "2.5" gives 2500 with Seconds and 150000 with Minutes.
                convertedTimeInMs = Convert.ToInt32(TimeFormat(currentTime,format));
            }
            return convertedTimeInMs;
        }
#endregion

        /// <summary>
        /// Adds the given days, hours, minutes, seconds and milliseconds and returns "HH:mm:ss.ff".
        /// The parsed value carries a date part that formatting drops, so results past midnight
        /// wrap and digits below hundredths are cut. Example: "00:00:10.5" with s = 5 gives
        /// "00:00:15.50".
        /// </summary>
        private static string CalcNewTime(string currentTime, int d, int h, int m, int s,
           int ms)
        {
            // If time is empty or null provide default time
            string convertedTime = "00:00:00.00";
            
            if (string.IsNullOrEmpty(currentTime))
            {
                return convertedTime;
            }

            DateTime date;

            // Text that de-DE cannot parse also yields the default.
            if (!DateTime.TryParse(currentTime, new CultureInfo("de-DE"), DateTimeStyles.AllowWhiteSpaces, out date))
            {
                return convertedTime;
            }

            var newTime = TimeSpan.FromTicks(date.Ticks);
            newTime = newTime.Add(new TimeSpan(d, h, m, s, ms));

            var newTicks = newTime.Ticks;
            var newDateTime = new DateTime(newTicks);

            convertedTime = newDateTime.ToString("HH:mm:ss.ff");

            return convertedTime;
        }
    }
}
