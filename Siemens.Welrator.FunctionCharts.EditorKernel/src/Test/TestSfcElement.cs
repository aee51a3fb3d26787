/*
 * Wraps one SFC editor element as an ITestObject, forwarding name, test id, value and type to the
 * element's ELObject and building its state from movement, selection and sizing flags. Children
 * are new wrappers over the element's foreground then background controls, built on every call
 * rather than kept. Navigation goes up to a parent element or the editor, and sideways by finding
 * this element's Name among the parent's children. CheckObject keeps the element only while its
 * ELObject is set.
 */
using System.Windows.Forms;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	/// <summary>
	/// ITestObject representation of an SFC Editor Element
	/// </summary>
	internal class TestSfcElement: TestBase
	{
		/// <summary>
		/// Typed view of the inherited editor; null when it is not an SfcEditorKernel.
		/// </summary>
		protected SfcEditorKernel Editor 
		{ 
			get { return m_Editor as SfcEditorKernel; } 
		}

		/// <summary>
		/// CheckObject sets this to null once ELObject becomes null.
		/// </summary>
		private SfcElement m_Element;


		#region ITestObject Members

		public override Rectangle Bounds
		{
			get 
			{
				if(!CheckObject())
					return new Rectangle();

				return m_Element.Bounds; 
			}
		}

		public override string Name
		{
			get 
			{
				if(!CheckObject())
					return "";

				return m_Element.ELObject.TestName; 
			}
		}

		public override string TifId
		{
			get 
			{
				if(!CheckObject())
					return "";

				return m_Element.ELObject.TestId; 
			}
		}
		public override string Value
		{
			get 
			{
				if(!CheckObject())
					return "";

				return m_Element.ELObject.TestValue; 
			}
		}
		public override string Description
		{
			get 
			{
				if(!CheckObject())
					return "";

				// The description carries the element's type as text.
				return m_Element.ELObject.ElementType.ToString(); 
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

				// HasPopup and Focusable are always set for a live element; the other flags are
				// added one by one from the element.
				AccessibleStates xState = AccessibleStates.HasPopup;
				xState |= AccessibleStates.Focusable;
				if(m_Element.Movable)
					xState |= AccessibleStates.Moveable;

				// Any nonzero combination value counts as multi-selectable.
				if(m_Element.MultiSelectionCombination != 0)
					xState |= AccessibleStates.MultiSelectable;

				if(m_Element.Selectable)
					xState |= AccessibleStates.Selectable;

				if(m_Element.ResizeableFlag != 0)
					xState |= AccessibleStates.Sizeable;

				if(!IsVisible(m_Element.EditorLocation, m_Element.Size))
					xState |= AccessibleStates.Offscreen;

				// Focused means the first entry of the editor's selection equals this element's
				// selection object under object.Equals; an empty selection never sets it.
				if(m_Element.ParentEditor.SelectionHandler.Count > 0 && object.Equals(m_Element.ParentEditor.SelectionHandler[0], m_Element.ELObject.GetSelectionObject()))
					xState |= AccessibleStates.Focused;

				if(m_Element.Selected)
					xState |= AccessibleStates.Selected;

				return xState;
			}
		}

		#endregion

		public TestSfcElement(SfcEditorKernel editor, SfcElement element)
			:base(editor)
		{
			m_Element = element;
		}

		#region ITestObject Members

		public override ITestObject GetParent()
		{
			if(!CheckObject())
				return null;

			return m_Element.ParentEditor.GetAccessibilityObject(); 
		}

		public override int GetChildCount()
		{
			if(!CheckObject())
				return 0;

			return m_Element.ForegroundControls.Count + m_Element.BackgroundControls.Count; 
		}
		public override ITestObject GetChild(int index)
		{
			if(!CheckObject())
				return null;

			// Example with 2 foreground and 3 background controls: index 1 is foreground 1, index
			// 3 becomes background 1, while index 5 or any negative index returns null.
			if(index < m_Element.ForegroundControls.Count && index >= 0)
			{
				// A control that is not an SfcElement is wrapped as null, and that wrapper reports
				// only empty values.
				return new TestSfcElement(m_Element.ParentEditor, m_Element.ForegroundControls[index] as SfcElement);
			} 
			else
			{
				index -= m_Element.ForegroundControls.Count;
			}

			if(index < m_Element.BackgroundControls.Count && index >= 0)
			{
				return new TestSfcElement(m_Element.ParentEditor, m_Element.BackgroundControls[index] as SfcElement);
			}
			else
			{
				index -= m_Element.BackgroundControls.Count;
			}
			return null;
		}

		public override ITestObject Navigate(AccessibleNavigation navdir)
		{
			ITestObject xTestResult = null;

			if(!CheckObject())
				return null;

			switch(navdir)
			{
				case AccessibleNavigation.Up:
					// Up builds a fresh wrapper for the parent element, while Left and Right use
					// the parent's own GetAccessibleObject.
					if(m_Element.Parent == null)
						xTestResult = m_Element.ParentEditor.GetAccessibilityObject();
					else
						xTestResult = new TestSfcElement(m_Element.ParentEditor, m_Element.Parent as SfcElement);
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
					if(m_Element.Parent == null)
						xParent = m_Element.ParentEditor.GetAccessibilityObject();
					else
						xParent = m_Element.Parent.GetAccessibleObject();

					int nCount = xParent.GetChildCount();

					for(int i = 0; i < nCount; i++)
					{
						// Siblings are matched by Name, so with equal names the last match wins.
						if(xParent.GetChild(i).Name == Name && i > 0)
							xTestResult = xParent.GetChild(i-1);
					}
					break;
				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
					// right is next
					if(m_Element.Parent == null)
						xParent = m_Element.ParentEditor.GetAccessibilityObject();
					else
						xParent = m_Element.Parent.GetAccessibleObject();

					// One less than the count, so the last sibling has no Next.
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
		/// Helper method to check if our element object is invalidated.
		/// </summary>
		/// <returns>True if Element is valid.</returns>
		private bool CheckObject()
		{
			if(m_Element == null)
				return false;

			if(m_Element.ELObject != null)
				return true;

			m_Element = null;
			return false;
		}
	}
}
