/*
 * Lays out value slots of max(BitWidth / 8, 1) bytes each, largest first, with the start aligned
 * to the largest slot size so each following slot stays aligned to its own size.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request
{
	internal class ValueOffsetFactory
	{
		internal ResultOffsets Create(IEnumerable<Address> addresses, uint startingOffset)
		{
			return new ResultOffsets(SortAndAlign(addresses, ref startingOffset), startingOffset, (Address a) => (uint)Math.Max(a.BitWidth / 8, 1));
		}

		private IOrderedEnumerable<Address> SortAndAlign(IEnumerable<Address> addresses, ref uint startingOffset)
		{
			IOrderedEnumerable<Address> orderedEnumerable = addresses.OrderByDescending((Address a) => a.BitWidth);
			// Example: start 22 with a 32-bit widest address aligns to 24; an empty list makes
			// First throw InvalidOperationException.
			long num = Math.Max(orderedEnumerable.First().BitWidth / 8, 1);
			while (startingOffset % num != 0)
			{
				startingOffset++;
			}
			return orderedEnumerable;
		}
	}
}
