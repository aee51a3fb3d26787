/*
 * Encodes a timer or counter address as one prefix byte followed by the timer or counter number,
 * which the injected immediate encoder turns into bytes.
 */
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
	internal class Mc7TimerCounterAddressEncoder
	{
		[System.Flags]
		private enum Prefix : byte
		{
			Timer = 30,
			Counter = 31
		}

		private readonly Mc7ImmediateEncoder ImmediateEncoder;

		public Mc7TimerCounterAddressEncoder(Mc7ImmediateEncoder immediateEncoder)
		{
			ImmediateEncoder = immediateEncoder;
		}

		public IEnumerable<byte> Encode(Address address)
		{
			bool isTimer = address.Area == Area.Timer;
			// Timers and counters are numbered in bytes. Example: bit offset 40 encodes number 5.
			long offset = address.BitOffset >> 3;
			// Any area other than Timer gets the counter prefix 31, not only Area.Counter.
			Prefix prefix = isTimer ? Prefix.Timer : Prefix.Counter;
			yield return (byte)prefix;
			foreach (var buffer in ImmediateEncoder.Encode(offset))
			{
				yield return buffer;
			}
		}
	}
}
