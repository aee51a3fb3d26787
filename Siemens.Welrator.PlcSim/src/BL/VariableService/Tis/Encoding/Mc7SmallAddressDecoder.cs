/*
 * Decodes an input, output or memory address laid out as the small address encoder writes it. The
 * result is a bit offset with width 1 in the classic data block area, and the data address decoder
 * sets the real width afterwards.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
	internal class Mc7SmallAddressDecoder
	{
		internal Address Decode(byte[] buffer, ref int position)
		{
			byte encoding;
			long num = Mc7ValueEncoder.Decode(buffer, out encoding, ref position, 2);
			if (GetAddressType(ref encoding) == SmallAddressType.Byte)
			{
				// A byte-mode offset becomes a bit offset; example: 0x8C 0x0A reads offset 10 in
				// memory, which becomes 80 when the high bits match SmallAddressType.Byte.
				num <<= 3;
			}
			return new Address(GetArea(encoding, out var isPeripheral), num, 1L, isPeripheral, 0L, DataBlockArea.Classic);
		}

		private Area GetArea(byte b, out bool isPeripheral)
		{
			// After the top three bits are masked off, bits 2-4 select the area; codes outside 1-5
			// fall back to Input.
			b >>= 2;
			isPeripheral = false;
			switch (b)
			{
				case 1:
					return Area.Input;
				case 2:
					return Area.Output;
				case 3:
					return Area.Memory;
				case 4:
					isPeripheral = true;
					return Area.Input;
				case 5:
					isPeripheral = true;
					return Area.Output;
				default:
					return Area.Input;
			}
		}

		private SmallAddressType GetAddressType(ref byte b)
		{
			byte result = (byte)(b & 0xE0u);
			b = (byte)(b & 0x1Fu);
			return (SmallAddressType)result;
		}
	}
}
