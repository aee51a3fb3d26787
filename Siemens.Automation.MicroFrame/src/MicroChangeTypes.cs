using System;

namespace Siemens.Automation.MicroFrame
{
	/// <summary>
	/// Flag values can be combined; test them with masks.
	/// </summary>
	[Flags]
	public enum MicroChangeTypes
	{
		None				=0x0000,
		ObjectCreated		=0x0001,
		ObjectDeleted		=0x0002,
		AttributeChanged	=0x0004,
		/// <summary>
		/// LinkChanged spans two bits (0x08 | 0x10), so HasFlag(LinkChanged) is true only when both
		/// bits are set.
		/// </summary>
		LinkChanged			=0x0018,
		/// <summary>
		/// ObjectChanged equals AttributeChanged | LinkChanged: 0x04 | 0x18 = 0x1C.
		/// </summary>
		ObjectChanged		=0x001C,
		// The names the 044 callers use: other names of the values above, and the two link bits of LinkChanged.
		Created = ObjectCreated,
		Deleted = ObjectDeleted,
		AttributeSetChanged = AttributeChanged,
		CreatedAndDeletedLinks = 0x0008,
		ChangedLinksOfChangedObject = 0x0010,
	}
}
