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
	}
}
