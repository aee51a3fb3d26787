/*
 * Renders elapsed time as time-of-day and long time-of-day text, and a DateTime as long
 * date-and-time text, each behind an upper-case prefix. The two time-of-day methods peel units off
 * the low end with modulo and division, building the string from right to left. Hours wrap modulo
 * 24, so anything beyond one day is dropped. The class holds no state.
 */
using System;
namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses
{
    public class DateTimeFormatter
    {
        /// <summary>
        /// Converts the given value in Ms to Time of day format
        /// </summary>
        public string ConvertToTimeOfDayFormat(long valueInMs)
        {
            // Zero returns early; the general path would build the same "00:00:00.000" text, since
            // each field is padded to its width.
            if (valueInMs == 0)
            {

                return "tod#".ToUpper() + "00:00:00.000";


            }


            // Fields come off the low end and are prepended, so the string grows from right to
            // left. For example, 45296789 ms gives 789 ms, then 45296 s leaves 56 s, 754 min
            // leaves 34 min and 12 h remain, producing "TOD#12:34:56.789".
            long truncatedMs = valueInMs % 1000;
            string resTod = truncatedMs.ToString("D3");
            valueInMs = valueInMs / 1000;
            //Truncating seconds from to TOD
            truncatedMs = valueInMs % 60;
            resTod = truncatedMs.ToString("D2") + "." + resTod;
            valueInMs = valueInMs / 60;
            //Truncating minutes form TOD
            truncatedMs = valueInMs % 60;
            resTod = truncatedMs.ToString("D2") + ":" + resTod;
            valueInMs = valueInMs / 60;
            //Truncating Hours form TOD
            truncatedMs = valueInMs % 24;
            resTod = truncatedMs.ToString("D2") + ":" + resTod;

            if (string.IsNullOrEmpty(resTod))
            {
                return string.Empty;
            }

            return "tod#".ToUpper() + resTod;


        }

        /// <summary>
        /// Converts the given time value in nanoseconds to LTOD format
        /// </summary>

        [CLSCompliant(false)]
        public string ConvertToLTimeOfDayFormat(ulong valueInNs)
        {
            if (valueInNs == 0)
            {

                return "ltod#".ToUpper() + "00:00:00.000";

            }

            // This uses the same scheme with a nine-digit fraction: 1500000000 ns becomes
            // "LTOD#00:00:01.500000000".
            ulong truncatedNs = valueInNs % (1000 * 1000 * 1000);
            string resTod = truncatedNs.ToString("D9");
            valueInNs = valueInNs / (1000 * 1000 * 1000);
            //Truncating seconds from to TOD
            truncatedNs = valueInNs % 60;
            resTod = truncatedNs.ToString("D2") + "." + resTod;
            valueInNs = valueInNs / 60;
            //Truncating minutes form TOD
            truncatedNs = valueInNs % 60;
            resTod = truncatedNs.ToString("D2") + ":" + resTod;
            valueInNs = valueInNs / 60;
            //Truncating Hours form TOD
            truncatedNs = valueInNs % 24;
            resTod = truncatedNs.ToString("D2") + ":" + resTod;

            if (string.IsNullOrEmpty(resTod))
            {
                return string.Empty;
            }

            return "ltod#".ToUpper() + resTod;


        }

        /// <summary>
        /// Converts the given value in DateTime to LDT format
        /// </summary>        
        public string ConvertToLDTFormat(DateTime dateTime)
        {
            // TimeSpan text is hh:mm:ss, followed by a dot and seven fractional digits only when
            // there are sub-second ticks, so the fraction defaults to "0".
            string[] userEnteredTimeStamps = dateTime.TimeOfDay.ToString().Split('.');
            string nanoSec = "0";
            if (userEnteredTimeStamps.Length > 1)
            {
                nanoSec = userEnteredTimeStamps[1];
            }



            // Year 1 is printed as 1970; that is the year of DateTime.MinValue and of a value that
            // carries only a time.
            int year = dateTime.Year == 1 ? 1970 : dateTime.Year;
            string[] timeParts = userEnteredTimeStamps[0].ToString().Split(':');
            int hours = Convert.ToInt32(timeParts[0].ToString());
            int mins = Convert.ToInt32(timeParts[1].ToString());
            int secs = Convert.ToInt32(timeParts[2].ToString());
            return "ldt#".ToUpper()
                                   + year.ToString("D2") + "-"
                                   + dateTime.Month.ToString("D2") + "-"
                                   + dateTime.Day.ToString("D2") + "-"
                                   + hours.ToString("D2") + ":"
                                   + mins.ToString("D2") + ":"
                                   + secs.ToString("D2") + "."
                                   + nanoSec.ToString();

        }

    }
}
