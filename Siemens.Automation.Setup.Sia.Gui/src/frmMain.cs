/*
 * Hosts the installer's main window. It has a header, a progress tree on the left, a navigation
 * bar in the footer, and a central panel that shows the current install page. Callers register the
 * active page with SetInstallCtrl and display it with AddInstallCtrToPanel. They then drive it
 * through SetNavigationBehaviour, SetProgress and ApplySkin. ApplySkin uses m_InstallCtrl, so
 * SetInstallCtrl must run first. Events from both the navigation bar and the active page are
 * passed on through OnGuiCommunicationOccured. Ctrl+Shift+Alt key combinations open diagnostic
 * tools.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Gui.Controls;
using Siemens.Automation.Setup.Sia.Gui.Controls.Install;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Gui.Environ;

namespace Siemens.Automation.Setup.Sia.Gui
{
	/// <summary>
	/// Boundary form for TIA installation.
	/// </summary>
	/// 
	public class frmMain : frmBase
	{
		/// <summary>
		/// Set by SetInstallCtrl. While it is false, frmMain_FormClosing cancels every close
		/// request, so the window closes only on the Finish, CheckPrerequisites or SaveRecordMode
		/// pages.
		/// </summary>
		private bool m_bAllowClose;
		/// <summary>
		/// Null until SetInstallCtrl runs. ApplySkin and SetProgress read it.
		/// </summary>
		public BaseInstallCtrl m_InstallCtrl;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panMain;
		private System.Windows.Forms.Panel m_panInterface;
		private System.Windows.Forms.Panel m_panProgress;
		public ProgressTree m_ProgressTree;
		private System.Windows.Forms.Panel m_panFooter;
		public Navigation m_Navigation;
		private System.Windows.Forms.Panel m_panHeader;

		[DllImport("user32.dll", SetLastError = true)]
		static extern void DisableProcessWindowsGhosting();

		public frmMain()
		{
			InitializeComponent();

			KeyPreview = true;
			// KeyPreview lets the form see key events before the focused child control does, so
			// the diagnostic shortcuts in frmMain_KeyUp work whatever has focus.
			KeyUp += new KeyEventHandler(frmMain_KeyUp);
			Load += new EventHandler(frmMain_Load);

            // Win32 call that stops the system from swapping this process's unresponsive windows
            // for a "not responding" ghost window; it applies to the whole process.
            DisableProcessWindowsGhosting();
		}
		
		/// <summary>
		/// Navigation bar events are wired here in InitializeComponent and go to the same handler
		/// as the active page's events.
		/// </summary>
		private void navigation1_GuiCommunicationOccured(object sender, GuiCommunicationEventArgs e)
		{
			OnGuiCommunicationOccured(this, e);
		}
		private void frmMain_Load(object sender, EventArgs e)
		{
			TifLib.SetAccessibleDescriptions(this);
		}

		private void frmMain_KeyUp(object sender, KeyEventArgs e)
		{
			// All three modifiers are required: L opens the log file in the system editor, D opens
			// the log folder in Explorer, and S shows the setup units browser modally.
			if(e.Control && e.Shift && e.Alt)
			{
				if(e.KeyCode == Keys.L)
				{
					LogFile oLogFile = LogFile.GetInstance();
					string sCmdPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System),
						@"notepad.exe");
				
					PROCESS_INFORMATION pi = new PROCESS_INFORMATION();
					// The application name is null, so the whole command line is the editor path,
					// a space and the log path; the return code and process info are not read.
					int iRes = ReadmeManager.LaunchAppAsDesktopUser(null, sCmdPath + " " + oLogFile.FullPath, null, false, false, out pi);
				}
				else if(e.KeyCode == Keys.D)
				{
					LogFile oLogFile = LogFile.GetInstance();
					string sPath = System.IO.Path.GetDirectoryName(oLogFile.FullPath);
                    // The Windows folder comes from the installer's global properties. A trailing
                    // backslash is added only when missing, so "C:\Windows" becomes
                    // "C:\Windows\explorer.exe".
                    string sWindowsPath = Installer.GlobalProperties[Engine.Prop.WellKnownProperty.WindowsFolder.FriendlyName].Value;
					
					if(!sWindowsPath.EndsWith("\\"))
						sWindowsPath += "\\";

					sWindowsPath += @"explorer.exe";

					PROCESS_INFORMATION pi = new PROCESS_INFORMATION();

					int iRes = ReadmeManager.LaunchAppAsDesktopUser(sWindowsPath, @"/c " + sPath, null, false, false, out pi);
				}
				else if(e.KeyCode == Keys.S)
				{
					frmSetupUnits frm = new frmSetupUnits();
					frm.ShowDialog(this);
				}
			}
		}

		const uint WM_UPDATEUISTATE = 0x0128;
		[DllImport("user32.dll", SetLastError = true)]
		static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// On any key press with Alt held, sends WM_UPDATEUISTATE twice so that both accelerator
		/// underlines and focus rectangles are shown. wParam packs the flag in the high word and
		/// the action in the low word: 2 &lt;&lt; 16 | 2 = 0x20002 for accelerators, then 1
		/// &lt;&lt; 16 | 2 = 0x10002 for focus.
		/// </summary>
		private void frmMain_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.Alt == true)
			{
				uint msg = WM_UPDATEUISTATE;
				int UIS_CLEAR = 2, UISF_HIDEACCEL = 2, UISF_HIDEFOCUS = 1;
				IntPtr lParam = new IntPtr(0);
				IntPtr wParam = new IntPtr(UISF_HIDEACCEL << 16 | UIS_CLEAR);
				
				SendMessage(this.Handle, msg, wParam, lParam);
				wParam = new IntPtr(UISF_HIDEFOCUS << 16 | UIS_CLEAR);
				SendMessage(this.Handle, msg, wParam, lParam);
			}
		}

		public override void SetInstallCtrl(BaseInstallCtrl oInstallCtrl)
		{
			m_InstallCtrl = oInstallCtrl;

			// These are exact type comparisons, so a subclass of one of these pages does not allow
			// closing.
			if( (oInstallCtrl.GetType()==typeof(Finish)) 
				|| (oInstallCtrl.GetType()==typeof(CheckPrerequisites))
				|| (oInstallCtrl.GetType()==typeof(SaveRecordMode))
				)
				m_bAllowClose = true;
			else
				m_bAllowClose = false;

			// Removing before adding keeps this form from subscribing twice when the same control
			// is registered again.
			m_InstallCtrl.GuiCommunicationOccured -= new EventHandler<GuiCommunicationEventArgs>(this.OnGuiCommunicationOccured);
			m_InstallCtrl.GuiCommunicationOccured += new EventHandler<GuiCommunicationEventArgs>(this.OnGuiCommunicationOccured);
		}

		public void AddInstallCtrToPanel(BaseInstallCtrl oInstallCtrl)
		{
			// Only one page is shown at a time. Clear detaches the previous page without disposing
			// it.
			m_panInterface.Controls.Clear();
			m_panInterface.Controls.Add(oInstallCtrl);
		}

		public void SetFocusOnNavigationPanel()
		{			
			// Focus passes through the footer panel first, then ActiveControl is set to the
			// navigation bar so keyboard input lands on its buttons.
			m_panFooter.Select();
			m_panFooter.Focus();

			this.ActiveControl = m_Navigation;
			m_Navigation.Select();
			m_Navigation.Focus();
		}
		/// <summary>
		/// Copies every enabled and visible flag one to one onto the navigation bar, then sets the
		/// Next button's text and chooses a bold or regular font for it.
		/// </summary>
		public override void SetNavigationBehaviour(NavigationState oNavigation)
		{
			m_Navigation.ButtonCancelEnabled = oNavigation.ButtonCancelEnable;
			m_Navigation.ButtonCancelVisible = oNavigation.ButtonCancelVisible;
			m_Navigation.ButtonHelpEnabled = oNavigation.ButtonHelpEnable;
			m_Navigation.ButtonHelpVisible = oNavigation.ButtonHelpVisible;
			m_Navigation.ButtonNextEnabled = oNavigation.ButtonNextEnable;
			m_Navigation.ButtonNextVisible = oNavigation.ButtonNextVisible;
			m_Navigation.ButtonPreviousEnabled =  oNavigation.ButtonPreviousEnable;
			m_Navigation.ButtonPreviousVisible = oNavigation.ButtonPreviousVisible;
			m_Navigation.ButtonQuitEnabled = oNavigation.ButtonQuitEnable;
			m_Navigation.ButtonQuitVisible = oNavigation.ButtonQuitVisible;
			m_Navigation.ButtonRebootEnabled = oNavigation.ButtonRebootEnable;
			m_Navigation.ButtonRebootVisible = oNavigation.ButtonRebootVisible;
			m_Navigation.ButtonSaveEnabled = oNavigation.ButtonSaveEnable;
			m_Navigation.ButtonSaveVisible = oNavigation.ButtonSaveVisible;
			
			/*
			 * Retry 
			 */
			m_Navigation.ButtonRetryEnabled = oNavigation.ButtonRetryEnable;
			m_Navigation.ButtonRetryVisible = oNavigation.ButtonRetryVisible;

			m_Navigation.ButtonNextText = oNavigation.ButtonNextText;

			/*
			 * Next button Font
			 */
			if( oNavigation.ButtonNextFontBold )
				m_Navigation.ButtonFontSetBold(NavigationButton.Next);
			else
				m_Navigation.ButtonFontSetRegular(NavigationButton.Next);

		}

		public void SetProgressState(ProgressTree.ProgressFailState eProgressFailState)
		{
			m_ProgressTree.AddErrorState(eProgressFailState);
		}

		public void SetProgress(ProgressState oProgess)
		{
			// When installation is done and the page is exactly Billboards, the page jumps to its
			// last billboard.
			m_ProgressTree.TreeProgressState = oProgess;
           
            if(oProgess.InstallationIsDone)
            {
                if (m_InstallCtrl != null && m_InstallCtrl.GetType() == typeof(Billboards))
                {
                    Billboards oBB = (Billboards)m_InstallCtrl;
                    oBB.SetLastBillboard();
                }
            }

		}

		/// <summary>
		/// Background images are filled in only on panels that still have none, so later calls keep
		/// the first images. The icon is replaced only when a non-null, different one is supplied.
		/// The page is then realigned and unlocked.
		/// </summary>
		internal void ApplySkin(Ressources oResources)
		{
			m_InstallCtrl.ApplyResources(oResources);
			m_Navigation.ApplyRessources(oResources);
 			m_ProgressTree.ApplyRessources(oResources);

			if( m_panFooter.BackgroundImage == null )
				m_panFooter.BackgroundImage = oResources.GetCachedImage(Ressources.PICTURES.PictureBottom);
			
			if( m_panProgress.BackgroundImage == null )
				m_panProgress.BackgroundImage = oResources.GetCachedImage(Ressources.PICTURES.PictureLeft);
			
			if( m_panHeader.BackgroundImage == null )
				m_panHeader.BackgroundImage = oResources.GetCachedImage(Ressources.PICTURES.PictureTop);
			
			if( m_panInterface.BackgroundImage == null )
				m_panInterface.BackgroundImage = oResources.GetCachedImage(Ressources.PICTURES.PictureBackground);


			Text = Installer.SetupCaption;

			Icon skinIcon = oResources.GetARPIcon();
			if( skinIcon != null && skinIcon != this.Icon )
					this.Icon = skinIcon;

			
			m_InstallCtrl.AlignControls();
			m_InstallCtrl.LockUserControls(false);

			TifLib.SetAccessibleDescriptions(this);
			

		}
		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (m_bAllowClose == false)
				e.Cancel=true;
		}
		public void HideHeader()
		{
			// The header is docked to the top, so a height of 0 lets the other docked panels take
			// its space.
			m_panHeader.Height = 0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.panMain = new System.Windows.Forms.Panel();
			this.m_panInterface = new System.Windows.Forms.Panel();
			this.m_panProgress = new System.Windows.Forms.Panel();
			this.m_ProgressTree = new Siemens.Automation.Setup.Sia.Gui.Controls.ProgressTree();
			this.m_panFooter = new System.Windows.Forms.Panel();
			this.m_Navigation = new Siemens.Automation.Setup.Sia.Gui.Controls.Navigation();
			this.m_panHeader = new System.Windows.Forms.Panel();
			this.panMain.SuspendLayout();
			this.m_panProgress.SuspendLayout();
			this.m_panFooter.SuspendLayout();
			this.SuspendLayout();
			// 
			// panMain
			// 
			this.panMain.AutoSize = true;
			this.panMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.panMain.Controls.Add(this.m_panInterface);
			this.panMain.Controls.Add(this.m_panProgress);
			this.panMain.Controls.Add(this.m_panFooter);
			this.panMain.Controls.Add(this.m_panHeader);
			this.panMain.Location = new System.Drawing.Point(0, 0);
			this.panMain.Name = "panMain";
			this.panMain.Size = new System.Drawing.Size(902, 660);
			this.panMain.TabIndex = 0;
			// 
			// m_panInterface
			// 
			this.m_panInterface.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.m_panInterface.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_panInterface.Location = new System.Drawing.Point(336, 60);
			this.m_panInterface.Name = "m_panInterface";
			this.m_panInterface.Size = new System.Drawing.Size(566, 558);
			this.m_panInterface.TabIndex = 0;
			// 
			// m_panProgress
			// 
			this.m_panProgress.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.m_panProgress.Controls.Add(this.m_ProgressTree);
			this.m_panProgress.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_panProgress.Location = new System.Drawing.Point(0, 60);
			this.m_panProgress.Name = "m_panProgress";
			this.m_panProgress.Size = new System.Drawing.Size(336, 558);
			this.m_panProgress.TabIndex = 0;
			// 
			// m_ProgressTree
			// 
			this.m_ProgressTree.BackColor = System.Drawing.Color.Transparent;
			this.m_ProgressTree.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.m_ProgressTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ProgressTree.Location = new System.Drawing.Point(0, 0);
			this.m_ProgressTree.Name = "m_ProgressTree";
			this.m_ProgressTree.ProgressValue = 0;
			this.m_ProgressTree.Size = new System.Drawing.Size(336, 558);
			this.m_ProgressTree.TabIndex = 0;
			this.m_ProgressTree.TabStop = false;
			this.m_ProgressTree.TreeProgressState = null;
			// 
			// m_panFooter
			// 
			this.m_panFooter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.m_panFooter.Controls.Add(this.m_Navigation);
			this.m_panFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_panFooter.Location = new System.Drawing.Point(0, 618);
			this.m_panFooter.Name = "m_panFooter";
			this.m_panFooter.Size = new System.Drawing.Size(902, 42);
			this.m_panFooter.TabIndex = 0;
			// 
			// m_Navigation
			// 
			this.m_Navigation.BackColor = System.Drawing.Color.Transparent;
			this.m_Navigation.ButtonCancelEnabled = true;
			this.m_Navigation.ButtonCancelText = "btnCancel";
			this.m_Navigation.ButtonCancelVisible = true;
			this.m_Navigation.ButtonHelpEnabled = false;
			this.m_Navigation.ButtonHelpText = "btnHelp";
			this.m_Navigation.ButtonHelpVisible = false;
			this.m_Navigation.ButtonNextEnabled = true;
			this.m_Navigation.ButtonNextText = "btnNext";
			this.m_Navigation.ButtonNextVisible = true;
			this.m_Navigation.ButtonPreviousEnabled = true;
			this.m_Navigation.ButtonPreviousText = "btnPrevious";
			this.m_Navigation.ButtonPreviousVisible = true;
			this.m_Navigation.ButtonQuitEnabled = false;
			this.m_Navigation.ButtonQuitText = "btnCancel";
			this.m_Navigation.ButtonQuitVisible = false;
			this.m_Navigation.ButtonRebootEnabled = false;
			this.m_Navigation.ButtonRebootText = "btnCancel";
			this.m_Navigation.ButtonRebootVisible = false;
			this.m_Navigation.ButtonSaveEnabled = false;
			this.m_Navigation.ButtonSaveText = "btnSave";
			this.m_Navigation.ButtonSaveVisible = false;
			this.m_Navigation.ButtonRetryText = "btnRetry";
			this.m_Navigation.ButtonRetryVisible = false;
			this.m_Navigation.Location = new System.Drawing.Point(0, 0);
			this.m_Navigation.Name = "m_Navigation";
			this.m_Navigation.Size = new System.Drawing.Size(902, 42);
			this.m_Navigation.TabIndex = 0;
			this.m_Navigation.GuiCommunicationOccured += new System.EventHandler<GuiCommunicationEventArgs>(this.navigation1_GuiCommunicationOccured);
			// 
			// m_panHeader
			// 
			this.m_panHeader.BackColor = System.Drawing.Color.White;
			this.m_panHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.m_panHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_panHeader.Location = new System.Drawing.Point(0, 0);
			this.m_panHeader.Name = "m_panHeader";
			this.m_panHeader.Size = new System.Drawing.Size(902, 60);
			this.m_panHeader.TabIndex = 0;
			// 
			// frmMain
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(902, 661);
			this.Controls.Add(this.panMain);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(928, 709);
			this.Name = "frmMain";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmBase";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
			this.panMain.ResumeLayout(false);
			this.m_panProgress.ResumeLayout(false);
			this.m_panFooter.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
