using System;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	/// <summary>
	/// Class for testing a single layout input element
	/// </summary>
	internal class TestWEInternalInput: TestBase
	{
		#region Members
		/// <summary>
		/// Reference to this class' control
		/// </summary>
		private LayoutInput m_Control;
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
                // The name is the attribute name, so sibling navigation matches on the attribute.
                return m_Control.Attribute;
			}
		}

		/// <summary>
		/// Unique test ID for this object
		/// </summary>
		public override string TifId
		{
			get
			{
				// Gives "<first object test id> + <attribute>"; buttons use " \ " instead.
				return m_Control.Container.BLObjects[0].TestId + @" + " + m_Control.Attribute;
			}
		}

		public override string Description
		{
			get
			{
				return "FCPLabel";
			}
		}

		/// <summary>
		/// ICommon Role of this object
		/// </summary>
		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.StaticText;
			}
		}

		/// <summary>
		/// Current UI state of this control
		/// </summary>
		public override AccessibleStates State
		{
			get
			{
				AccessibleStates state;

				// ReadOnly only when the container reports exactly ReadOnly for this attribute.
				if (m_Control.Container.GetAttributeProperties(m_Control.Attribute) == Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.AttributeProperties.ReadOnly)
					state = AccessibleStates.ReadOnly;
				else
					state = AccessibleStates.None;
				// Same visibility rule as for buttons: an empty rectangle gives Invisible, and
				// Offscreen is checked only for WEControl containers.
				if (m_Rectangle.Width > 0 && m_Rectangle.Height > 0)
				{
               WEControl ctrl = m_Control.Container as WEControl;
               if (ctrl != null)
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
				// An attribute value that is not a string reads as null.
				return m_Control.Container.GetAttribute( m_Control.Attribute ) as string;
			}
			set
			{
				// Writes straight through to the container, with no check here.
				m_Control.Container.SetAttribute( m_Control.Attribute, value);
			}
		}

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="editor">Editor control</param>
		/// <param name="control">Reference to accessibled control</param>
		/// <param name="rect">Bounds</param>
		public TestWEInternalInput(WiringEditor editor, LayoutInput control, Rectangle rect) : base(editor)
		{
			m_Control = control;
			// The bounds are fixed here and are not recomputed later.
			m_Rectangle = rect;
		}

		#region Methods
		/// <summary>
		/// Retrieves AccessibleObject of the parent element 
		/// </summary>
		/// <returns>AccessibleObject</returns>
		public override ITestObject GetParent()
		{
			// Unknown container types have no parent and give null.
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
			// The parent is built the same way as in GetParent; a null parent makes every sibling
			// move give null.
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
							 // Siblings are matched by attribute name; the first sibling has no
							 // previous one.
							 if (parent.GetChild(i).Name == Name && i > 0)
								navObj = parent.GetChild(i - 1);
						 }
					}
					else navObj = null;
					break;
				}
				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:	// all siblings have same parent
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
