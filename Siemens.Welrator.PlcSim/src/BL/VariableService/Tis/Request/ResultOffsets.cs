/*
 * Assigns consecutive offsets to addresses in the order given, with each address's size advancing
 * a running counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request
{
	internal class ResultOffsets
	{
		internal uint NextBlock;
		internal Dictionary<Address, uint> Offsets { get; private set; }

		internal ResultOffsets(IEnumerable<Address> addresses, uint startingOffset, Func<Address, uint> sizeOf)
		{
			NextBlock = startingOffset;
			// ToDictionary runs at once, so NextBlock ends as the first free offset; a duplicate
			// address throws ArgumentException.
			Offsets = addresses.ToDictionary(a => a, (Address a) =>
			{
				uint nextBlock = NextBlock;
				NextBlock += sizeOf(a);
				return nextBlock;
			});
		}
	}
}
