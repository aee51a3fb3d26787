/*
 * Decodes a data address framed as marker 4, a width code, marker 5, then the encoded address, and
 * stores the width from the code on the address.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request
{
	internal class DataAddressDecoder
	{
		private readonly Mc7AddressDecoder AddressDecoder;

		private static readonly Dictionary<byte, long> WidthByEncoding = new Dictionary<byte, long>
		{
			{
				0,
				1L
			},
			{
				1,
				8L
			},
			{
				2,
				16L
			},
			{
				3,
				32L
			},
			{
				4,
				64L
			}
		};

		public DataAddressDecoder(Mc7AddressDecoder addressDecoder)
		{
			AddressDecoder = addressDecoder;
		}

		[SuppressMessage("ReSharper", "RedundantRangeBound", Justification = "Bug in Resharper 8.2.1")]
		[SuppressMessage("ReSharper", "RedundantArgumentDefaultValue", Justification = "Bug in Resharper 8.2.1")]
		internal Address Decode(byte[] buffer, ref int position)
		{
			// A wrong marker returns null, with the position already advanced past the bytes read.
			if (buffer[position++] != 4)
			{
				return null;
			}
			byte b = buffer[position++];
			// Width codes 0-4 map to 1, 8, 16, 32 and 64 bits; any other code throws
			// KeyNotFoundException.
			long num = WidthByEncoding[b];
			if (buffer[position++] != 5)
			{
				return null;
			}
			Address address = AddressDecoder.Decode(buffer, ref position);
			// Replaces the width of 1 that the small address decoder set.
			address.BitWidth = num;
			return address;
		}
	}
}
