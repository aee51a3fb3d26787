/*
 * Encodes a data block address as one mode byte followed by the trimmed data block field and the
 * trimmed offset. The mode byte combines 192 for bit access or 208 for byte access, the data block
 * field's length coding in bits 2-3, and the offset's length coding in bits 0-1.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
	internal class Mc7DataBlockAddressEncoder
	{
		[Flags]
		private enum DbAddressType : byte
		{
			DbBit = 128 + 64,
			DbByte = 128 + 64 + 16
		}

		public IEnumerable<byte> Encode(Address address)
		{
			bool isBitAddress = address.BitWidth == 1;
			long value = address.BitOffset;
			if (!isBitAddress)
			{
				// Byte access sends the byte offset, so bits 0-2 of BitOffset are dropped.
				value >>= 3;
			}
			byte dbRangeEncoding = GetDbRangeEncoding(address);
			// The area code fills the low two bits; example: DB 5 in the Retentive area gives (5
			// << 2) | 2 = 22, which is one byte.
			long num = (address.DataBlockNumber << 2) | dbRangeEncoding;
			byte[] dbBytes = Mc7ValueEncoder.TrimInsignificantBytes(num);
			byte[] offsetBytes = Mc7ValueEncoder.TrimInsignificantBytes(value);
			byte addressingMode = GetAddressingMode(isBitAddress);
			int dbLengthCoding = Mc7ValueEncoder.GetLengthCoding(dbBytes) << 2;
			int offsetLengthCoding = Mc7ValueEncoder.GetLengthCoding(offsetBytes);
			// Example: byte access at BitOffset 80 with data block field 22 yields 0xD0, 0x16,
			// 0x0A.
			yield return (byte)(addressingMode | dbLengthCoding | offsetLengthCoding);
			foreach (var item in dbBytes)
			{
				yield return item;
			}
			foreach (var item in offsetBytes)
			{
				yield return item;
			}
		}

		private static byte GetDbRangeEncoding(Address address)
		{
			switch (address.DataBlockArea)
			{
				case DataBlockArea.Classic:
					return 0;
				case DataBlockArea.Volatile:
					return 1;
				case DataBlockArea.Retentive:
					return 2;
				default:
					throw new ArgumentOutOfRangeException("address", "Bad DataBlockArea.");
			}
		}

		private static byte GetAddressingMode(bool isBitAddress)
		{
			if (!isBitAddress)
			{
				return 208;
			}
			return 192;
		}
	}
}
