/*
 * Converts LDT values between text and an 8-byte count of nanoseconds since the Unix epoch in UTC,
 * stored most significant byte first. Parsing strips the prefix and underscores and lets
 * DtStringParser compute the count. Formatting splits the count into whole seconds and a
 * nanosecond remainder, then prints "LDT#yyyy-MM-dd-HH:mm:ss" with an optional fraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
	public class ValueConverterLongDateAndTime : PaddingValueConverter
	{
		private const string LdtFormat = "yyyy-MM-dd-HH:mm:ss";
		private readonly DateAndTimeStringParser DtStringParser;
		public ValueConverterLongDateAndTime(DateAndTimeStringParser dtStringParser)
		{
			DtStringParser = dtStringParser;
		}

		public override Format Format => Format.LongDateAndTime;

		public override byte[] ConvertFromString(long bitCount, string inputString)
		{
			inputString = NormalizeFormatting(inputString, Prefixes);
			return ConvertLdtFromString(inputString);
		}

		protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
		{
			if (bytes.Length != 8)
			{
				return "";
			}

			// Reversing turns the stored big-endian order into the little-endian order that
			// ToUInt64 reads, the mirror of the reversal in ConvertLdtFromString.
			return ConvertLdtToString(bytes.Reverse().ToArray());
		}

		private byte[] ConvertLdtFromString(string input)
		{
			var nsSinceEpoch = DtStringParser.GetNanosecondsSinceEpoch(input);
			return BitConverter.GetBytes(nsSinceEpoch).Reverse().ToArray();
		}

		private static readonly string[] Prefixes = { "LDT" };
		private static string NormalizeFormatting(string input, IEnumerable<string> validPrefixes) =>
														RemovePrefix(input.Trim().ToUpperInvariant(), validPrefixes)
													 .Replace("_", "");

		private static string RemovePrefix(string input, IEnumerable<string> validPrefix)
		{
			var matchedPrefix = validPrefix.FirstOrDefault(input.StartsWith);
			// The +1 also skips the '#' that follows the prefix.
			return matchedPrefix != null ? input.Substring(matchedPrefix.Length + 1) : input;
		}

		private static string ConvertLdtToString(byte[] bytes)
		{
			var ns = BitConverter.ToUInt64(bytes, 0);
			// epoch receives the whole seconds, and ns keeps only the sub-second remainder after
			// this call.
			var epoch = DivideAndStoreRemainder(ref ns, DateAndTimeStringParser.NanosecondsPerSecond);
			var ldt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			ldt = ldt.AddSeconds(epoch);
			var result = ldt.ToString(LdtFormat);

			// The fraction is written only when the remainder is non-zero, so whole seconds print
			// without a dot.
			if (ns > 0)
			{
				//use d9 format to generate nano seconds string, this will produce 9 digits.
				var msString = GetNanoSecondString(ns);
				result = result + "." + msString;
			}

			return Prefixes[0] + "#" + result;
		}

		private static string GetNanoSecondString(ulong nanoseconds)
		{
			// D9 keeps leading zeros so the digits sit in the right decimal places. Trailing zeros
			// are then dropped in groups of three: 250000000 becomes "250", while 1500 stays
			// "000001500".
			var result = nanoseconds.ToString("D9");

			//remove unnecessary zeros at the end of the nanoseconds
			while (result.EndsWith("000"))
				result = result.Substring(0, result.Length - 3);
			return result;
		}

		/// <summary>
		/// Returns the quotient and leaves the remainder in dividend.
		/// </summary>
		private static ulong DivideAndStoreRemainder(ref ulong dividend, ulong divisor)
		{
			var quotient = dividend / divisor;
			dividend = dividend % divisor;
			return quotient;
		}
	}
}
