/*
 * Acts as the root ITestObject for an SFC editor kernel: it has no parent, no bounds and no
 * navigation, and reports name, test id, read-only state and a flat list of children. Children are
 * indexed across three lists in a fixed order, resize controls first, then foreground controls,
 * then background controls. CheckObject releases the editor once its LogObject is null, and most
 * members then return empty defaults.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	/// <summary>
	/// The ITestObject interface access for the SFC Editor.
	/// </summary>
	internal class TestSfcEditor : TestBase
	{
		/// <summary>
		/// Typed view of the inherited m_Editor; null when the editor is not an SfcEditorKernel.
		/// </summary>
		private SfcEditorKernel Editor
		{
			get { return m_Editor as SfcEditorKernel; }
		}

		#region ITestObject Members

		public override Rectangle Bounds
		{
			get { return new Rectangle(); }
		}

		public override string Name
		{
			get 
			{
				if(!CheckObject())
					return "";

				// The name is the "FunctionCharts.Name" attribute of the editor's log object, read
				// through IEL.
				return ((IEL)Editor.LogObject).GetAttribute<string>("FunctionCharts.Name", true);
			}
		}

		public override string TifId
		{
			get
			{
				if(!CheckObject())
					return "";

				return Editor.LogObject.TestId;
			}
		}
		public override string Description
		{
			get 
			{
				if(!CheckObject())
					return "";

				return "FCPEditor";
			}
		}
		public override AccessibleRole Role
		{
			get 
			{
				if(!CheckObject())
					return AccessibleRole.None;

				return AccessibleRole.Client;
			}
		}

		public override AccessibleStates State
		{
			get 
			{
				if(!CheckObject())
					return AccessibleStates.None;

				AccessibleStates xState = AccessibleStates.None;
				if (m_Editor.ReadOnly) xState |= AccessibleStates.ReadOnly;

				return xState;
			}
		}

		public override string TopLevelControlName
		{
			// Checks only for null and skips CheckObject, so it does not look at LogObject.
			get { return m_Editor == null ? "" : m_Editor.GetTestEditorName(); }
		}

		#endregion

		public TestSfcEditor(SfcEditorKernel editor)
			:base(editor)
		{
			m_Editor = editor;
		}

		#region ITestObject Members

		public override ITestObject GetParent()
		{
			return null;
		}

		public override int GetChildCount()
		{
			if(!CheckObject())
				return 0;

			// Sum of the three lists that GetChild walks; both must keep the same order.
			return Editor.ResizeControls.Count + Editor.ForegroundControls.Count + Editor.BackgroundControls.Count;
		}

		public override ITestObject GetChild(int index)
		{
			if(!CheckObject())
				return null;

			// Example with 2 resize, 3 foreground and 4 background controls: index 4 skips the
			// resize controls and becomes foreground index 2, index 6 becomes background index 1,
			// and index 9 returns null.
			int nResize = m_Editor.ResizeControls.Count;
			if(index < nResize)
			{
				// Resize controls hand out their test object through GetService instead of
				// GetAccessibleObject.
				return m_Editor.ResizeControls[index].GetService(typeof(ITestObject)) as ITestObject;
			}
			else
			{
				index -= nResize;
			}

			if(index < m_Editor.ForegroundControls.Count)
			{
				return m_Editor.ForegroundControls[index].GetAccessibleObject();
			}
			else
			{
				index -= m_Editor.ForegroundControls.Count;
			}

			if(index < m_Editor.BackgroundControls.Count)
			{
				return m_Editor.BackgroundControls[index].GetAccessibleObject();
			}
			else
			{
				index -= m_Editor.BackgroundControls.Count;
			}

			return null;
		}

		public override ITestObject Navigate(AccessibleNavigation navdir)
		{
			return null;
		}

		#endregion

		/// <summary>
		/// Helper method to check if our editor object is invalidated.
		/// </summary>
		/// <returns>True if Editor is valid.</returns>
		private bool CheckObject()
		{
			// Once LogObject is gone the editor reference is dropped for good.
			if(m_Editor == null)
				return false;

			if(Editor.LogObject != null)
				return true;

			m_Editor = null;
			return false;
		}
	}
}
