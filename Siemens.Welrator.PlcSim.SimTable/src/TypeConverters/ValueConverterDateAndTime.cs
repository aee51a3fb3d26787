/*
 * Converts DATE_AND_TIME values between text and an 8-byte BCD encoding. ConvertFromString
 * normalizes the text, has DtStringParser produce a DateTime, and packs its fields as BCD digits.
 * On little-endian hosts it then reverses the array. GetStringFromPaddedBytes applies the same
 * reversal to a copy, which restores digit order before ConvertDtToString reads the fields back at
 * fixed offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
	public class ValueConverterDateAndTime : PaddingValueConverter
	{
		private readonly Bcd Bcd;
		private readonly DateAndTimeStringParser DtStringParser;
		public ValueConverterDateAndTime(DateAndTimeStringParser dtStringParser, Bcd bcd)
		{
			DtStringParser = dtStringParser;
			Bcd = bcd;
		}

		public override Format Format => Format.DateAndTime;

		public override byte[] ConvertFromString(long bitCount, string inputString)
		{
			inputString = NormalizeFormatting(inputString, Prefixes);

			var convertedValue = ConvertDtFromString(inputString);

			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(convertedValue);
			}

			return convertedValue;
		}

		/// <summary>
		/// Any length other than 8 yields an empty string rather than an exception.
		/// </summary>
		protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
		{
			if (bytes.Length != 8)
			{
				return "";
			}

			// Array.Reverse works in place, so reversing a copy leaves the caller's array
			// untouched.
			var paddedBytes = new byte[bytes.Length];
			bytes.CopyTo(paddedBytes, 0);

			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(paddedBytes);
			}
			return ConvertDtToString(paddedBytes);
		}

		private IEnumerable<byte> GetDtBcd(DateTime dateTime)
		{
			// Sixteen digits in all: two each for year, month, day, hour, minute and second, three
			// for milliseconds and one trailing zero. ConvertDtToString reads them back at these
			// same offsets.
			var values = new[] { dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond, 0 };
			var digitCounts = new[] { 2, 2, 2, 2, 2, 2, 3, 1 };

			var byteValue = values.Zip(digitCounts, (val, digCount) => new { val, digCount })
								  .SelectMany(val => Bcd.GetBcdDigitsAsBytes(val.val, val.digCount));
			return Bcd.CompactNibbles(byteValue);
		}

		private byte[] ConvertDtFromString(string input)
		{
			var dt = DtStringParser.GetDateTime(input);

			return GetDtBcd(dt).ToArray();
		}

		private static readonly string[] Prefixes = { "DT", "DATE_AND_TIME" };
		private string NormalizeFormatting(string input, IEnumerable<string> validPrefixes) =>
												  RemovePrefix(input.Trim().ToUpperInvariant(), validPrefixes)
												 .Replace("_", "");

		private string RemovePrefix(string input, IEnumerable<string> validPrefix)
		{
			var matchedPrefix = validPrefix.FirstOrDefault(input.StartsWith);
			// The +1 also drops the character that follows the prefix, the '#' separator, so
			// "DT#..." leaves only the value part.
			return matchedPrefix != null ? input.Substring(matchedPrefix.Length + 1) : input;
		}

		private string ConvertDtToString(byte[] bytes)
		{
			var dateTime = Bcd.ExpandNibbles(bytes).ToList();
			var digits = Bcd.GetBcdAsString(dateTime).ToList();
			// The century comes from the first year digit. A leading 9 gives "19", so digits 9 and
			// 5 read as 1995; digits 0 to 8 give "20", so 2 and 3 read as 2023.
			var year = (dateTime[0] == 9 ? "19" : "20") + string.Concat(digits.GetRange(0,2).ToArray());
			var month = string.Concat(digits.GetRange(2, 2).ToArray());
			var day = string.Concat(digits.GetRange(4, 2).ToArray());
			var hours = string.Concat(digits.GetRange(6, 2).ToArray());
			var minutes = string.Concat(digits.GetRange(8, 2).ToArray());
			var seconds = string.Concat(digits.GetRange(10, 2).ToArray());
			var milliseconds = string.Concat(digits.GetRange(12, 3).ToArray());
			var time = string.Join(":", new[] { hours, minutes, seconds });
			// Zero milliseconds are omitted, giving "DT#yyyy-MM-dd-HH:mm:ss"; otherwise a dot and
			// three digits follow.
			if (milliseconds != "000")
				time += "." + milliseconds;
			var dt = string.Join("-", new[] { year, month, day, time });
			return Prefixes[0] + "#" + dt;
		}
	}
}
