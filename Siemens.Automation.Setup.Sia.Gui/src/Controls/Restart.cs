/*
 * Asks a yes/no restart question through a caption and two radio buttons and reports the choice to
 * subscribers as a reboot event. Only the Yes button's CheckedChanged is wired, because picking
 * either button changes whether Yes is checked. AlignControls stacks the three controls and sizes
 * the control to fit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Automation.Setup.Sia.Engine;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
	public class Restart : UserControl, IGuiBase
	{
		private IContainer components;
		private Label m_lblCaption;
		private RadioButton m_rbxYes;
		private RadioButton m_rbxNo;

		public bool RestartNeeded
		{
			get { return m_rbxYes.Checked; }
			// Setting false checks No, which unchecks Yes in the group and so also raises the
			// reboot event.
			set { if (value == true) m_rbxYes.Checked = true; else m_rbxNo.Checked = true; }
		}

		public String Caption
		{
			get { return m_lblCaption.Text; }
			set { m_lblCaption.Text = value; }
		}

		public String Yes
		{
			get { return m_rbxYes.Text; }
			set { m_rbxYes.Text = value; }
		}

		public String No
		{
			get { return m_rbxNo.Text; }
			set { m_rbxNo.Text = value; }
		}

		public Restart()
		{
			InitializeComponent();
		}

		public void AlignControls()
		{
			int nTotalHeight = 0;
			int nCurrentX = 0;
			int nCurrentY = 0;

			int nIndexCaption = Controls.IndexOf(m_lblCaption);
			int nIndexYes = Controls.IndexOf(m_rbxYes);
			int nIndexNo = Controls.IndexOf(m_rbxNo);

			if (nIndexCaption > -1)
			{
				nCurrentX = 0;
				nCurrentY = 0;
				Controls[nIndexCaption].Location = new System.Drawing.Point(nCurrentX, nCurrentY);
				nCurrentY = nCurrentY + Controls[nIndexCaption].Height + 6;
			}

			if (nIndexYes > -1)
			{
				// Buttons are indented 24 pixels; with a 13-high caption and 17-high buttons, Yes
				// goes to (24, 19), No to (24, 39), and Height becomes 56.
				nCurrentX = nCurrentX + 16 + 8;
				Controls[nIndexYes].Location = new System.Drawing.Point(nCurrentX, nCurrentY);
				nCurrentY = nCurrentY + Controls[nIndexYes].Height + 3;
			}

			if (nIndexNo > -1)
			{
				Controls[nIndexNo].Location = new System.Drawing.Point(nCurrentX, nCurrentY);
				nTotalHeight = nCurrentY + Controls[nIndexNo].Height;
			}

			// Height comes only from the No branch, so it becomes 0 when No isn't among Controls.
			Height = nTotalHeight;
			Update();
		}

		private void Reboot_CheckedChanged(object sender, System.EventArgs e)
		{
			GuiCommunicationEventArgs args = new GuiCommunicationEventArgs();
			RadioButton rb = new RadioButton();
			// sender is always m_rbxYes, the only button wired here, so RebootChecked is true
			// after choosing Yes and false after choosing No.
			rb = (RadioButton)sender;

			args.Type = GuiCommunicationEventArgs.EventType.Reboot;
			if (m_rbxYes.Checked)
			{
				args.RebootMode = RebootAction.RebootAfterEveryPackage;
				args.RebootChecked = rb.Checked;
			}
			else
			{
				args.RebootMode = RebootAction.NoReboot;
				args.RebootChecked = rb.Checked;
			}

			OnGuiCommunicationOccured(this, args);
		}

		public event EventHandler<GuiCommunicationEventArgs> GuiCommunicationOccured;
		protected void OnGuiCommunicationOccured(object sender, GuiCommunicationEventArgs e)
		{
			if (GuiCommunicationOccured != null)
			{
				GuiCommunicationOccured(sender, e);
			}
		}
		
		#region Fix DefaultButton-Behaviour of RadioButtons - if Focus is lost but tabstop is false the Button couldn't be pressed again.
		/// <summary>
		/// Turns TabStop straight back on whenever it is turned off, so both buttons stay reachable
		/// by Tab.
		/// </summary>
		private void RadioButton_TabStopChanged(object sender, System.EventArgs e)
		{
			RadioButton rbx = (RadioButton) sender;
			if (rbx.TabStop == false)
			{
				rbx.TabStop = true;
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			m_lblCaption = new Label();
			m_rbxYes = new RadioButton();
			m_rbxNo = new RadioButton();
			SuspendLayout();

			m_lblCaption.AutoSize = true;
			m_lblCaption.Location = new System.Drawing.Point(0, 0);
			m_lblCaption.Margin = new Padding(4, 0, 4, 0);
			m_lblCaption.MaximumSize = new System.Drawing.Size(445, 0);
			m_lblCaption.Name = "m_lblCaption";
			m_lblCaption.Size = new System.Drawing.Size(43, 13);
			m_lblCaption.TabIndex = 0;
			m_lblCaption.Text = "Caption";

			m_rbxYes.AutoSize = true;
			m_rbxYes.Location = new System.Drawing.Point(32, 30);
			m_rbxYes.Margin = new Padding(4);
			m_rbxYes.Name = "m_rbxYes";
			m_rbxYes.Size = new System.Drawing.Size(43, 17);
			m_rbxYes.TabIndex = 1;
			m_rbxYes.TabStop = true;
			m_rbxYes.Text = "Yes";
			m_rbxYes.UseVisualStyleBackColor = true;
			m_rbxYes.TabStopChanged += new EventHandler(RadioButton_TabStopChanged);
			m_rbxYes.CheckedChanged += new EventHandler(Reboot_CheckedChanged);

			m_rbxNo.AutoSize = true;
			m_rbxNo.Location = new System.Drawing.Point(32, 59);
			m_rbxNo.Margin = new Padding(4);
			m_rbxNo.Name = "m_rbxNo";
			m_rbxNo.Size = new System.Drawing.Size(39, 17);
			m_rbxNo.TabIndex = 2;
			m_rbxNo.TabStop = true;
			m_rbxNo.Text = "No";
			m_rbxNo.UseVisualStyleBackColor = true;
			m_rbxNo.TabStopChanged += new EventHandler(RadioButton_TabStopChanged);

			AutoScaleMode = AutoScaleMode.None;
			BackColor = System.Drawing.Color.Transparent;
			Controls.Add(m_rbxNo);
			Controls.Add(m_rbxYes);
			Controls.Add(m_lblCaption);
			Name = "Restart";
			Size = new System.Drawing.Size(445, 101);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
