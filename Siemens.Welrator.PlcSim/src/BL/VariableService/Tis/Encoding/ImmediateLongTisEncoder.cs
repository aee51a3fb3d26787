/*
 * Writes a byte block as a header with starting byte 6 and its trimmed big-endian length, followed
 * by the value bytes unchanged.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
	internal class ImmediateLongTisEncoder
	{
		public IEnumerable<byte> Encode(byte[] value)
		{
			byte[] encodedLength = BitConverter.GetBytes(value.Length);
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(encodedLength);
			}
			// Example: four value bytes give length 00 00 00 04, trimmed to 04, so the header is
			// 0x06, 0x04.
			foreach (var buffer in Mc7ValueEncoder.Encode(6, encodedLength))
			{
				yield return buffer;
			}
			foreach (var buffer in value)
			{
				yield return buffer;
			}
		}
	}
}
