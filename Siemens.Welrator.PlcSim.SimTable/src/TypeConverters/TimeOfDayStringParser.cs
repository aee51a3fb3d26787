/*
 * Converts a normalized "hours:minutes:seconds[.fraction]" string into a time since midnight,
 * either in nanoseconds (checked against MaxLtod) or in milliseconds (checked against MaxTod).
 * Both methods split on ':' and then on '.', pad the fraction on the right so its digits count as
 * subsecond units, and sum the parts. A total past the last instant of a day throws
 * TypeConversionException. The input must already be normalized: fewer than three colon-separated
 * parts throws IndexOutOfRangeException, and non-digit parts throw from Parse.
 */
using Siemens.Automation.Basics.DataBinding;
using System;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public class TimeOfDayStringParser
    {
        /// <summary>
        /// 86,399,999 ms, which is 23:59:59.999. The 64-bit limit below is 86,399,999,999,999 ns.
        /// </summary>
        public const uint MaxTod = 24 * 3600 * 1000 - 1;
        public const ulong MaxLtod = (24UL * 3600 * 1000000000) - 1;

        public const ulong NanosecondsPerMicrosecond = 1000;
        public const ulong NanosecondsPerMilliseconds = 1000000;
        public const ulong NanosecondsPerSecond = 1000000000;
        public const ulong NanosecondsPerMinute = 60000000000;
        public const ulong NanosecondsPerHour = 3600000000000;

        public const uint MillisecondsPerSecond = 1000;
        public const uint MillisecondsPerMinute = 60000;
        public const uint MillisecondsPerHour = 3600000;

        public ulong GetNanoseconds(string normalizedInput) //must be e.g. 14:33:21.123432900
        {
            var colonSplit = normalizedInput.Split(':');
            
            var hourString = colonSplit[0];
            var minuteString = colonSplit[1];
            
            var secondsSplit = colonSplit[2].Split('.');
            var secondString = secondsSplit[0];
            var fractionalSecondsString = "";
            if (secondsSplit.Length > 1)
            {
                fractionalSecondsString = secondsSplit[1];
            }

            // Right-padding turns ".5" into 500000000 ns. Unlike GetMilliseconds, a fraction
            // longer than nine digits is not cut here.
            fractionalSecondsString = fractionalSecondsString.PadRight(9, '0');

            var hours = ulong.Parse(hourString);
            var minutes = ulong.Parse(minuteString);
            var seconds = ulong.Parse(secondString);
            var fraction = ulong.Parse(fractionalSecondsString);

            // For example, 14:33:21.1234329 gives 50,400,000,000,000 + 1,980,000,000,000 +
            // 21,000,000,000 + 123,432,900 = 52,401,123,432,900 ns.
            var result = hours*NanosecondsPerHour + minutes*NanosecondsPerMinute + seconds*NanosecondsPerSecond +
                         fraction;

            // Only the total is range-checked, not each field. So "0:60:00" is accepted as one
            // hour, while "24:00:00" gives 86,400,000,000,000 and throws.
            if (result > MaxLtod)
            {
                throw new TypeConversionException("");
            }
            return result;
        }

        /// <summary>
        /// Same layout, in milliseconds. The fraction is padded or cut to three digits, so 14:33:21.123
        /// gives 52,401,123 and "21.5" adds 500 ms.
        /// </summary>
        public uint GetMilliseconds(string normalizedInput) //must be e.g. 14:33:21.123
        {
            var colonSplit = normalizedInput.Split(':');

            var hourString = colonSplit[0];
            var minuteString = colonSplit[1];

            var secondsSplit = colonSplit[2].Split('.');
            var secondString = secondsSplit[0];
            var fractionalSecondsString = "";
            if (secondsSplit.Length > 1)
            {
                fractionalSecondsString = secondsSplit[1];
            }

            // Digits past the third are dropped without rounding, so ".1239" counts as 123 ms.
            fractionalSecondsString = fractionalSecondsString.PadRight(3, '0').Substring(0, 3);

            var hours = uint.Parse(hourString);
            var minutes = uint.Parse(minuteString);
            var seconds = uint.Parse(secondString);
            var fraction = uint.Parse(fractionalSecondsString);

            var result = hours * MillisecondsPerHour + minutes * MillisecondsPerMinute + seconds * MillisecondsPerSecond +
                         fraction;

            if (result > MaxTod)
            {
                // As in the nanosecond version, "24:00:00" sums to 86,400,000, which is above
                // MaxTod and is rejected.
                throw new TypeConversionException("");
            }
            return result;
        }
    }
}
