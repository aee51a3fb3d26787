/*
 * Decodes an address by passing the buffer and position straight to the small address decoder,
 * which advances the position past what it reads.
 */
namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
	internal class Mc7AddressDecoder
	{
		private readonly Mc7SmallAddressDecoder SmallAddressDecoder;

		public Mc7AddressDecoder(Mc7SmallAddressDecoder smallAddressDecoder)
		{
			SmallAddressDecoder = smallAddressDecoder;
		}

		public Address Decode(byte[] buffer, ref int position)
		{
			return SmallAddressDecoder.Decode(buffer, ref position);
		}
	}
}
