using System;

namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses
{
    /// <summary>
    /// Formats signed durations as T#, LT# and S5T# literals, listing only the units that are
    /// non-zero.
    /// </summary>
    public class TimerFormatter
    {
        /// <summary>
        /// This Method converts the time given in Milliseconds to the 
        /// format T#[-]XdXhXmXsXms
        /// </summary>
        /// <param name="valueInMs">actual Value in Ms</param>
        /// <returns>Result in T# Format</returns>
        public string ConvertToTimeFormat(long valueInMs)
        {
            if (valueInMs == 0)
            {
                return "T#0ms";
            }

            // The sign is kept apart and placed after the prefix; Math.Abs throws
            // OverflowException for long.MinValue.
            bool isNegative = valueInMs < 0;
            valueInMs = Math.Abs(valueInMs);
            // 90,061,001 ms gives "T#1d1h1m1s1ms"; zero units are left out, so 60,000 ms gives
            // "T#1m".
            long truncatedMs = valueInMs % 1000;
            string resT = string.Empty;
            if (truncatedMs != 0)
            {
                resT = truncatedMs.ToString() + "ms";
            }


            valueInMs = valueInMs / 1000;
            //Truncating seconds from to T
            truncatedMs = valueInMs % 60;
            if (truncatedMs != 0)
            {
                resT = truncatedMs.ToString() + "s" + resT;
            }

            //Truncating minutes form T
            valueInMs = valueInMs / 60;
            truncatedMs = valueInMs % 60;
            if (truncatedMs != 0)
            {
                resT = truncatedMs.ToString() + "m" + resT;
            }

            //Truncating Hours form T
            valueInMs = valueInMs / 60;
            // Hours are taken modulo 24; the whole days left over go into the d unit.
            truncatedMs = valueInMs % 24;
            if (truncatedMs != 0)
            {
                resT = truncatedMs.ToString() + "h" + resT;
            }

            //Truncating Days form T
            valueInMs = valueInMs / 24;
            if (valueInMs != 0)
            {
                resT = valueInMs.ToString() + "d" + resT;
            }

            if (string.IsNullOrEmpty(resT))
            {
                return  string.Empty;
            }
            

            return "T#" + (isNegative?"-":string.Empty) + resT;
        }


        /// <summary>
        /// This Method converts the time given in Ns to the 
        /// format LT#XdXhXmXsXms
        /// </summary>
        /// <param name="value">actual Value in Ns</param>
        /// <returns>Result in LT# Format</returns>
        public string ConvertToLTimeFormat(long value)
        {
            // Decimal holds the magnitude of long.MinValue, so Math.Abs cannot overflow here, and
            // its divisions keep fractions that each Truncate then drops.
            Decimal valueInNs = value;

            if(valueInNs == 0)
            {
                return "LT#0ns";
            }
            bool isNegative = valueInNs < 0;
            valueInNs = Math.Abs(valueInNs);
            // 1,001,001,001 ns gives "LT#1s1ms1us1ns".
            Decimal truncatedNs = Decimal.Truncate(valueInNs % 1000);
            string resT = string.Empty;
            if (truncatedNs != 0)
            {
                resT = truncatedNs.ToString() + "ns";
            }


            valueInNs = valueInNs / 1000;
            //Truncating Micro Seconds into LT Format
            truncatedNs = Decimal.Truncate(valueInNs % 1000);
            if (truncatedNs != 0)
            {
                resT = truncatedNs.ToString() + "us" + resT;
            }

            //Truncating Milli Seconds into LT Format
            valueInNs = valueInNs / 1000;
            truncatedNs = Decimal.Truncate(valueInNs % 1000);
            if (truncatedNs != 0)
            {
                resT = truncatedNs.ToString() + "ms" + resT;
            }

            //Truncating Seconds into LT Format
            valueInNs = valueInNs / 1000;
            truncatedNs = Decimal.Truncate(valueInNs % 60);
            if (truncatedNs != 0)
            {
                resT = truncatedNs.ToString() + "s" + resT;
            }

            //Truncating minutes into LT Format
            valueInNs = valueInNs / 60;
            truncatedNs = Decimal.Truncate(valueInNs % 60);
            if (truncatedNs != 0)
            {
                resT = truncatedNs.ToString() + "m" + resT;
            }

            //Truncating Hours into LT Format
            valueInNs = valueInNs / 60;
            truncatedNs = Decimal.Truncate(valueInNs % 24);
            if (truncatedNs != 0)
            {
                resT = truncatedNs.ToString() + "h" + resT;
            }


            // Days have no larger unit, so the remaining quotient is truncated to whole days.
            valueInNs = Decimal.Truncate(valueInNs / 24);
            if (valueInNs != 0)
            {
                resT = valueInNs.ToString() + "d" + resT;
            }

            if (string.IsNullOrEmpty(resT))
            {
                return string.Empty;
            }
            return "LT#" + (isNegative ? "-" : string.Empty) + resT;
        }
        /// <summary>
        /// This Method converts the time given in Milliseconds to the 
        /// format S5#[-]XdXhXmXsXms
        /// </summary>
        /// <param name="valueInMs">actual Value in Ms</param>
        /// <returns>Result in T# Format</returns>
        public string ConvertToS5Time(long valueInMs)
        {
            // S5T# has no day unit.
            if (valueInMs == 0)
            {
                return "S5T#0ms";
            }

            bool isNegative = valueInMs < 0;
            valueInMs = Math.Abs(valueInMs);
            long truncatedMs = valueInMs % 1000;
            string resT = string.Empty;
            if (truncatedMs != 0)
            {
                resT = truncatedMs.ToString() + "ms";
            }


            valueInMs = valueInMs / 1000;
            //Truncating seconds from to T
            truncatedMs = valueInMs % 60;
            if (truncatedMs != 0)
            {
                resT = truncatedMs.ToString() + "s" + resT;
            }

            //Truncating minutes form T
            valueInMs = valueInMs / 60;
            truncatedMs = valueInMs % 60;
            if (truncatedMs != 0)
            {
                resT = truncatedMs.ToString() + "m" + resT;
            }

            //Truncating Hours form T
            valueInMs = valueInMs / 60;
            // Hours are taken modulo 24, so 90,000,000 ms (25 h) gives "S5T#1h".
            truncatedMs = valueInMs % 24;
            if (truncatedMs != 0)
            {
                resT = truncatedMs.ToString() + "h" + resT;
            }

            // A whole number of days, such as 86,400,000 ms, leaves every unit zero and returns an
            // empty string.
            if (string.IsNullOrEmpty(resT))
            {
                return string.Empty;
            }
            return "S5T#" + (isNegative ? "-" : string.Empty) + resT;
        }
    }
}
