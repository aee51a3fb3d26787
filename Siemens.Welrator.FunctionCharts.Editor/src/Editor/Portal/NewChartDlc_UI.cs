/*
 * Provides the modal form that NewChartDlc shows when there is a target choice or an inlay to
 * present. NewChartDlg hosts a NewChartControl in a scrolling panel whose size follows the content
 * but stays inside the screen's working area. Once ShowDialog returns OK, the caller reads the
 * chosen parameters, the open-after-add flag and the inlay from that control. OnNotify forwards
 * portal notifications to the owning NewChartDlc.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.Portal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Editor.Customization;
using Siemens.Automation.UI.Controls;


namespace Siemens.Welrator.FunctionCharts.Editor.Portal
{
	internal class NewChartDlg : DialogWindow
	{
		/// <summary>
		/// The embedded control is the only source of the values exposed below, so they reflect its
		/// state at the moment they are read.
		/// </summary>
		NewChartControl Content;
		public NewChartControl.CreationParams CreationParams
		{
			get
			{
				return Content.Params;
			}
		}

		public bool AddAndOpen
		{
			get 
			{ 
				return Content.OpenChart; 
			}
		}

        public INewChartDialogInlay Inlay
        {
            get 
            { 
                return Content.GetInlay(); 
            }
        }

        NewChartDlc m_Dlc;

		/// <summary>
		/// The content is created before the window is sized, because its size drives the window
		/// size.
		/// </summary>
		public NewChartDlg(ICoreObject controllerTarget, 
			IWorkingContext wc, NewChartDlc dlc, NewChartDlc.TargetInfo[] targetInfos)
		{
			// Index 0 preselects the first target in the list.
			int currentTargetInfo = 0;
			InitializeComponent();

			Siemens.Automation.UI.Controls.UserControl mainPanel = new Siemens.Automation.UI.Controls.UserControl();
			mainPanel.Dock = DockStyle.Fill;
			mainPanel.AutoScroll = true;

			// The dialog passes itself as owner, whereas the portal view in NewChartDlc passes
			// null.
			Content = new NewChartControl(controllerTarget, wc, dlc, targetInfos,
				currentTargetInfo, this);

			m_Dlc = dlc;
			SizeGripStyle = SizeGripStyle.Hide;

			mainPanel.Controls.Add(Content);

			Size dialogControlSize = Content.Size;
			Rectangle screenBounds = Screen.GetWorkingArea(this);
			// Each dimension is capped at 100 pixels below the working area; for example, content
			// 900 high on a working area 768 high becomes 668, and the scrolling panel makes the
			// rest reachable.
			if (dialogControlSize.Width > screenBounds.Width - 100)
			{
				dialogControlSize.Width = screenBounds.Width - 100;
			}
			if (dialogControlSize.Height > screenBounds.Height - 100)
			{
				dialogControlSize.Height = screenBounds.Height - 100;
			}
			ClientSize = dialogControlSize;


			Controls.Add(mainPanel);

			// Runs after the content has been placed in the panel.
			Content.HideOptions();

		}

        /// <summary>
        /// Forwards to NewChartDlc.OnNotify, which creates the chart and then notifies its own
        /// subscribers.
        /// </summary>
        public void OnNotify(object sender, PortalViewNotificationEventArgs notifyArgs)
        {
			m_Dlc.OnNotify(sender, notifyArgs);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && null != components)
				components.Dispose();

			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewChartDlg));
			this.SuspendLayout();
			// 
			// NewChartDlg
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Name = "NewChartDlg";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);

		}
		#endregion
	}

	internal class NewChartPortalDlg : DialogWindow
	{
		public NewChartPortalDlg(IFunctionChartsFrame chartFrame,
			ICoreObject controllerTarget, IDomainObject resource, IWorkingContext wc, 
			NewChartDlc dlc)
		{
            InitializeComponent();
		}

		public void OnNotify(object sender, PortalViewNotificationEventArgs notifyArgs)
		{
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && null != components)
				components.Dispose();

			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewChartPortalDlg));
			this.SuspendLayout();
			// 
			// NewChartPortalDlg
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Name = "NewChartPortalDlg";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
