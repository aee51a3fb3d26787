/*
 * Converts time-of-day values between text and big-endian byte arrays, in a 4-byte millisecond
 * form (TOD) and an 8-byte nanosecond form (LTOD). GetTodType picks the kind from a text prefix or
 * from the bit count. Two dispatch tables, filled in the constructor, then route the value to the
 * matching worker. Parsing digits is left to TimeOfDayStringParser, and stored values above the
 * parser's maximum are handed to ValueConverterHex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public class ValueConverterTimeOfDay :
        PaddingValueConverter
    {
        public ValueConverterTimeOfDay(TimeOfDayStringParser todStringParser, ValueConverterHex hexConverter)
        {
            TodStringParser = todStringParser;
            HexConverter = hexConverter;

            // Flattens PrefixByTodType into one entry per prefix, so "TIME_OF_DAY" maps to Tod.
            // Field initializers have already run, so that table is filled here, and a prefix
            // listed twice would make ToDictionary throw.
            var prefData = PrefixByTodType.SelectMany(kvp => kvp.Value.Select(s => new { prefix = s, type = kvp.Key }));
            TodTypeByPrefix = prefData.ToDictionary(p => p.prefix, p => p.type);

            ConvertTodTypeFromString[TodType.Tod] = ConvertTodFromString;
            ConvertTodTypeFromString[TodType.Ltod] = ConvertLtodFromString;

            ConvertTodTypeToString[TodType.Tod] = ConvertTodToString;
            ConvertTodTypeToString[TodType.Ltod] = ConvertLtodToString;
        }


        private enum TodType
        {
            Tod,
            Ltod
        }

        public override Format Format
        {
            get { return Format.TimeOfDay; }
        }

        public override byte[] ConvertFromString(long bitCount, string inputString)
        {
            var todType = GetTodType(inputString, bitCount);
            // Example: "tod#12:30:00" is trimmed and uppercased, RemovePrefix drops "TOD" plus the
            // next character, and underscores are removed, leaving "12:30:00".
            inputString = NormalizeFormatting(inputString, PrefixByTodType[todType]);

            // BitConverter yields host order, so reversing on little-endian hosts makes the
            // returned array big-endian.
            var reverse = ConvertTodTypeFromString[todType](inputString);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(reverse);

            return reverse;
        }

        protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
        {
            var todType = GetTodType("", bitCount);

            // The empty string carries no prefix, so only the bit count picks the kind. The
            // reversed copy lets BitConverter on a little-endian host read the big-endian bytes as
            // the intended number.
            return ConvertTodTypeToString[todType](bytes.Reverse().ToArray());
        }

        private TodType GetTodType(string inputString, long bitCount)
        {
            // The first prefix in TodTypeByPrefix that the uppercased text starts with wins. With
            // no match, a width of exactly 32 bits selects Tod and any other width selects Ltod.
            inputString = inputString.ToUpperInvariant();
            foreach (var kv in TodTypeByPrefix)
            {
                if (inputString.StartsWith(kv.Key))
                    return kv.Value;
            }

            if (bitCount == 32)
                return TodType.Tod;

            return TodType.Ltod;
        }

        private byte[] ConvertLtodFromString(string input)
        {
            return BitConverter.GetBytes(TodStringParser.GetNanoseconds(input));
        }

        private byte[] ConvertTodFromString(string input)
        {
            return BitConverter.GetBytes(TodStringParser.GetMilliseconds(input));
        }

        private string NormalizeFormatting(string input, IEnumerable<string> validPrefixes)
        {
            return RemovePrefix(input.Trim().ToUpperInvariant(), validPrefixes)
                .Replace("_", "");
        }

        private string RemovePrefix(string input, IEnumerable<string> validPrefix)
        {
            var prefix = validPrefix.FirstOrDefault(input.StartsWith);
            // The +1 also skips the character after the prefix, which is the '#' in "TOD#...".
            if (prefix != null)
                return input.Substring(prefix.Length + 1);

            return input;
        }

        private string ConvertLtodToString(byte[] bytes)
        {
            // Only 8-byte input is decoded, and any other length gives "". Values above MaxLtod
            // are shown as 64-bit hex instead of a time.
            if (bytes.Length != 8)
                return "";

            var curSeconds = BitConverter.ToUInt64(bytes, 0);
            if (curSeconds > TimeOfDayStringParser.MaxLtod)
                return GetHexString(bytes, 64);

            // Each call returns one unit and leaves the remainder in curSeconds, so what is left
            // after the seconds step is the sub-second nanosecond part.
            var hours = DivideAndStoreRemainder(ref curSeconds, TimeOfDayStringParser.NanosecondsPerHour);
            var minutes = DivideAndStoreRemainder(ref curSeconds, TimeOfDayStringParser.NanosecondsPerMinute);
            var seconds = DivideAndStoreRemainder(ref curSeconds, TimeOfDayStringParser.NanosecondsPerSecond);

            var nanoseconds = curSeconds;

            var timeComponents = new[] {hours, minutes, seconds}.Select(i => i.ToString("D2"));
            var resultString = string.Join(":", timeComponents.ToArray());

            if (nanoseconds > 0)
            {
                var nanoSecondString = GetNanoSecondString(nanoseconds);
                resultString += "." + nanoSecondString;
            }

            return AddPrefix(TodType.Ltod, resultString);
        }

        private string GetHexString(byte[] bytes, int bitCount)
        {
            var reversedBytes = bytes;
            // Array.Reverse works in place, so the caller's array is reversed as well before
            // ValueConverterHex formats it.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(reversedBytes);
            return HexConverter.GetString(bitCount, reversedBytes);
        }

        private static string GetNanoSecondString(ulong nanoseconds)
        {
            // Pads to nine digits, then drops trailing zeros three at a time. For example,
            // 500000000 gives "500", 120000 gives "000120" and 1500 stays "000001500".
            var nanoSecondString = nanoseconds.ToString("D9");
            while (nanoSecondString.EndsWith("000"))
                nanoSecondString = nanoSecondString.Substring(0, nanoSecondString.Length - 3);
            return nanoSecondString;
        }

        private string AddPrefix(TodType type, string resultString)
        {
            // Output always uses the first entry of the prefix list, so text entered as
            // TIME_OF_DAY comes back as TOD#.
            return PrefixByTodType[type][0] + "#" + resultString;
        }

        private string ConvertTodToString(byte[] bytes)
        {
            // Only 4-byte input is decoded, and values above MaxTod fall back to 32-bit hex.
            if (bytes.Length != 4)
                return "";

            var curMilliSeconds = BitConverter.ToUInt32(bytes, 0);
            if (curMilliSeconds > TimeOfDayStringParser.MaxTod)
                return GetHexString(bytes, 32);

            var hours = DivideAndStoreRemainder(ref curMilliSeconds, TimeOfDayStringParser.MillisecondsPerHour);
            var minutes = DivideAndStoreRemainder(ref curMilliSeconds, TimeOfDayStringParser.MillisecondsPerMinute);
            var seconds = DivideAndStoreRemainder(ref curMilliSeconds, TimeOfDayStringParser.MillisecondsPerSecond);

            var milliseconds = curMilliSeconds;

            var timeComponents = new[] { hours, minutes, seconds }.Select(i => i.ToString("D2"));
            var resultString = string.Join(":", timeComponents.ToArray());

            if (milliseconds > 0)
            {
                // Milliseconds keep all three digits with no trimming, so 7 h 5 min 9 s 5 ms gives
                // "TOD#07:05:09.005".
                var millisecondString = milliseconds.ToString("D3");
                resultString += "." + millisecondString;
            }

            return AddPrefix(TodType.Tod, resultString);
        }

        /// <summary>
        /// Returns the quotient and leaves the remainder in dividend; for example, 3725 with
        /// divisor 3600 returns 1 and leaves 125.
        /// </summary>
        private static ulong DivideAndStoreRemainder(ref ulong dividend, ulong divisor)
        {
            ulong result = dividend / divisor;
            dividend %= divisor;
            return result;
        }

        private static uint DivideAndStoreRemainder(ref uint dividend, uint divisor)
        {
            uint result = dividend / divisor;
            dividend %= divisor;
            return result;
        }

        private readonly ValueConverterHex HexConverter;
        /// <summary>
        /// The first entry of each array is the prefix written on output, and every entry is
        /// accepted on input.
        /// </summary>
        private readonly Dictionary<TodType, string[]> PrefixByTodType =
            new Dictionary<TodType, string[]>
            {
                {TodType.Tod, new[] {"TOD", "TIME_OF_DAY"}},
                {TodType.Ltod, new[] {"LTOD", "LTIME_OF_DAY"}}
            };

        private readonly TimeOfDayStringParser TodStringParser;
        private readonly Dictionary<string, TodType> TodTypeByPrefix;

        private readonly Dictionary<TodType, Func<string, byte[]>> ConvertTodTypeFromString =
            new Dictionary<TodType, Func<string, byte[]>>();

        private readonly Dictionary<TodType, Func<byte[], string>> ConvertTodTypeToString =
            new Dictionary<TodType, Func<byte[], string>>();
    }
}
