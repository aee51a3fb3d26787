using System;

namespace Siemens.Automation.MicroFrame
{
	[Flags]
	public enum MicroCollectionOptions
	{
		/// <summary>
		/// HasFlag(None) is always true, so check for None with equality.
		/// </summary>
		None	= 0x0000,
		Dynamic	= 0x0001,
		// The names the 044 callers use: NoGroups for its exact (dynamic) collections; Filter and SkipDeleted for a
		// snapshot, which holds the live links only.
		NoGroups = Dynamic,
		Filter = None,
		SkipDeleted = None,
	}
}
