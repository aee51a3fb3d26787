/*
 * Parses a force request into a map from address to value. The header is read first and only a
 * Force job continues. Modify entries are then read one after another until the buffer ends, and
 * each complete entry is stored under its address.
 */
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Job;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request
{
	internal class ForceRequestDecoder
	{
		private readonly ModifyAddressDecoder Decoder = new ModifyAddressDecoder(new DataAddressDecoder(new Mc7AddressDecoder(new Mc7SmallAddressDecoder())), new ModifyValueDecoder(new ImmediateLongTisDecoder()));

		public Dictionary<Address, byte[]> Decode(byte[] requestBuffer)
		{
			int bufferPosition = 0;
			PlusJobType jobType;
			PlusToken jobToken;
			Decode(requestBuffer, ref bufferPosition, out jobType, out jobToken);
			Dictionary<Address, byte[]> dictionary = new Dictionary<Address, byte[]>();
			if (jobType != PlusJobType.Force)
			{
				return dictionary;
			}
			if (jobToken == PlusToken.JobType15)
			{
				// The token 54 form carries one extra byte after the job type, which is skipped
				// here.
				bufferPosition++;
			}

			while (bufferPosition < requestBuffer.Length)
			{
				// Each call consumes at least an entry header, so the loop ends; entries with a
				// wrong header or marker are dropped, and a repeated address keeps its last value.
				Decoder.Decode(requestBuffer, ref bufferPosition, out Address address, out byte[] value);
				if (address != null && value != null)
				{
					dictionary[address] = value;
				}
			}
			return dictionary;
		}

		private static void Decode(byte[] requestBuffer, ref int bufferPosition, out PlusJobType jobType, out PlusToken jobToken)
		{
			jobType = (PlusJobType)0;
			jobToken = (PlusToken)0;
			Mc7ValueEncoder.Decode(requestBuffer, out byte startingByte, ref bufferPosition, 2);

			// Expects the layout that the request header encoder writes: starting byte 64 with the
			// size, then token 50 or 54, then the job type; anything else leaves type and token at
			// 0.
			if (startingByte != 64)
			{
				return;
			}
			byte b = requestBuffer[bufferPosition++];
			switch (b)
			{
				case 50:
				case 54:
					jobToken = ((b == 50) ? PlusToken.JobType : PlusToken.JobType15);
					jobType = (PlusJobType)requestBuffer[bufferPosition++];
					break;
			}
		}
	}
}
