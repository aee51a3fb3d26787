/*
 * Shows one product row made of a state icon, an arrow label, an action icon and the product name
 * and version, each with its own tool tip. Callers set CurrentResources and ProductInfo, then call
 * SetMaintenanceState. That method chooses icons and localized tool tips from the product's
 * install state and the given maintenance mode. When the text label changes, the row is laid out
 * left to right so each part starts where the previous one ends. Active switches the label between
 * bold and regular.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Sia.Gui.Properties;
using static Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    public class TextWithIcon : UserControl
    {
        #region Designer
        private PictureBox m_picIconProdState;
        private Label m_lblTextBesideIcon;
        private ToolTip m_ToolTipText;
        private System.ComponentModel.IContainer components;
        private ToolTip m_ToolTipIconState;
        private PictureBox m_picIconProdAction;
        private Label m_lblArrow;
        private ToolTip m_ToolTipIconAction;
		#endregion

		#region Implementation
		/// <summary>
		/// Must be set before SetMaintenanceState, which uses it without a null check once
		/// resources are present.
		/// </summary>
		ProductInfo m_ProductInfo = null;
		Sia.Gui.Environ.Ressources m_CurrResources;
		/// <summary>
		/// Holds the mode last passed to SetMaintenanceState, stored even when that call returns
		/// early.
		/// </summary>
		MaintenanceMode m_MaintenanceMode;
		#endregion
		#region Properties
		/// <summary>
		/// Write-only; each set builds a new Font from the current one, changing only its style.
		/// </summary>
		public bool Active
		{
			set 
			{
				if (value)
					m_lblTextBesideIcon.Font = new Font(m_lblTextBesideIcon.Font,FontStyle.Bold);
				else
					m_lblTextBesideIcon.Font = new Font(m_lblTextBesideIcon.Font,FontStyle.Regular);
			}
		}
		public string Txt
		{
			set 
			{
				m_lblTextBesideIcon.Text = value;
				// The tool tip repeats the label text, so the full name can be read on hover.
				// Changing the text also raises TextChanged, which lays the row out again.
				m_ToolTipText.SetToolTip(m_lblTextBesideIcon, value);
			}
			get { return m_lblTextBesideIcon.Text; } 
		}
		public ProductInfo ProductInfo
		{
			get { return m_ProductInfo; }
			set
			{
				m_ProductInfo = value;
			}
		}
		public Siemens.Automation.Setup.Sia.Gui.Environ.Ressources CurrentResources
		{
			get { return m_CurrResources; }
			set
			{
				// A null value is ignored, so resources cannot be cleared once set.
				// SetMaintenanceState does nothing visible while they are unset.
				if (value != null) 
				{
					m_CurrResources = value;
				}
			}
		}
		/// <summary>
		/// These four private setters only route images and tool tips to the matching picture box,
		/// which keeps the branches below short.
		/// </summary>
		private Image IconState
		{
			set { m_picIconProdState.BackgroundImage = value; }
		}
		private Image IconAction
		{
			set { m_picIconProdAction.BackgroundImage = value; }
		}
		private String IconStateToolTip
		{
			set { m_ToolTipIconState.SetToolTip(m_picIconProdState, value); }
		}
		private String IconActionToolTip
		{
			set { m_ToolTipIconAction.SetToolTip(m_picIconProdAction, value); }
		}
		#endregion
		public TextWithIcon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired only to the label's TextChanged event. With the designer sizes, the state icon
        /// sits at 0, the arrow at 19, the action icon at 19+13=32 and the label at 32+19=51. The
        /// nested checks stop the chain at the first control not yet created.
        /// </summary>
        private void m_SomeSizeChanged(object sender, EventArgs e)
        {
            if (m_picIconProdState != null)
            {
                m_picIconProdState.Location = new System.Drawing.Point(0, 0);
                if (m_lblArrow != null)
                {
                    m_lblArrow.Location = new System.Drawing.Point(m_picIconProdState.Location.X + m_picIconProdState.Width, 0);
                    if (m_picIconProdAction != null)
                    {
                        m_picIconProdAction.Location = new System.Drawing.Point(m_lblArrow.Location.X + m_lblArrow.Width, 0);
                        if (m_lblTextBesideIcon != null)
                        {
                            m_lblTextBesideIcon.Location = new System.Drawing.Point(m_picIconProdAction.Location.X + m_picIconProdAction.Width, 0);
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Rebuilds the row for one product and mode. If CurrentResources is unset, only the mode
		/// is stored. Otherwise every tool-tip string is fetched up front and the label text is
		/// set. A prerequisite result then overrides all modes, and if there is none, the mode and
		/// InstallState pick the icons.
		/// </summary>
		public void SetMaintenanceState(MaintenanceMode maintenancemode)
		{
			m_MaintenanceMode = maintenancemode;
			if (m_CurrResources == null)
				return;

			// The bracketed names are resolved by ProductInfo; the result becomes the label text.
			string Text = m_ProductInfo.ResolveProperties("[ProductName] [DisplayVersion]");
			string sToolTipHint_ProductInstalled = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.MDialogProdIconToolInstalled);
			string sToolTipHint_ProductNotInstalled = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.MDialogProdIconToolNotInstalled);
			string sToolTipHint_OtherProductInstalled = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.MDialogProdIconToolNewerInstalled);
			string sToolTipHint_OtherOlderProductInstalled = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.MDialogProdIconToolOlderInstalled);
			string sToolTipHint_ProductNotCompletelyInstalled = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.MDialogProdIconToolNotComplete);

			string sToolTipHint_ActionInstall = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.MDialogProdActionInstall);
			string sToolTipHint_ActionModify = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.MDialogProdActionModify);
			string sToolTipHint_ActionUpgrade = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.MDialogProdActionUpgrade);
			string sToolTipHint_ActionRepair = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.MDialogProdActionRepair);
			string sToolTipHint_ActionUninstall = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.MDialogProdActionUninstall);
            string sToolTipHint_FailedPrequisites = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.FailedPrerequisites);
			// This text is used only inside the parentheses of the Newer and Older tool tips, so
			// it falls back to the not-installed text when there is no corresponding product.
			string sOtherProductInstalled = m_CurrResources.GetRessource(Sia.Gui.Environ.Ressources.RessourceID.MDialogProdIconToolNotInstalled); // will be overwritten in the case, that an other version is installed
			if (m_ProductInfo.CorrespondingProductInfo != null)
			{
				sOtherProductInstalled = m_ProductInfo.CorrespondingProductInfo.ResolveProperties("[ProductName] [DisplayVersion]"); 
			}

			// The arrow is reset on every call because some branches below clear it. Txt is
			// assigned after this, so any relayout from a text change uses the arrow's width with
			// ">" shown.
			m_lblArrow.Text = ">";
			Txt = Text;
			
            // A prerequisite result wins over every maintenance mode and always shows an info icon
            // with no action.
            if (m_ProductInfo.InitResult.IsInfo)
            {
                // unfulfilled prerequisites
                IconState = Resources.ICO_PE_SetupComponentInfo.ToBitmap();
                IconStateToolTip = sToolTipHint_FailedPrequisites;
                
                m_lblArrow.Text = "";
                IconAction = Resources.ICO_PE_SetupNothing.ToBitmap() ;
                IconActionToolTip = "";
                
            }
            else
            {
            
			    // A mode not named in any case leaves the icons and tool tips from the previous
			    // call, although the label text and arrow are already updated.
			    switch (maintenancemode)
			    {
				    case MaintenanceMode.Modify:    // Install/Modify
					    // In Modify, each state except Newer offers an action. Installed is
					    // modified, Older and Incomplete get the upgrade tool tip, and the rest
					    // are installed.
					    if (m_ProductInfo.InstallState == InstallState.Installed)
					    {
						    IconState = Resources.ICO_PE_SetupInstalled.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_ProductInstalled;
						    IconAction = Resources.ICO_PE_SetupModify.ToBitmap() ;
						    IconActionToolTip = sToolTipHint_ActionModify;
					    }
					    else if (m_ProductInfo.InstallState == InstallState.Newer)
					    {
						    IconState = Resources.ICO_PE_SetupComponentInfo.ToBitmap() ;
						    // Builds the hint plus the other product's name and version in
						    // parentheses, for example the newer-installed text followed by "
						    // (Name 2.0)".
						    IconStateToolTip = sToolTipHint_OtherProductInstalled + " (" + sOtherProductInstalled + ")";
                            m_lblArrow.Text = "";
						    IconAction = Resources.ICO_PE_SetupNothing.ToBitmap();
						    IconActionToolTip = "";
					    }
					    else if (m_ProductInfo.InstallState == InstallState.Older)
					    {
						    IconState = Resources.ICO_PE_SetupComponentInfo.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_OtherOlderProductInstalled + " (" + sOtherProductInstalled + ")";
						    IconAction = Resources.ICO_PE_SetupModify.ToBitmap() ;
						    IconActionToolTip = sToolTipHint_ActionUpgrade;
					    }
					    else if (m_ProductInfo.InstallState == InstallState.Incomplete)
					    {
						    IconState = Resources.ICO_PE_SetupComponentInfo.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_ProductNotCompletelyInstalled;
						    IconAction = Resources.ICO_PE_SetupModify.ToBitmap() ;
						    IconActionToolTip = sToolTipHint_ActionUpgrade;
					    }
					    else
					    {   // InstallState.NotLicInstalled
						    IconState = Resources.ICO_PE_SetupNotInstalled.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_ProductNotInstalled;
						    IconAction = Resources.ICO_PE_SetupInstall.ToBitmap() ;
						    IconActionToolTip = sToolTipHint_ActionInstall;
					    }
					    break;
				    case MaintenanceMode.Repair:  // Repair
					    // In Repair the action icon is the change icon. Unlike Modify, a product
					    // that is not installed gets no action.
					    if (m_ProductInfo.InstallState == InstallState.Installed)
					    {
						    IconState = Resources.ICO_PE_SetupInstalled.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_ProductInstalled;
						    IconAction = Resources.ICO_PE_SetupChange.ToBitmap();
						    IconActionToolTip = sToolTipHint_ActionRepair;
					    }
					    else if (m_ProductInfo.InstallState == InstallState.Older)
					    {
						    IconState = Resources.ICO_PE_SetupComponentInfo.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_OtherOlderProductInstalled + " (" + sOtherProductInstalled + ")";
						    IconAction = Resources.ICO_PE_SetupChange.ToBitmap();
						    IconActionToolTip = sToolTipHint_ActionUpgrade;
					    }
					    else if (m_ProductInfo.InstallState == InstallState.Newer)
					    {
						    IconState = Resources.ICO_PE_SetupComponentInfo.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_OtherProductInstalled + " (" + sOtherProductInstalled + ")";
						    m_lblArrow.Text = "";
						    IconAction = Resources.ICO_PE_SetupNothing.ToBitmap();
						    IconActionToolTip = "";
					    }
					    else if (m_ProductInfo.InstallState == InstallState.Incomplete)
					    {
						    IconState = Resources.ICO_PE_SetupComponentInfo.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_ProductNotCompletelyInstalled;
						    IconAction = Resources.ICO_PE_SetupChange.ToBitmap();
						    IconActionToolTip = sToolTipHint_ActionUpgrade;
					    }
					    else
					    {   // InstallState.NotLicInstalled
						    IconState = Resources.ICO_PE_SetupNotInstalled.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_ProductNotInstalled;
						    m_lblArrow.Text = "";
						    IconAction = Resources.ICO_PE_SetupNothing.ToBitmap();
						    IconActionToolTip = "";
					    }
					    break;
				    case MaintenanceMode.Remove : // Remove
					    // In Remove, only Installed, Older and Incomplete get the uninstall
					    // action. Newer and any other state show no action.
					    if (m_ProductInfo.InstallState == InstallState.Installed)
					    {
						    IconState = Resources.ICO_PE_SetupInstalled.ToBitmap();
						    IconStateToolTip = sToolTipHint_ProductInstalled;
						    IconAction = Resources.ICO_PE_SetupDeinstall.ToBitmap() ;
						    IconActionToolTip = sToolTipHint_ActionUninstall;
					    }
					    else if (m_ProductInfo.InstallState == InstallState.Newer)
					    {
						    IconState = Resources.ICO_PE_SetupComponentInfo.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_OtherProductInstalled + " (" + sOtherProductInstalled + ")";
						    m_lblArrow.Text = "";
						    IconAction = Resources.ICO_PE_SetupNothing.ToBitmap();
						    IconActionToolTip = "";
					    }
					    else if (m_ProductInfo.InstallState == InstallState.Older)
					    {
						    IconState = Resources.ICO_PE_SetupComponentInfo.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_OtherOlderProductInstalled + " (" + sOtherProductInstalled + ")";
						    IconAction = Resources.ICO_PE_SetupDeinstall.ToBitmap() ;
						    IconActionToolTip = sToolTipHint_ActionUninstall;
					    }
					    else if (m_ProductInfo.InstallState == InstallState.Incomplete)
					    {
						    // For Incomplete this mode uses the change icon as the state icon,
						    // where Modify and Repair use the info icon.
						    IconState = Resources.ICO_PE_SetupChange.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_ProductNotCompletelyInstalled;
						    IconAction = Resources.ICO_PE_SetupDeinstall.ToBitmap() ;
						    IconActionToolTip = sToolTipHint_ActionUninstall;
					    }
					    else
					    {    // InstallState.NotLicInstalled
							    IconState = Resources.ICO_PE_SetupNotInstalled.ToBitmap() ;
						    IconStateToolTip = sToolTipHint_ProductNotInstalled;
						    m_lblArrow.Text = "";
						    IconAction = Resources.ICO_PE_SetupNothing.ToBitmap();
						    IconActionToolTip = "";
					    }
					    break;
				    case MaintenanceMode.undef: // State undef (should never occur)
					    // Shows the same row as a product that is not installed and has no action.
					    IconState = Resources.ICO_PE_SetupNotInstalled.ToBitmap();
					    IconStateToolTip = sToolTipHint_ProductNotInstalled;
					    m_lblArrow.Text = "";
					    IconAction = Resources.ICO_PE_SetupNothing.ToBitmap();
					    IconActionToolTip = "";
					    break;
			    }
            }
		}

		#region Dispose
        protected override void Dispose(bool disposing)
        {
            // The container owns the three tool tips, so disposing it releases them along with the
            // control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		#endregion

		#region Designer-Generated Methods
		/// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {         
			this.TabStop = false;
			this.components = new System.ComponentModel.Container();
			this.m_lblTextBesideIcon = new System.Windows.Forms.Label();
			this.m_ToolTipText = new System.Windows.Forms.ToolTip(this.components);
			this.m_ToolTipIconState = new System.Windows.Forms.ToolTip(this.components);
			this.m_picIconProdAction = new System.Windows.Forms.PictureBox();
			this.m_picIconProdState = new System.Windows.Forms.PictureBox();
			this.m_lblArrow = new System.Windows.Forms.Label();
			this.m_ToolTipIconAction = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.m_picIconProdAction)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_picIconProdState)).BeginInit();
			this.SuspendLayout();
			// 
			// m_lblTextBesideIcon
			// 
			this.m_lblTextBesideIcon.AutoSize = true;
			this.m_lblTextBesideIcon.Location = new System.Drawing.Point(63, 3);
			this.m_lblTextBesideIcon.Margin = new System.Windows.Forms.Padding(0);
			this.m_lblTextBesideIcon.Name = "m_lblTextBesideIcon";
			this.m_lblTextBesideIcon.Size = new System.Drawing.Size(81, 13);
			this.m_lblTextBesideIcon.TabIndex = 0;
			this.m_lblTextBesideIcon.Text = "TextBesideIcon";
			this.m_lblTextBesideIcon.TextChanged += new System.EventHandler(this.m_SomeSizeChanged);
			// 
			// m_picIconProdAction
			// 
			this.m_picIconProdAction.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.m_picIconProdAction.Location = new System.Drawing.Point(32, 0);
			this.m_picIconProdAction.Margin = new System.Windows.Forms.Padding(0);
			this.m_picIconProdAction.Name = "m_picIconProdAction";
			this.m_picIconProdAction.Size = new System.Drawing.Size(19, 16);
			this.m_picIconProdAction.TabIndex = 0;
			this.m_picIconProdAction.TabStop = false;
			// 
			// m_picIconProdState
			// 
			this.m_picIconProdState.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.m_picIconProdState.Location = new System.Drawing.Point(0, 0);
			this.m_picIconProdState.Margin = new System.Windows.Forms.Padding(0);
			this.m_picIconProdState.Name = "m_picIconProdState";
			this.m_picIconProdState.Size = new System.Drawing.Size(19, 16);
			this.m_picIconProdState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.m_picIconProdState.TabIndex = 0;
			this.m_picIconProdState.TabStop = false;
			// 
			// m_lblArrow
			// 
			this.m_lblArrow.AutoSize = true;
			this.m_lblArrow.Location = new System.Drawing.Point(20, 0);
			this.m_lblArrow.Name = "m_lblArrow";
			this.m_lblArrow.Size = new System.Drawing.Size(13, 13);
			this.m_lblArrow.TabIndex = 0;
			this.m_lblArrow.Text = ">";
			// 
			// TextWithIcon
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.m_lblArrow);
			this.Controls.Add(this.m_picIconProdAction);
			this.Controls.Add(this.m_lblTextBesideIcon);
			this.Controls.Add(this.m_picIconProdState);
			this.Name = "TextWithIcon";
			this.Size = new System.Drawing.Size(227, 16);
			((System.ComponentModel.ISupportInitialize)(this.m_picIconProdAction)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_picIconProdState)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion

    }
}
