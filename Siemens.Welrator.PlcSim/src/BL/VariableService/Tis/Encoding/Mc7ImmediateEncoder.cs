/*
 * Encodes a signed integer in a short form: 0 and 1 as their own byte, and -1 as 3. Other positive
 * values use starting byte 32 and other negative values use starting byte 48, each followed by
 * big-endian value bytes.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
	internal class Mc7ImmediateEncoder
	{
		public IEnumerable<byte> Encode(long value)
		{
			if (value == 0 || value == 1)
			{
				yield return (byte)value;
				yield break;
			}
			if (value == -1)
			{
				yield return 3;
				yield break;
			}
			byte[] bytes = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
			if (value > 0)
			{
				// Example: 300 becomes 01 2C, so the output is 0x21, 0x01, 0x2C.
				byte[] valueBytes = Mc7ValueEncoder.TrimInsignificantBytes(bytes);
				foreach (var buffer in Mc7ValueEncoder.Encode(32, valueBytes))
				{
					yield return buffer;
				}
			}
			else if (value < 0)
			{
				byte[] valueBytes = Mc7ValueEncoder.TrimInsignificantBytes(bytes, byte.MaxValue);
				foreach (var buffer in Mc7ValueEncoder.Encode(48, valueBytes))
				{
					yield return buffer;
				}
			}
		}
	}
}
