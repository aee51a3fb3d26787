using System;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	/// <summary>
	/// Class for testing a single layout button element
	/// </summary>
	internal class TestWEInternalButton: TestBase
	{
		#region Members
		/// <summary>
		/// Reference to this class' control
		/// </summary>
		private LayoutButton m_Control;
		/// <summary>
		/// Bounds of this object on the screen
		/// </summary>
		private Rectangle m_Rectangle;		
		#endregion

		#region ITestObject

		/// <summary>
		/// Screen location and size of this object
		/// </summary>
		public override Rectangle Bounds
		{
			get
			{
				// The bounds are fixed when the wrapper is built and do not follow later moves of
				// the element.
				return m_Rectangle;
			}
		}

		/// <summary>
		/// Name of the label (if any)
		/// </summary>
		public override string Name
		{
			get
			{
				return m_Control.Name;
			}
		}

		/// <summary>
		/// Unique test ID for this object
		/// </summary>
		public override string TifId
		{
			get
			{
				// Gives "<first object test id> \ <attribute>"; inputs use " + " instead, so the
				// separator tells buttons and inputs apart.
				return m_Control.Container.BLObjects[0].TestId + @" \ " + m_Control.Attribute;
			}
		}

		/// <summary>
		/// The button name with the prefix "FCP".
		/// </summary>
		public override string Description
		{
			get
			{
				return "FCP" + m_Control.Name;
			}
		}

		/// <summary>
		/// ICommon Role of this object
		/// </summary>
		public override AccessibleRole Role
		{
			get
			{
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
				// An empty rectangle gives Invisible; otherwise Offscreen is checked only for
				// WEControl containers, using the button location with the container size.
				AccessibleStates state = AccessibleStates.None;

				if (m_Rectangle.Width > 0 && m_Rectangle.Height > 0)
				{
               WEControl ctrl = m_Control.Container  as WEControl;
               if( ctrl != null)
               {
                  if (!IsVisible(m_Rectangle.Location, ctrl.Size))
                     state |= AccessibleStates.Offscreen;
               }
				}
				else
					state |= AccessibleStates.Invisible;

				return state;
			}
		}

		/// <summary>
		/// Value of this object
		/// </summary>
		public override string Value
		{
			get
			{
				return "";
			}
		}

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="editor">Editor control</param>
		/// <param name="control">Reference to accessibled control</param>
		/// <param name="rect">Bounds</param>
		public TestWEInternalButton(WiringEditor editor, LayoutButton control, Rectangle rect) : base(editor)
		{
			m_Control = control;
			m_Rectangle = rect;
		}

		#region Methods
		/// <summary>
		/// Retrieves AccessibleObject of the parent element 
		/// </summary>
		/// <returns>AccessibleObject</returns>
		public override ITestObject GetParent()
		{
			// A WEControl container is wrapped as a TestWEElement; if it is not a WEElement that
			// wrapper holds null and reports empty values.
			if(m_Control.Container is WEControl)
				return new TestWEElement(m_Control.Container.ParentEditor, m_Control.Container as WEElement);
			else if (m_Control.Container is MarginEntry)
				return new TestMarginEntry(m_Control.Container.ParentEditor, m_Control.Container as MarginEntry);

			return null;
		}

		/// <summary>
		/// Gets number of child AccessibleObjects
		/// </summary>
		/// <returns>number of child AccessibleObjects</returns>
		public override int GetChildCount()
		{
			// Buttons are leaves and have no children.
			return 0;
		}

		/// <summary>
		/// Retrieves AccessibleObject of the indexed child 
		/// </summary>
		/// <param name="index">index of the child</param>
		/// <returns>AccessibleObject (null if failed)</returns>
		public override ITestObject GetChild(int index)
		{
			return null;
		}

		/// <summary>
		/// Navigates via arrow keys
		/// </summary>
		/// <param name="navdir">Direction to search in</param>
		/// <returns>AccessibleObject corresponding to direction (null if failed)</returns>
		public override ITestObject Navigate(AccessibleNavigation navdir)
		{
			// With an unknown container the parent is null and every sibling move gives null.
			ITestObject navObj = null;
			ITestObject parent;

			// get parent and surroundings
			if (m_Control.Container is WEControl)
				parent = new TestWEElement(m_Control.Container.ParentEditor, m_Control.Container as WEElement);
			else if (m_Control.Container is MarginEntry)
				parent = new TestMarginEntry(m_Control.Container.ParentEditor, m_Control.Container as MarginEntry);
			else
				parent = null;

			switch (navdir)
			{
				case AccessibleNavigation.Up:
					navObj = GetParent();
					break;
				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:			// all siblings have same parent
				{
					if(parent != null)
					{
						int count = parent.GetChildCount();
						for (int i = 0; i < count; i++)
						 {
							 // Siblings are matched by the button name; the first sibling has no
							 // previous one.
							 if (parent.GetChild(i).Name == Name && i > 0)
								navObj = parent.GetChild(i - 1);
						 }
					}
					else navObj = null;
					break;
				}
				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:				// all siblings have same parent
				 {
					 if(parent != null)
					 {
						int count = parent.GetChildCount() - 1; // last element needs no check
						for (int i = 0; i < count; i++)
						{
							if (parent.GetChild(i).Name == Name)
								navObj = parent.GetChild(i + 1);
						}
					 }
					 else navObj = null;
					 break;
				 }
				default:
					 navObj = base.Navigate(	navdir );
					 break;
			}

			return navObj;
		}
		#endregion
	}
}
