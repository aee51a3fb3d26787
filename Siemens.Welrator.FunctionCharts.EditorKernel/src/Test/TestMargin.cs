/*
 * Exposes one margin of a wiring editor to test tooling as an ITestObject, reporting its bounds, a
 * name built from page and side, its role, its states and its place in the accessibility tree.
 * Every member first calls CheckObject, which drops the held Margin once it reports itself
 * invalid, so later calls return empty defaults. Children are the margin's foreground controls,
 * the parent is the editor's accessibility object, and sideways navigation searches the parent's
 * children by Name.
 */
using System.Windows.Forms;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	/// <summary>
	/// Simple Margin accessibility wrapper for testing.
	/// </summary>
	internal class TestMargin : TestBase
	{
		/// <summary>
		/// Wrapped margin; CheckObject sets it to null once Valid turns false, and nothing sets it
		/// again.
		/// </summary>
		private Margin m_Control;

		#region ITestObject Members

		public override Rectangle Bounds
		{
			get 
			{
				if(!CheckObject())
					return new Rectangle();

				return new Rectangle(m_Control.EditorLocation, m_Control.Size);
			}
		}

		public override string Name
		{
			get
			{
				if(!CheckObject())
					return "";

				// Example: a Left margin whose Page prints as 2 gives "Margin-2-L"; any position
				// other than Left gives the R suffix.
				string xName = "Margin-";
				xName += m_Control.Page.ToString() + "-";
				if (m_Control.Position == CfcGlobals.MarginPosition.Left)
					xName += "L";
				else
					xName += "R";

				return xName; 
			}
		}

		public override string TifId
		{
			get 
			{
				// Same string as Name, so the id changes whenever the page or side changes.
				return Name;
			}
		}

		public override string Description
		{
			get 
			{
				if(!CheckObject())
					return "";

				return "FCPMargin-" + m_Control.Position.ToString(); 
			}
		}
		public override AccessibleRole Role
		{
			get 
			{
				if(!CheckObject())
					return AccessibleRole.None;

				return AccessibleRole.Graphic; 
			}
		}
		
		public override AccessibleStates State
		{
			get 
			{
				if(!CheckObject())
					return AccessibleStates.None;

				// Sizeable is always reported for a live margin; Offscreen is added when
				// TestBase.IsVisible rejects its rectangle.
				AccessibleStates xState = AccessibleStates.Sizeable;

				if(!IsVisible(m_Control.EditorLocation, m_Control.Size))
					xState |= AccessibleStates.Offscreen;

				return xState;
			}
		}

		#endregion

		public TestMargin(WiringEditor editor, Margin margin)
			:base(editor)
		{
			m_Control = margin;
		}

		#region ITestObject Members

		public override ITestObject GetParent()
		{
			if(!CheckObject())
				return null;
			return ((WEControl)m_Control).ParentEditor.GetAccessibilityObject();
		}



		public override int GetChildCount()
		{
			if(!CheckObject())
				return 0;

			return m_Control.ForegroundControls.Count;
		}

		public override ITestObject GetChild(int index)
		{
			ITestObject xChild = null;

			if(!CheckObject())
				return null;

			// Out-of-range indices return null, including the -1 that LastChild asks for when
			// there are no foreground controls.
			if(index >= 0 && index < m_Control.ForegroundControls.Count)
			{
				xChild = m_Control.ForegroundControls[index].GetAccessibleObject();
			}

			return xChild;
		}

		public override ITestObject Navigate(AccessibleNavigation navdir)
		{
			ITestObject xTestResult = null;

			if(!CheckObject())
				return null;

			switch(navdir)
			{
				case AccessibleNavigation.Up:
					xTestResult = GetParent();
					break;
				case AccessibleNavigation.Down:
				case AccessibleNavigation.FirstChild:
					xTestResult = GetChild(0);
					break;
				case AccessibleNavigation.LastChild:
					xTestResult = GetChild(GetChildCount()-1);
					break;
				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
					// left is previous
					ITestObject xParent;
					// Siblings come from the control's Parent when set, otherwise from the
					// editor's accessibility object.
					if(m_Control.Parent == null)
						xParent = ((WEControl)m_Control).ParentEditor.GetAccessibilityObject();
					else
						xParent = m_Control.Parent.GetAccessibleObject();

					int nCount = xParent.GetChildCount();

					for(int i = 0; i < nCount; i++)
					{
						// The margin is found by matching Name; the i > 0 test leaves the result
						// null when the margin is the first child.
						if(xParent.GetChild(i).Name == Name && i > 0)
							xTestResult = xParent.GetChild(i-1);
					}
					break;
				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
					// right is next
					if(m_Control.Parent == null)
						xParent = ((WEControl)m_Control).ParentEditor.GetAccessibilityObject();
					else
						xParent = m_Control.Parent.GetAccessibleObject();

					// The loop stops one short of the count, so the last child has no next sibling
					// and the result stays null.
					nCount = xParent.GetChildCount() - 1;

					for(int i = 0; i < nCount; i++)
					{
						if(xParent.GetChild(i).Name == Name)
							xTestResult = xParent.GetChild(i+1);
					}
					break;
				default:
					xTestResult = base.Navigate(navdir);
					break;
			}

			return xTestResult;
		}


		#endregion

		/// <summary>
		/// Helper method to check if our margin object is invalidated.
		/// </summary>
		/// <returns>True if Margin is valid.</returns>
		private bool CheckObject()
		{
			// Once the margin is found invalid it is released, so every later call stops at this
			// null check.
			if(m_Control == null)
				return false;
			
			if(m_Control.Valid)
				return true;
			
			m_Control = null;
			return false;
		}
	}
}
