/*
 * Reads a length-prefixed byte block whose header has starting byte 6, and returns the block's
 * bytes in reverse order.
 */
using System.Linq;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
	internal class ImmediateLongTisDecoder
	{
		public byte[] Decode(byte[] buffer, ref int position)
		{
			byte startingByte;
			long num = Mc7ValueEncoder.Decode(buffer, out startingByte, ref position, 1);
			// With one length bit the length takes one or two bytes; any other starting byte gives
			// an empty array.
			if (startingByte != 6)
			{
				return new byte[0];
			}
			var iEnumerable = buffer.Skip(position).Take((int)num);
			position += (int)num;
			return iEnumerable.Reverse().ToArray();
		}
	}
}
