/*
 * Encodes an input, output or memory address as one header byte that combines mode and area,
 * followed by the trimmed offset. Bit access uses mode 96 with the bit offset, and byte access
 * uses mode 128 with the byte offset.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
	internal class Mc7SmallAddressEncoder
	{
		public IEnumerable<byte> Encode(Address address)
		{
			bool isBitAddress = address.BitWidth == 1;
			long value = address.BitOffset;
			if (!isBitAddress)
			{
				value >>= 3;
			}
			byte addressingModeBits = GetAddressingModeBits(isBitAddress);
			byte areaBits = GetAreaBits(address.Area, address.IsPeripheral);
			// Example: a memory byte at BitOffset 80 gives 128 | 12 = 140 with offset 10, written
			// as 0x8C, 0x0A.
			return Mc7ValueEncoder.Encode((byte)(addressingModeBits | areaBits), value);
		}

		private static byte GetAddressingModeBits(bool isBitAddress)
		{
			if (!isBitAddress)
			{
				return 128;
			}
			return 96;
		}

		private static byte GetAreaBits(Area area, bool isPeripheral)
		{
			switch (area)
			{
				case Area.Input:
					if (!isPeripheral)
					{
						return 4;
					}
					return 16;
				case Area.Output:
					if (!isPeripheral)
					{
						return 8;
					}
					return 20;
				case Area.Memory:
					return 12;
				default:
					throw new ArgumentOutOfRangeException("area");
			}
		}
	}
}
