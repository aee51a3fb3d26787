/*
 * Gives every address a one-byte validity slot, placed one after another from the starting offset.
 */
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request
{
	internal class ValidityOffsetFactory
	{
		internal ResultOffsets Create(IEnumerable<Address> addresses, uint startingOffset)
		{
			return new ResultOffsets(addresses, startingOffset, (Address a) => 1u);
		}
	}
}
