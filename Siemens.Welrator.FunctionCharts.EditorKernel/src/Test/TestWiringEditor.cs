/*
 * Serves as the root ITestObject for a wiring editor: no parent, no bounds and no navigation, plus
 * a flat child list over resize, foreground and background controls followed by the editor's
 * connections. The description adds the log object's margin mode as a layout tag. CheckObject
 * releases the editor once its LogObject is null, after which most members return empty defaults.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Test
{
	/// <summary>
	/// The ITestObject interface access for the WiringEditor
	/// </summary>
	internal class TestWiringEditor : TestBase
	{
		/// <summary>
		/// Typed view of the inherited m_Editor; null when the editor is not a WiringEditor.
		/// </summary>
		private WiringEditor Editor
		{
			get { return m_Editor as WiringEditor; }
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

				// The layout part is MarginMode.ToString(), so the description changes with the
				// margin mode.
				return "FCPEditor;Layout=" + Editor.LogObject.MarginMode.ToString(); 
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
				if (m_Editor.ReadOnly)	xState |= AccessibleStates.ReadOnly;


				return xState;
			}
		}

		public override string TopLevelControlName
		{
			// Checks only for null and skips CheckObject, so it does not look at LogObject.
			get { return m_Editor == null ? "" : m_Editor.GetTestEditorName(); }
		}

		#endregion

		public TestWiringEditor(WiringEditor editor)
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

			// Connections count last here, and GetChild must keep the same order.
			return Editor.ResizeControls.Count + Editor.ForegroundControls.Count + Editor.BackgroundControls.Count + Editor.Connections.Count;
		}


		public override ITestObject GetChild(int index)
		{
			if(!CheckObject())
				return null;

			// Example with 1 resize, 2 foreground, 0 background controls and 3 connections: index
			// 0 is the resize control, 1 and 2 are foreground, 3 to 5 are connections, and 6
			// returns null.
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

			if(index < Editor.Connections.Count)
			{
				return Editor.Connections[index].GetAccessibleObject();
			}

			return null;
		}
		/// <summary>
		/// The root offers no navigation; every direction returns null.
		/// </summary>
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
			if(m_Editor == null)
				return false;

			// Once LogObject is gone the editor reference is dropped for good.
			if(Editor.LogObject != null)
				return true;

			m_Editor = null;
			return false;
		}
	}
}
