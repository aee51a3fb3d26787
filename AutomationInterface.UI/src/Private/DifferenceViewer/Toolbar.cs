using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.AutomationInterface.UI.Properties;

namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
	/// <summary>
	/// Base for the comparison toolbars. It owns the ToolStrip, and subclasses add the items, map
	/// them to Commands and report clicks through OnItemClicked.
	/// </summary>
	public abstract class Toolbar : System.IDisposable
	{
		//********************************************************************
		// Enumeration for identifying the items of the Toolbar
		//********************************************************************
		public enum Commands
		{
			Close,
			LastDifference,
			PrevDifference,
			ActDifference,
			Continue,
			NextDifference,
			FirstDifference,
			AToB,
			BToA
		}

		//********************************************************************
		// Event arguments carrying the clicked item of the Toolbar
		//********************************************************************
		public class ToolBarEventArgs : EventArgs
		{
			private Commands	m_Command;

			public Commands Command
			{
				get { return m_Command; }
			}

			public ToolBarEventArgs(Commands command) : base()
			{
				m_Command = command;
			}
		}

		public event EventHandler<ToolBarEventArgs> ItemClicked;

		#region Private Data Members
		protected System.Windows.Forms.ToolStrip	m_ToolStrip;

		#endregion

		#region Characteristics
		/// <summary>
		/// Property ToolStrip
		/// Returns the toolbar's toolstrip for insertion into a form
		/// </summary>
		public ToolStrip ToolStrip
		{
			get { return m_ToolStrip; }
		}
		#endregion

		/// <summary>
		/// The strip, with the items a subclass's InitializeComponent override adds, exists before any
		/// derived constructor body runs.
		/// </summary>
		protected Toolbar()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Enables or disables the item belonging to the given command.
		/// </summary>
		public abstract void EnableItem(Commands command, bool enable);

		/// <summary>
		/// Inits the form's components.
		/// </summary>
		private void InitializeComponentInternal()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Toolbar));

			this.m_ToolStrip = new System.Windows.Forms.ToolStrip();

			this.m_ToolStrip.Location = new Point(0, 0);
			this.m_ToolStrip.Name = "toolStrip1";
			this.m_ToolStrip.Size = new Size(34, 25);
			this.m_ToolStrip.TabIndex = 0;
			this.m_ToolStrip.Text = "toolStrip1";
		}

		/// <summary>
		/// Overridable initializer
		/// </summary>
		protected virtual void InitializeComponent()
		{
			InitializeComponentInternal();
		}

		protected void OnItemClicked(Commands command)
		{
			// With no subscriber this does nothing, and no event args are created.
			if (ItemClicked != null)
				ItemClicked(this, new ToolBarEventArgs(command));
		}

		#region IDisposable Support
		private bool disposedValue = false; // To detect redundant calls

		/// <summary>
		/// The strip is released only when disposing is true. Every later call is skipped because
		/// disposedValue is already set.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					if (m_ToolStrip != null)
						m_ToolStrip.Dispose();
					// After disposal the ToolStrip property returns null.
					m_ToolStrip = null;
				}
			}
			disposedValue = true;
		}


		#endregion
		#region IDisposable Members

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			// This class declares no finalizer, so this call only matters for a subclass that adds
			// one.
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
