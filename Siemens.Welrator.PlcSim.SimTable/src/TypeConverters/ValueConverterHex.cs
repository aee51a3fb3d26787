/*
 * Converts unsigned values between "16#" text and their low-order bytes. Parsing reads the text in
 * base 16; formatting prints the bytes as zero-padded hex digits, grouped by Util.
 */
using System;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
	public class ValueConverterHex : PaddingValueConverter
	{
		private readonly IntegerStringParser IntParser;
		private readonly ValueConverterUtil Util;

		public ValueConverterHex(IntegerStringParser intParser, ValueConverterUtil util)
		{
			IntParser = intParser;
			Util = util;
		}

		public override Format Format => Format.Hexadecimal;

		public override byte[] ConvertFromString(long bitCount, string inputString)
		{
			// The prefix check is case-sensitive and runs before underscores are removed, so
			// "16#FF_FF" parses as FFFF.
			if (inputString.StartsWith("16#"))
			{
				inputString = inputString.Remove(0, 3);
			}

			inputString = inputString.Replace("_", "");
			var unsignedInteger = IntParser.ParseUnsignedInteger(bitCount, inputString, 16);
			return Util.GetLowOrderBytes(bitCount, unsignedInteger);
		}

		protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
		{
			// One hex digit for every four bits, with at least one: 16 bits gives 4 digits.
			var expectedHexStringLength = Math.Max((int)bitCount / 4, 1);
			if (bytes == null || bytes.Length == 0)
			{
				return "16#" + new string('0', expectedHexStringLength);
			}

			// Example for 16 bits and bytes {0x00, 0x2A}: "002A" trims to "2A" and pads back to
			// "002A". An all-zero value trims to empty and pads to all zeros.
			var hexString = BitConverter.ToString(bytes).Replace("-", "")
										.TrimStart('0');

			//if the current string does not match the expected length, add the missing zeros at the left side
			hexString = hexString.PadLeft(expectedHexStringLength, '0');
			hexString = Util.InsertUnderscoreDigitSeperator(hexString);
			return "16#" + hexString;
		}
	}
}
