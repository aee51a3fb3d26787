/*
 * Two structs with sequential, Unicode layout carry difference-tree-node and difference-attribute
 * records in a form that can be marshalled to native code. Each constructor copies a managed
 * record, passes its strings through CutString and keeps only the icon's raw handle. Init replaces
 * the string fields with fixed-length space-filled strings. The Get methods turn a struct back
 * into a new managed record and wrap the handle in a new AIIcon.
 */
using System;
using Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.Logic.Common;

namespace Siemens.AutomationInterface.UI.Common
{
	public class CppDefinitions
	{
		/// <summary>
		/// Sequential layout keeps the fields in the order declared here, so reordering them
		/// changes the native layout; the LPWStr fields marshal as pointers to UTF-16 strings.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(
						 System.Runtime.InteropServices.LayoutKind.Sequential,
						 CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		public struct DifferenceTreeNodeAttributesWrapper
		{
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
			public string ObjectName;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
			public string ObjectTypeName;
			public IntPtr ObjectIcon;
			public DifferenceStatus Status;
			public int Index;
			public CheckBoxState StateOfCheckBox;
			public bool HasSubnodes;

			/// <summary>
			/// attr.Icon must not be null, because its IntPtr is read to fill ObjectIcon.
			/// </summary>
			public DifferenceTreeNodeAttributesWrapper(DifferenceTreeNodeAttributes attr)
			{
				this.ObjectName = Siemens.AutomationInterface.Logic.Common.CppDefinitions.CutString(attr.ObjectName);
				this.ObjectTypeName = Siemens.AutomationInterface.Logic.Common.CppDefinitions.CutString(attr.ObjectTypeName);
				this.ObjectIcon = attr.Icon.IntPtr;
				this.Status = attr.Status;
				this.Index = attr.Index;
				this.StateOfCheckBox = attr.CheckBoxState;
				this.HasSubnodes = attr.HasSubnodes;
			}

			/// <summary>
			/// Overwrites any earlier names with space-filled strings of 257 and 65 characters; the
			/// other fields are left as they are.
			/// </summary>
			public void Init()
			{
				this.ObjectName = new string(' ', 257);
				this.ObjectTypeName = new string(' ', 65);
			}

			/// <summary>
			/// Strings are copied back as they stand, without CutString, and each call creates a
			/// new AIIcon around the same handle.
			/// </summary>
			public DifferenceTreeNodeAttributes GetDifferenceTreeNodeAttributes()
			{
				return new DifferenceTreeNodeAttributes
				{
					ObjectName = this.ObjectName,
					ObjectTypeName = this.ObjectTypeName,
					Icon = new AIIcon(this.ObjectIcon),
					Status = this.Status,
					Index = this.Index,
					CheckBoxState = this.StateOfCheckBox,
					HasSubnodes = this.HasSubnodes
				};
			}
		}

		[System.Runtime.InteropServices.StructLayout(
						 System.Runtime.InteropServices.LayoutKind.Sequential,
						 CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		public struct DifferenceAttributesWrapper
		{
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
			public string AttrName;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
			public string ValueA;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
			public string ValueB;
			public IntPtr AttrIcon;
			public DifferenceStatus Status;

			/// <summary>
			/// Same pattern as the tree-node wrapper: the three strings go through CutString, and
			/// attr.Icon must not be null.
			/// </summary>
			public DifferenceAttributesWrapper(DifferenceAttributes attr)
			{
				this.AttrName = Siemens.AutomationInterface.Logic.Common.CppDefinitions.CutString(attr.AttrName);
				this.ValueA = Siemens.AutomationInterface.Logic.Common.CppDefinitions.CutString(attr.ValueA);
				this.ValueB = Siemens.AutomationInterface.Logic.Common.CppDefinitions.CutString(attr.ValueB);
				this.AttrIcon = attr.Icon.IntPtr;
				this.Status = attr.Status;
			}

			/// <summary>
			/// The name gets 257 spaces and each value gets 513; status and icon are left
			/// unchanged.
			/// </summary>
			public void Init()
			{
				this.AttrName = new string(' ', 257);
				this.ValueA = new string(' ', 513);
				this.ValueB = new string(' ', 513);
			}

			public DifferenceAttributes GetDifferenceAttributes()
			{
				return new DifferenceAttributes
				{
					AttrName = this.AttrName,
					ValueA = this.ValueA,
					ValueB = this.ValueB,
					Icon = new AIIcon(this.AttrIcon),
					Status = this.Status
				};
			}
		}

	}
}
