using System;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	/// <summary>
	/// Accessibility Object for WEElement
	/// </summary>
	internal class TestWEElement: TestBase
	{
		#region Members
		/// <summary>
		/// Reference to this class' control
		/// </summary>
		private WEElement m_Control = null;
		/// <summary>
		/// Reference to the WiringEditor
		/// </summary>
		protected WiringEditor Editor
		{
			get
			{
				return m_Editor as WiringEditor;
			}
		}
		#endregion

		#region ITestObject

		/// <summary>
		/// Screen location and size of this object
		/// </summary>
		public override Rectangle Bounds
		{
			get
			{
				// Once CheckObject finds no logical object it drops the control reference, so this
				// and every later call fall back to an empty value.
				if(!CheckObject())
					return new Rectangle();

				return m_Control.AccRectangle;
			}
		}

		/// <summary>
		/// Name of the label (if any)
		/// </summary>
		public override string Name
		{
			get
			{
				if(!CheckObject())
					return "";

				return m_Control .LogObject.TestName;
			}
		}

		/// <summary>
		/// Unique test ID for this object
		/// </summary>
		public override string TifId
		{
			get
			{
				if(!CheckObject())
					return "";

				return m_Control.LogObject.TestId;
			}
		}

		/// <summary>
		/// Value of this object
		/// </summary>
		public override string Value
		{
			get
			{
				if(!CheckObject())
					return "";

				return m_Control.LogObject.TestValue;
			}
		}

		/// <summary>
		/// Desciption of this object
		/// </summary>
		public override string Description
		{
			get
			{
				if(!CheckObject())
					return "";

				// The layout's default type name is cut down to InParameter or OutParameter when
				// it contains either; other type names are used as they are.
				string type = m_Control.LogObject.GetLayout().DefaultType.ToString();
				if(type == null)
					type = "Null";
				else
				{
					if(type.Contains("InParameter"))
						type = "InParameter";
					else if(type.Contains("OutParameter"))
						type = "OutParameter";
				}
				// Gives "FCPBox.<type>", with ";Overlying" added when the Overlap display flag is
				// set, e.g. "FCPBox.InParameter;Overlying".
				if((m_Control.ActualDisplayMode & WEElement.DisplayModes.Overlap) == 0)
				{
					return "FCPBox." + type;
				}
				else
				{
					return "FCPBox." + type + ";Overlying";
				}
			}
		}

		/// <summary>
		/// ICommon Role of this object
		/// </summary>
		public override AccessibleRole Role
		{
			get
			{
				if(!CheckObject())
					return AccessibleRole.None;

				return AccessibleRole.Graphic;
			}
		}

		/// <summary>
		/// Current UI state of this control
		/// </summary>
		public override AccessibleStates State
		{
			get
			{
				if(!CheckObject())
					return AccessibleStates.None;

				AccessibleStates state = AccessibleStates.HasPopup;	// needed for tif element finding functions

				// A live element is always reported as focusable.
				state |= AccessibleStates.Focusable;
				if(m_Control.Movable)
					state |= AccessibleStates.Moveable;
				if(m_Control.MultiSelectionCombination !=0)
					state |= AccessibleStates.MultiSelectable;
				if(m_Control.Selectable)
					state |= AccessibleStates.Selectable;
				if(m_Control.ResizeableFlag != 0)
					state |= AccessibleStates.Sizeable;
				if(!IsVisible(m_Control.EditorLocation, m_Control.Size) )
					state |= AccessibleStates.Offscreen;
				// Focused only when this element's logical object equals that of the last entry in
				// the editor's selection.
				if((m_Control.ParentEditor.SelectionHandler.Count > 0) && 
					(Object.Equals((m_Control.ParentEditor.SelectionHandler[m_Control.ParentEditor.SelectionHandler.Count - 1] as ISelectableObject).BLObject, m_Control.LogObject)))
					state |= AccessibleStates.Focused;
				if(m_Control.Selected)
					state |= AccessibleStates.Selected;
		
				return state;
			}
		}

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="editor">Editor control</param>
		/// <param name="control">Referenced control</param>
		public TestWEElement(WiringEditor editor, WEElement control) : base(editor)
		{
			m_Control = control;
		}

		#region Methods
		/// <summary>
		/// Retrieves AccessibleObject of the parent element (Editor in this case) 
		/// </summary>
		/// <returns>AccessibleObject</returns>
		public override ITestObject GetParent()
		{
			if(!CheckObject())
				return null;

			return m_Control.ParentEditor.GetAccessibilityObject();
		}

		/// <summary>
		/// Gets number of child AccessibleObjects (WEAccess)
		/// </summary>
		/// <returns>number of child AccessibleObjects</returns>
		public override int GetChildCount()
		{
			int count = 0;
			if (!CheckObject())
				return 0;

			// Children are the input controls first, then the sub-controls with a height above
			// zero; zero-height sub-controls are not counted.
			count = m_Control.GetInputControlCount();
			// WEControl itself isn't accessible
			foreach (BaseControl sc in m_Control.Controls)
			{
				WEControl sub = (WEControl)(object)sc;
				if(sub.Height > 0)
					count++;
			}
			return count;
		}

		/// <summary>
		/// Retrieves AccessibleObject of the indexed child (WEAccess)
		/// </summary>
		/// <param name="index">index of the child</param>
		/// <returns>AccessibleObject (null if failed)</returns>
		public override ITestObject GetChild(int index)
		{
			if(!CheckObject())
				return null;

         // Example: with 2 inputs and visible sub-controls at positions 0 and 2, index 3 becomes 1
         // and maps to position 2. A negative or too large index gives null.
         int inputcount = m_Control.GetInputControlCount();
			if(index < inputcount && index >= 0)
				return m_Control.GetInternalAccessibleObject(index);
         
         index -= inputcount;
         int num = 0;
			for (int i = 0; i < m_Control.Controls.Count; i++)
			{
				WEControl tmp = m_Control.ForegroundControls[i] as WEControl;
				// This height test must match the one in GetChildCount so that counts and indices
				// stay in step.
				if (tmp.Height > 0)
				{
					if (num == index)
						return new TestWEElement(m_Control.ParentEditor, m_Control.ForegroundControls[i] as WEElement);
					num++;
				}
			}

			return null;
		}

		/// <summary>
		/// Navigates via arrow keys
		/// </summary>
		/// <param name="navdir">Direction to search in</param>
		/// <returns>AccessibleObject corresponding to direction (null if failed)</returns>
		public override ITestObject Navigate(AccessibleNavigation navdir)
		{
			ITestObject navObj = null;

			if (!CheckObject())
				return null;

			switch (navdir)
			{
				case AccessibleNavigation.Up:
					// A top-level element goes up to the editor, a nested one to a wrapper around
					// its containing element.
					if (((BaseControl)m_Control).Parent == null)// not in a WEElement
					{
						navObj = m_Control.ParentEditor.GetAccessibilityObject();
					}
					else
					{
						navObj = new TestWEElement(m_Control.ParentEditor, ((BaseControl)m_Control).Parent as WEElement); 
					}
					break;
				case AccessibleNavigation.Down:
				case AccessibleNavigation.FirstChild:
					navObj = GetChild(0);
					break;
				case AccessibleNavigation.LastChild:
					// With no children this asks for index -1 and gets null.
					navObj = GetChild(GetChildCount() - 1);
					break;
				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:			// all siblings have same parent
				{
					ITestObject parent;
					if (((BaseControl)m_Control).Parent == null)
					{
						parent = m_Control.ParentEditor.GetAccessibilityObject();
					}
					else
					{
						parent = ((BaseControl)m_Control).Parent.GetAccessibleObject();
					}
					// Siblings are found by Name; if several share a name the last match wins, and
					// the first sibling has no previous one.
					int count = parent.GetChildCount();
					for (int i = 0; i < count; i++)
					 {
						 if (parent.GetChild(i).Name == Name && i > 0)
							navObj = parent.GetChild(i - 1);
					 }
					break;
				}
				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:	// all siblings have same parent
				 {
					ITestObject parent;
					if (((BaseControl)m_Control).Parent == null)
					{
						parent = m_Control.ParentEditor.GetAccessibilityObject();
					}
					else
					{
						parent = ((BaseControl)m_Control).Parent.GetAccessibleObject();
					}
					 int count = parent.GetChildCount() - 1; // last element needs no check
					for (int i = 0; i < count; i++)
					{
						if (parent.GetChild(i).Name == Name)
							navObj = parent.GetChild(i + 1);
					}
					break;
				 }
				default:
					 navObj = base.Navigate(	navdir );
					 break;
			}

			return navObj;
		}

		/// <summary>
		/// Checks if m_Element reference is valid
		/// </summary>
		private bool CheckObject()
		{
			// After a null logical object the reference is cleared, so the wrapper stays dead from
			// then on.
			if(m_Control == null)
				return false;

			// check if object is dead
			if(m_Control.LogObject != null)
				return true;
			else
			{
				m_Control = null;
				return false;
			}

		}
		#endregion
	}
}
