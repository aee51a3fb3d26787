/*
 * Reads one modify entry: a header whose starting byte must be 140, then a data address and its
 * value.
 */
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
	internal class ModifyAddressDecoder
	{
		private readonly DataAddressDecoder DataAddressDecoder;

		private readonly ModifyValueDecoder ModifyValueDecoder;

		public ModifyAddressDecoder(DataAddressDecoder dataAddressDecoder, ModifyValueDecoder modifyValueDecoder)
		{
			DataAddressDecoder = dataAddressDecoder;
			ModifyValueDecoder = modifyValueDecoder;
		}

		internal void Decode(byte[] buffer, ref int position, out Address address, out byte[] value)
		{
			value = null;
			address = null;
			Mc7ValueEncoder.Decode(buffer, out byte startingByte, ref position, 2);
			// Any other header leaves both outputs null, but the position has already moved past
			// the header and its value bytes, so a caller looping over entries still advances.
			if (startingByte != 140)
			{
				return;
			}
			address = DataAddressDecoder.Decode(buffer, ref position);
			value = ModifyValueDecoder.Decode(buffer, ref position);
		}
	}
}
