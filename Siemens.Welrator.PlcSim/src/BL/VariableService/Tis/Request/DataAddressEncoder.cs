/*
 * Writes the frame the data address decoder reads: marker 4, a width code, marker 5 and the
 * encoded address.
 */
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request
{
	internal class DataAddressEncoder
	{
		private readonly Mc7AddressEncoder AddressEncoder;

		/// <summary>
		/// Widths 0 and 1 share code 0, so width 0 comes back as 1 after decoding; unlisted widths
		/// throw KeyNotFoundException once the sequence is enumerated.
		/// </summary>
		private static readonly Dictionary<long, byte> WidthToEncoding = new Dictionary<long, byte>
		{
			{
				0L,
				0
			},
			{
				1L,
				0
			},
			{
				8L,
				1
			},
			{
				16L,
				2
			},
			{
				32L,
				3
			},
			{
				64L,
				4
			}
		};

		internal DataAddressEncoder(Mc7AddressEncoder addressEncoder)
		{
			AddressEncoder = addressEncoder;
		}

		internal IEnumerable<byte> Encode(Address address)
		{
			yield return 4;
			yield return WidthToEncoding[address.BitWidth];
			yield return 5;
			IEnumerable<byte> enumerable = AddressEncoder.Encode(address);
			foreach (byte item in enumerable)
			{
				yield return item;
			}
		}
	}
}
