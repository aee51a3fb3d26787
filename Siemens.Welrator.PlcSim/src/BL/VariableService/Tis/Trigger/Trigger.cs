/*
 * Serializes a trigger into an 11-byte value: token, job type, a zero byte, the job number and
 * session id in big-endian order, a fixed 49, and the event byte. GetValue wraps these bytes in a
 * Value and throws if setting them fails.
 */
using System;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Job;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Trigger
{
	internal class Trigger
	{
		private readonly ushort JobNumber;

		private readonly PlusJobType JobType;

		private readonly uint SessionId;

		private readonly bool SingleShot;

		private readonly Event TriggerEvent;

		public Trigger(bool singleShot, PlusJobType jobType, ushort jobNumber, uint sessionId, Event triggerEvent)
		{
			SingleShot = singleShot;
			SessionId = sessionId;
			TriggerEvent = triggerEvent;
			JobNumber = jobNumber;
			JobType = jobType;
		}

		/// <summary>
		/// A single-shot trigger is sent with the SingleShot token. Only a repeating trigger uses
		/// TriggerBuffer.
		/// </summary>
		private PlusToken TriggerBufferToken => (!SingleShot) ? PlusToken.TriggerBuffer : PlusToken.SingleShot;

		private byte[] GetBytes()
		{
			// High bytes come first; example: job number 0x0102 becomes 0x01, 0x02, and session id
			// 0x0A0B0C0D becomes 0x0A, 0x0B, 0x0C, 0x0D.
			return new byte[]
			{
				(byte)TriggerBufferToken,
				JobType.AsByte(),
				0,
				(byte)(JobNumber >> 8),
				(byte)JobNumber,
				(byte)(SessionId >> 24),
				(byte)(SessionId >> 16),
				(byte)(SessionId >> 8),
				(byte)SessionId,
				49,
				(byte)TriggerEvent
			};
		}

		internal Value GetValue()
		{
			Value value = new Value();
			if (value.SetValue(GetBytes()).Failed)
			{
				throw new Exception();
			}
			return value;
		}
	}
}
