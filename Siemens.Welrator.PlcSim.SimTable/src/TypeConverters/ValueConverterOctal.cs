/*
 * Converts unsigned values between "8#" text and bytes. Parsing strips the prefix and underscores
 * and reads the text in base 8. Formatting unpacks the bytes into bits, most significant first,
 * pads them on the left to a multiple of three, and prints each group of three as one octal digit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
	public class ValueConverterOctal : PaddingValueConverter
	{
		private readonly IntegerStringParser IntParser;
		private readonly ValueConverterUtil Util;
		public ValueConverterOctal(IntegerStringParser intParser, ValueConverterUtil util)
		{
			IntParser = intParser;
			Util = util;
		}

		public override Format Format => Format.Octal;

		public override byte[] ConvertFromString(long bitCount, string inputString)
		{
			if (inputString.StartsWith("8#"))
			{
				inputString = inputString.Remove(0, 2);
			}

			inputString = inputString.Replace("_", "");
			var unsignedInteger = IntParser.ParseUnsignedInteger(bitCount, inputString, 8);
			return Util.GetLowOrderBytes(bitCount, unsignedInteger);
		}

		protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
		{
			if (bytes == null || bytes.Length == 0)
			{
				return "8#0";
			}

			var bits = GetUnpackedBits(bytes);
			var octalValues = GroupBitsIntoThrees(bits.ToArray())
									   .Select(val => Convert.ToString(val, 8));

			// The digit count is bitCount / 3 rounded up: 8 bits gives 3 digits, 16 gives 6.
			var expectedDataCount = (int)bitCount / 3;
			if (bitCount % 3 > 0)
				expectedDataCount++;
			var octalString = string.Concat(octalValues.ToArray());
			// Trimming and then padding fixes the width: extra leading zeros are dropped, and
			// zeros are restored up to expectedDataCount. So zero at 16 bits prints as "000000".
			octalString = octalString.TrimStart('0').PadLeft(expectedDataCount, '0');
			octalString = Util.InsertUnderscoreDigitSeperator(octalString);
			return "8#" + octalString;
		}

		private IEnumerable<int> GetUnpackedBits(IEnumerable<byte> bytes)
		{
			foreach (var b in bytes)
			{
				foreach (var i in Enumerable.Range(0, 8).Reverse())
				{
					yield return (b >> i) & 1;
				}
			}
		}

		private IEnumerable<int> GroupBitsIntoThrees(int[] unpackedBits)
		{
			// The padding aligns the groups to the least significant bit. For 8 bits it is 1, so
			// 0xFF becomes 011 111 111, which prints "377". When the bit count is already a
			// multiple of three, the padding is 3, and the extra zero group is removed by the
			// later trim.
			var paddingCount = 3 - unpackedBits.Count() % 3;
			return Enumerable.Repeat(0, paddingCount)
							 .Concat(unpackedBits)
							 .Select((bit, bitNumber) => new { bit, bitNumber })
							 .GroupBy(b => b.bitNumber / 3, b => b.bit)
							 .Select(bitGroup =>
							 bitGroup.Aggregate((highBits, lowBit) => (highBits << 1) | lowBit
			));
		}
	}
}
