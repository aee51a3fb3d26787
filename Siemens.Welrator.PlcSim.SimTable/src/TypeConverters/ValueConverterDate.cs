/*
 * Converts dates between "D#yyyy-M-d" text and a 2-byte, big-endian count of days since
 * 1990-01-01. Parsing uppercases the text, strips "D#" or "DATE#", parses it exactly with the
 * pattern yyyy-M-d, and rejects dates before 1990. Formatting requires exactly two padded bytes,
 * returns an empty string otherwise, and always writes the "D#" prefix.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public class ValueConverterDate : PaddingValueConverter
    {
        private const string DateFormat = "yyyy-M-d";
        private static readonly List<string> Prefixes = new List<string> {"D#", "DATE#"};

        private static readonly DateTime BeginningDate = new DateTime(1990, 1, 1);

        public override Format Format
        {
            get { return Format.Date; }
        }

        public override byte[] ConvertFromString(long bitCount, string inputString)
        {
            // Only whole days count, because DateTime.ParseExact with this pattern yields
            // midnight.
            var timeSpan = GetDate(inputString) - BeginningDate;
            if (timeSpan.Days < 0)
                throw new FormatException("Date is earlier than 1990-1-1.");
            // For example, 2000-01-01 is 3,652 days after the base date, i.e. 0x0E44. On a
            // little-endian machine the bytes are reversed so the result is [0x0E, 0x44].
            var bytes = BitConverter.GetBytes((ushort) timeSpan.Days);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }

        protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
        {
            if (bytes.Length != 2)
            {
                return "";
            }
            // The two bytes are reversed back before reading, which undoes the reversal done when
            // writing on a little-endian machine.
            var days =
                BitConverter.ToUInt16(bytes.Reverse().ToArray(), 0);
            var value = (BeginningDate.AddDays(days));
            return Prefixes[0] + value.ToString(DateFormat);
        }


        private static DateTime GetDate(string input)
        {
            input = input.ToUpperInvariant();
            input = RemovePrefix(input);
            // "M" and "d" accept one or two digits, so "2024-1-5" and "2024-01-05" both parse. A
            // missing part or an impossible date throws FormatException.
            return DateTime.ParseExact(input, DateFormat, null); //will throw exception for invalid dates
        }

        private static string RemovePrefix(string input)
        {
            // "D#" is tried first; text starting with "DATE#" does not match it, because its
            // second character is 'A'.
            foreach (var prefix in Prefixes)
            {
                if (input.StartsWith(prefix))
                {
                    return input.Substring(prefix.Length);
                }
            }

            return input;
        }
    }
}
