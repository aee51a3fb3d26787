using System;
using System.Linq;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
	internal class ValueConverterSigned : PaddingValueConverter
	{
		private readonly IntegerStringParser IntParser;
		public ValueConverterSigned(IntegerStringParser intParser)
			: base(PaddingStrategies.SignedPad)
		{
			IntParser = intParser;
		}

		public override Format Format
		{
			get { return Format.Signed; }
		}

		public override byte[] ConvertFromString(long bitCount, string inputString)
		{
			var signedInteger = IntParser.ParseSignedInteger(bitCount, inputString, 10);
			var integerBytes = BitConverter.GetBytes(signedInteger);
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(integerBytes);
			}
			// Keeps the low bitCount/8 bytes; in two's complement this preserves in-range values.
			// For example, -2 in 16 bits keeps FF FE.
			var minimumByteCount = Math.Max((int)bitCount / 8, 1);
			var skipCount = integerBytes.Length - minimumByteCount;
			return integerBytes.Skip(skipCount).ToArray();
		}

		protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
		{
			return Convert.ToString(GetInt64(bytes));
		}

		private long GetInt64(byte[] data)
		{
			//first byte of the i64 stores the sign, so cast to sbyte to get the sign.
			long seed = (sbyte)data.First();
			// Example: FF FE gives seed -1, then (-1 << 8) | 0xFE = -2.
			return data.Skip(1).Aggregate(seed,
				//the sign of high will either be -1 for negative results or 0 if positive
				//since low will never be negative this will retain all 1s or 0s in the low bits. 
				(high, low) => (high << 8) | low);
		}
	}
}
