using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
	public class ValueConverterFloat : PaddingValueConverter
	{
		public ValueConverterFloat()
			: base(PaddingStrategies.FloatPad)
		{ }

		public override Format Format => Format.Float;

		public override byte[] ConvertFromString(long bitCount, string inputString)
		{
			switch (bitCount)
			{
				case 32:
					return GetSinglePrecisionBytes(inputString);
				case 64:
					return GetDoublePrecisionBytes(inputString);
				default:
					throw new TypeConversionException(new MultiLanguageString(""));
			}
		}

		protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
		{
			if (bytes == null)
				return "";

			// Stored bytes are most significant first; reversing them gives the order BitConverter
			// reads on little-endian hosts.
			var reverseBytes = bytes.Reverse().ToArray();
			switch (bitCount)
			{
				case 32:
					return GetSinglePrecisionString(reverseBytes);
				case 64:
					return GetDoublePrecisionString(reverseBytes);

				default:
					return "";
			}
		}

		private static byte[] GetSinglePrecisionBytes(string inputString)
		{
			var bytes = BitConverter.GetBytes(Convert.ToSingle(inputString));
			return FixEndiannesAndResize(32, bytes);
		}

		private static byte[] GetDoublePrecisionBytes(string inputString)
		{
			var bytes = BitConverter.GetBytes(Convert.ToDouble(inputString));
			return FixEndiannesAndResize(64, bytes);
		}

		private static byte[] FixEndiannesAndResize(long bitCount, byte[] bytes)
		{
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}

			// BitConverter returns exactly 4 or 8 bytes for the two callers, matching bitCount/8.
			// So skipCount is 0 and the whole array is kept.
			var minimumByteCount = Math.Max((int)bitCount / 8, 1);
			var skipCount = bytes.Length - minimumByteCount;
			return bytes.Skip(skipCount).ToArray();
		}

		private static string GetSinglePrecisionString(byte[] paddedBytes)
		{
			// Lowercasing turns exponent output such as "1E+20" into "1e+20".
			return Convert.ToString(BitConverter.ToSingle(paddedBytes, 0)).ToLowerInvariant();
		}

		private static string GetDoublePrecisionString(byte[] paddedBytes)
		{
			return Convert.ToString(BitConverter.ToDouble(paddedBytes, 0)).ToLowerInvariant();
		}
	}
}
