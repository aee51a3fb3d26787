/*
 * Shared variable-length integer coding: a starting byte whose low bits hold the value byte count
 * minus one, followed by the value in big-endian order with leading zero bytes removed. Decode
 * reads back what Encode writes when the reader's number of length bits covers that count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
	internal static class Mc7ValueEncoder
	{
		public static byte[] TrimInsignificantBytes(long value)
		{
			return TrimInsignificantBytes(GetBigEndianByteArray(value));
		}

		private static byte[] GetBigEndianByteArray(long value)
		{
			byte[] bytes = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian)
			{
				bytes = bytes.Reverse().ToArray();
			}
			return bytes;
		}

		public static byte[] TrimInsignificantBytes(byte[] value, byte insignificantByte = 0)
		{
			// All-zero input keeps a single zero byte, so the result is never empty and the length
			// coding is never negative.
			byte[] array = value.SkipWhile((byte b) => b == 0).ToArray();
			if (array.Length == 0)
			{
				return new byte[1];
			}
			return array;
		}

		public static IEnumerable<byte> Encode(byte startingByte, long value)
		{
			// Example: Encode(64, 288) writes 0x41, 0x01, 0x20.
			return Encode(startingByte, GetBigEndianByteArray(value));
		}

		public static long Decode(byte[] encodedValue, out byte startingByte, ref int bufferPosition, int numberOfBitsUsedForLengthCoding)
		{
			byte b = 0;
			for (int i = 0; i < numberOfBitsUsedForLengthCoding; i++)
			{
				// Builds a mask over the low length bits; example: 2 bits give 0b11.
				b = (byte)((b << 1) | 1);
			}
			startingByte = encodedValue[bufferPosition++];
			// Example with 2 length bits: starting byte 0x41 means two value bytes and is returned
			// as 0x40, and the bytes 01 20 then decode to 288.
			int num = (byte)(startingByte & b) + 1;
			startingByte = (byte)(startingByte & ~b);
			long result = encodedValue.Skip(bufferPosition).Take(num).Aggregate(0L, delegate (long acc, byte val)
			{
				return (acc << 8) | val;
			});
			bufferPosition += num;
			return result;
		}

		public static IEnumerable<byte> Encode(byte startingByte, byte[] value)
		{
			byte[] valueBytes = TrimInsignificantBytes(value);
			int lengthCoding = GetLengthCoding(valueBytes);
			return GetCodedValue(startingByte, valueBytes, lengthCoding);
		}

		public static int GetLengthCoding(byte[] valueBytes)
		{
			return valueBytes.Count() - 1;
		}

		private static IEnumerable<byte> GetCodedValue(byte startingByte, byte[] valueBytes, int lengthCoding)
		{
			// The length coding is ORed into the low bits, so starting bytes passed in keep those
			// bits clear.
			yield return (byte)(startingByte | lengthCoding);
			foreach (var buffer in valueBytes)
			{
				yield return buffer;
			}
		}
	}
}
