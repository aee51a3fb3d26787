/*
 * Writes a request header: starting byte 64 with the trimmed result buffer size, then token 50 and
 * the job type byte. Example: size 25 gives 0x40, 0x19, 0x32 and then the job type.
 */
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Job;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request
{
	internal class RequestHeaderEncoder
	{
		private readonly PlusJobType JobType;

		internal RequestHeaderEncoder(PlusJobType jobType)
		{
			JobType = jobType;
		}

		internal IEnumerable<byte> Encode(uint resultBufferSize)
		{
			IEnumerable<byte> enumerable = Mc7ValueEncoder.Encode(64, resultBufferSize);
			foreach (byte item in enumerable)
			{
				yield return item;
			}
			yield return 50;
			yield return (byte)JobType;
		}
	}
}
