/*
 * Reasons reported when a micro object collection changes.
 */
namespace Siemens.Automation.MicroFrame
{
	public enum MicroCollectionChangeReason
	{
		Unspecified     =0x0000,
		Added			=0x0001,
		Removed			=0x0002,
		/// <summary>
		/// The values are sequential, not flags: 0x0003 equals Added | Removed bitwise, so compare
		/// with equality.
		/// </summary>
		PositionChanged	=0x0003,
	}
}
