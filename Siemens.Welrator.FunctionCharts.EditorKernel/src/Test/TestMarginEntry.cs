/*
 * Exposes one margin entry to test tooling as an ITestObject: bounds, test name, an id built from
 * its margin's page, side, overflow flag and index, selection state and tree navigation. Its
 * parent is the Margin that holds it, reached through the BaseControl Parent, and its children
 * come from the entry's own input controls. CheckObject keeps the entry only while it has a
 * Connection with a LogObject and otherwise drops the reference, after which each member returns
 * an empty default.
 */
using System.Windows.Forms;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	/// <summary>
	/// The accessibility wrapper for the MarginEntry class.
	/// </summary>
	internal class TestMarginEntry : TestBase
	{
		/// <summary>
		/// Wrapped entry; CheckObject clears it once the connection or its log object is gone.
		/// </summary>
		private MarginEntry m_Control;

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

				return m_Control.TestName; 
			}
		}

		public override string TifId
		{
			get 
			{
				if(!CheckObject())
					return "";

				Margin xMargin = ((BaseControl)m_Control).Parent as Margin;
				// Example: a Left overflow entry with Index 3 in a margin whose Page prints as 1
				// gives "MarginElement-1-L-O-3"; without the overflow flag the O- part is left
				// out.
				string xName = "MarginElement-";
				xName += xMargin.Page.ToString() + "-";
				if (m_Control.MarginPosition == CfcGlobals.MarginPosition.Left)
					xName += "L-";
				else
					xName += "R-";

				if(m_Control.IsOverflowEntry)
					xName += "O-";

				xName += m_Control.Index.ToString();

				return xName;
			}
		}
		public override string Description
		{
			get 
			{
				if(!CheckObject())
					return "";

				return "FCPMarginElement"; }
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

				// Selectable is always set; Selected follows the entry's own flag and Offscreen
				// follows TestBase.IsVisible.
				AccessibleStates xState = AccessibleStates.Selectable;

				if(m_Control.Selected)
					xState |= AccessibleStates.Selected;

				if(!IsVisible(m_Control.EditorLocation, m_Control.Size))
					xState |= AccessibleStates.Offscreen;

				return xState;
			}
		}

		#endregion

		public TestMarginEntry(WiringEditor editor, MarginEntry entry)
			:base(editor)
		{
			m_Control = entry;
		}

		#region ITestObject Members

		public override ITestObject GetParent()
		{
			if(!CheckObject())
				return null;

			// The as cast gives null when the parent is not a Margin, and then no parent is
			// reported.
			Margin xMargin = ((BaseControl)m_Control).Parent as Margin;
			return xMargin == null ? null : xMargin.GetAccessibleObject(); 
		}

		public override int GetChildCount()
		{
			if(!CheckObject())
				return 0;

			return m_Control.GetInputControlCount(); 
		}

		public override ITestObject GetChild(int index)
		{
			if(!CheckObject())
				return null;
			
			// Range checking of the index is left to the entry's GetInternalAccessibleObject.
			return m_Control.GetInternalAccessibleObject(index);
		}

		public override ITestObject Navigate(AccessibleNavigation navdir)
		{
			ITestObject xTestResult = null;

			if(!CheckObject())
				return null;

			ITestObject xParent;

			// Every direction, including the default case, needs the margin, so an entry without a
			// Margin parent returns null for all of them.
			Margin xMargin = ((BaseControl)m_Control).Parent as Margin;
			if(xMargin == null)
				return null;
						
			xParent = xMargin.GetAccessibleObject();

			switch(navdir)
			{
				case AccessibleNavigation.Up:
					xTestResult = xParent;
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
					int nCount = xParent.GetChildCount();

					for(int i = 0; i < nCount; i++)
					{
						// Siblings are the children of the margin's accessibility object, matched
						// by Name, which for an entry is its TestName; with equal names the last
						// match wins.
						if(xParent.GetChild(i).Name == Name && i > 0)
							xTestResult = xParent.GetChild(i-1);
					}
					break;
				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
					// right is next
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
		/// Helper method to check if our Control object is invalidated.
		/// </summary>
		/// <returns>True if Control is valid.</returns>
		private bool CheckObject()
		{
			if(m_Control == null)
				return false;

			// An entry counts as alive only while both the connection and its log object exist.
			if(m_Control.Connection != null && m_Control.Connection.LogObject != null)
				return true;

			m_Control = null;
			return false;
		}
	}
}
