/*
 * Wraps an SFC sequence as an ITestObject, reading name, test id and value from its ELSequence and
 * building its state from its flags and the editor's selection. Its children are the sequence's
 * foreground then background controls, each wrapped fresh as a TestSfcSequence if it is a Sequence
 * and as a TestSfcElement otherwise, so sequences nest. Up goes to the parent sequence or the
 * editor, and Left and Right search the parent's children for this Name. CheckObject drops the
 * sequence once ELSequence is null.
 */
using System.Windows.Forms;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	/// <summary>
	/// ITestObject representation of the Sequence.
	/// </summary>
	internal class TestSfcSequence : TestBase
	{
		/// <summary>
		/// Typed view of the inherited editor; null when it is not an SfcEditorKernel.
		/// </summary>
		protected SfcEditorKernel Editor 
		{ 
			get { return m_Editor as SfcEditorKernel; } 
		}

		/// <summary>
		/// CheckObject sets this to null once ELSequence becomes null.
		/// </summary>
		private Sequence m_Sequence;


		#region ITestObject Members

		public override Rectangle Bounds
		{
			get 
			{
				if(!CheckObject())
					return new Rectangle();

				return m_Sequence.Bounds; 
			}
		}

		public override string Name
		{
			get 
			{
				if(!CheckObject())
					return "";

				return m_Sequence.ELSequence.TestName;
			}
		}

		public override string TifId
		{
			get 
			{
				if(!CheckObject())
					return "";

				return m_Sequence.ELSequence.TestId; 
			}
		}
		public override string Value
		{
			get 
			{
				if(!CheckObject())
					return "";

				return m_Sequence.ELSequence.TestValue; 
			}
		}
		public override string Description
		{
			get 
			{
				if(!CheckObject())
					return "";

				// A fixed text, unlike TestSfcElement, which reports the element type.
				return "Sequence"; 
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

				// Same state rules as TestSfcElement, except that MultiSelectable is never
				// reported.
				AccessibleStates xState = AccessibleStates.HasPopup;
				xState |= AccessibleStates.Focusable;
				if(m_Sequence.Movable)
					xState |= AccessibleStates.Moveable;

				if(m_Sequence.Selectable)
					xState |= AccessibleStates.Selectable;

				if(m_Sequence.ResizeableFlag != 0)
					xState |= AccessibleStates.Sizeable;

				if(!IsVisible(m_Sequence.EditorLocation, m_Sequence.Size))
					xState |= AccessibleStates.Offscreen;

				// Focused is set only when the first selected object equals this sequence's
				// selection object; an empty selection skips the test.
				if(m_Sequence.ParentEditor.SelectionHandler.Count > 0 && object.Equals(m_Sequence.ParentEditor.SelectionHandler[0], m_Sequence.ELSequence.GetSelectionObject()))
					xState |= AccessibleStates.Focused;

				if(m_Sequence.Selected)
					xState |= AccessibleStates.Selected;

				return xState;
			}
		}

		#endregion

		public TestSfcSequence(SfcEditorKernel editor, Sequence sequence)
			:base(editor)
		{
			m_Sequence = sequence;
		}

		#region ITestObject Members

		public override ITestObject GetParent()
		{
			if(!CheckObject())
				return null;

			return m_Sequence.ParentEditor.GetAccessibilityObject(); 
		}

		public override int GetChildCount()
		{
			if(!CheckObject())
				return 0;

			return m_Sequence.ForegroundControls.Count + m_Sequence.BackgroundControls.Count;
		}

		public override ITestObject GetChild(int index)
		{
			if(!CheckObject())
				return null;

			// Example with 1 foreground and 2 background controls: index 0 is the foreground
			// control, 1 and 2 map to background 0 and 1, and 3 or any negative index returns
			// null.
			if(index < m_Sequence.ForegroundControls.Count && index >= 0)
			{
				// The type test picks the wrapper, so a nested sequence keeps sequence behaviour,
				// including its own mixed children.
				if(m_Sequence.ForegroundControls[index] is Sequence)
					return new TestSfcSequence(m_Sequence.ParentEditor,m_Sequence.ForegroundControls[index] as Sequence);
				else
					return new TestSfcElement(m_Sequence.ParentEditor, m_Sequence.ForegroundControls[index] as SfcElement);
			} 
			else
			{
				index -= m_Sequence.ForegroundControls.Count;
			}

			if(index < m_Sequence.BackgroundControls.Count && index >= 0)
			{
				// Background controls get the same type test as foreground controls.
				if(m_Sequence.BackgroundControls[index] is Sequence)
					return new TestSfcSequence(m_Sequence.ParentEditor,m_Sequence.BackgroundControls[index] as Sequence);
				else
					return new TestSfcElement(m_Sequence.ParentEditor, m_Sequence.BackgroundControls[index] as SfcElement);
			}
			else
			{
				index -= m_Sequence.BackgroundControls.Count;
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
					// Up wraps the parent as a Sequence; a parent of another type is wrapped as
					// null and reports empty values.
					if(m_Sequence.Parent == null)
						xTestResult = m_Sequence.ParentEditor.GetAccessibilityObject();
					else
						xTestResult = new TestSfcSequence(m_Sequence.ParentEditor, m_Sequence.Parent as Sequence);
					break;
				case AccessibleNavigation.Down:
				case AccessibleNavigation.FirstChild:
					xTestResult = GetChild(0);
					break;
				case AccessibleNavigation.LastChild:
					// With no children this asks for index -1, which GetChild turns into null.
					xTestResult = GetChild(GetChildCount()-1);
					break;
				case AccessibleNavigation.Left:
				case AccessibleNavigation.Previous:
					// left is previous
					ITestObject xParent;
					if(m_Sequence.Parent == null)
						xParent = m_Sequence.ParentEditor.GetAccessibilityObject();
					else
						xParent = m_Sequence.Parent.GetAccessibleObject();

					int nCount = xParent.GetChildCount();

					for(int i = 0; i < nCount; i++)
					{
						// Siblings are matched by Name; with equal names the last match wins, and
						// the first child has no predecessor.
						if(xParent.GetChild(i).Name == Name && i > 0)
							xTestResult = xParent.GetChild(i-1);
					}
					break;
				case AccessibleNavigation.Right:
				case AccessibleNavigation.Next:
					// right is next
					if(m_Sequence.Parent == null)
						xParent = m_Sequence.ParentEditor.GetAccessibilityObject();
					else
						xParent = m_Sequence.Parent.GetAccessibleObject();

					// One less than the count, so i+1 stays in range and the last sibling has no
					// Next.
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
			if(m_Sequence == null)
				return false;

			if(m_Sequence.ELSequence != null)
				return true;

			m_Sequence = null;
			return false;
		}
	}
}
