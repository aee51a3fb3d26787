/*
 * Shows the maintenance page of the setup GUI, where the user picks modify, repair or remove for
 * an installed product and sees its bundle products listed. The constructor builds the designer
 * controls, clears all three radio buttons and adds one TextWithIcon row per bundle product in
 * Installer.ProductEnvironment. Initialize stores the starting mode and passes it to the rows.
 * AlignControls then stacks the option rows that Installer permits, places the product list under
 * them and checks the radio button for the stored mode. When a radio button becomes checked,
 * Maintenance_CheckedChanged raises a GuiCommunication event carrying the chosen mode, then stores
 * that mode and pushes it to the rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Sia.Gui.Controls.Install;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    /// <summary>
    /// The maintenance page control; GetFormName reports it to callers as FormTypes.Maintenance.
    /// </summary>
    public class Maintenance : BaseInstallCtrl
    {
        /// <summary>
        /// undef means no choice yet; AlignControls checks no radio button for it, but it is still
        /// passed on to the bundle rows.
        /// </summary>
        public enum MaintenanceMode
        {
            undef,
            Modify,
            Repair,
            Remove
        }
        /// <summary>
        /// Set by Initialize or by a radio button selection; AlignControls reads it to decide which
        /// button to check.
        /// </summary>
        private MaintenanceMode m_Mode;
        /// <summary>
        /// Filled once in the constructor; the same controls are also children of m_panContent, so
        /// AlignControls positions them and ApplyResources sets their fonts.
        /// </summary>
        private List<TextWithIcon> m_lstBundlePoducts = new List<TextWithIcon>();

        //
        // cTor
        //
        public Maintenance()
        {
            InitializeComponent();

            // With none checked, a selection comes only from m_Mode in AlignControls or from the
            // user.
            m_rbxModify.Checked = false;
            m_rbxRepair.Checked = false;
            m_rbxRemove.Checked = false;

            // Runs in the constructor, so the rows exist before Initialize, ApplyResources and
            // AlignControls loop over them.
            CreateBundleProductList();
        }

        /// <summary>
        /// Initializes the Maintenance Control depending on the given mode (parameter).
        /// </summary>
        /// <param name="mode">User interaction mode</param>
        public void Initialize(MaintenanceMode mode)
        {
            m_Mode = mode;
            // Only the rows are updated here; the matching radio button is checked later by
            // AlignControls.
            SetBundleProductsMaintenanceMode(m_Mode);
        }

        //
        // Apply resources to all controls
        //
        public override void ApplyResources(Ressources oResources)
        {
            // Does nothing when the language already matches the one last applied, so repeated
            // calls are cheap. The ID is stored at the end, and base.ApplyResources is called only
            // inside this block.
            if (m_nCurrentLanguage != oResources.GetActualLanguageID())
            {
                FontInformation fontInformation = oResources.GetFontInformation();
                CaptionFont = fontInformation.HeaderFont;
                m_rbxModify.Font = fontInformation.SubHeaderFont;
                m_rbxRemove.Font = fontInformation.SubHeaderFont;
                m_rbxRepair.Font = fontInformation.SubHeaderFont;
                m_lblModify.Font = fontInformation.ContentFont;
                m_lblRepair.Font = fontInformation.ContentFont;
                m_lblRemove.Font = fontInformation.ContentFont;
                m_lblListOfProducts.Font = fontInformation.ContentFont;
                foreach (TextWithIcon bp in m_lstBundlePoducts)
                {
                    bp.Font = fontInformation.ContentFont;
                    // Each bundle row gets the resources object as well as the content font.
                    bp.CurrentResources = oResources;
                }
                CaptionText = oResources.GetRessource(Ressources.RessourceID.MMType_Title);
                m_rbxModify.Text = oResources.GetRessource(Ressources.RessourceID.MMType_TitleAddRemove);
                m_lblModify.Text = oResources.GetRessource(Ressources.RessourceID.MMType_DescriptionAddRemove);
                m_rbxRepair.Text = oResources.GetRessource(Ressources.RessourceID.MMType_TitleRepair);
                m_lblRepair.Text = oResources.GetRessource(Ressources.RessourceID.MMType_DescriptionRepair);
                m_rbxRemove.Text = oResources.GetRessource(Ressources.RessourceID.MMType_TitleDeinstall);
                m_lblRemove.Text = oResources.GetRessource(Ressources.RessourceID.MMType_DescriptionDeinstall);
                m_lblListOfProducts.Text = oResources.GetRessource(Ressources.RessourceID.MDialogProdTitle);
                
                m_nCurrentLanguage = oResources.GetActualLanguageID();

                base.ApplyResources(oResources);
            }
        }

        /// <summary>
        /// aligns all controls
        /// </summary>
        public override void AlignControls()
        {
            // Column x values: 84 for icons, 138 for radio buttons, 154 for the indented
            // descriptions. y grows downward, and nextTab numbers only the radio buttons that are
            // placed.
            int x = 84;
            int y = 0;
            int nextTab = 0;

            // IndexOf returns -1 for a control that is not in the panel, so each block below runs
            // only when all of its controls are found.
            int iModifyPic = m_panContent.Controls.IndexOf(m_picModify);
            int iModifyRbx = m_panContent.Controls.IndexOf(m_rbxModify);
            int iModifyLbl = m_panContent.Controls.IndexOf(m_lblModify);
            int iRepairPic = m_panContent.Controls.IndexOf(m_picRepair);
            int iRepairRbx = m_panContent.Controls.IndexOf(m_rbxRepair);
            int iRepairLbl = m_panContent.Controls.IndexOf(m_lblRepair);
            int iRemovePic = m_panContent.Controls.IndexOf(m_picRemove);
            int iRemoveRbx = m_panContent.Controls.IndexOf(m_rbxRemove);
            int iRemoveLbl = m_panContent.Controls.IndexOf(m_lblRemove);
            int iInfoPic = m_panContent.Controls.IndexOf(m_picInfo);
            int iListOfProductsLbl = m_panContent.Controls.IndexOf(m_lblListOfProducts);

            if ((iModifyPic > -1)  &&
                (iModifyRbx > -1)  &&
                (iModifyLbl > -1))
            {
                if (Installer.ModifyModeAllowed)
                {
                    m_panContent.Controls[iModifyPic].Visible = true;
                    m_panContent.Controls[iModifyRbx].Visible = true;
                    m_panContent.Controls[iModifyLbl].Visible = true;
                    x = 84;
                    y = 0;
                    m_panContent.Controls[iModifyPic].Location = new Point(x, y);
                    x = 138;
                    m_panContent.Controls[iModifyRbx].Location = new Point(x, y);
                    m_panContent.Controls[iModifyRbx].TabIndex = nextTab++;
                    x = 154;
                    // The description sits 6 pixels below the radio button; with the designer
                    // height of 19 that is y = 25.
                    y = m_panContent.Controls[iModifyRbx].Height + 6;
                    m_panContent.Controls[iModifyLbl].Location = new Point(x, y);
                    // The next row starts 48 below the icon's bottom: 0 + 48 + 48 = 96, the
                    // designer's Repair row position. If Modify is hidden, y stays 0 and the next
                    // visible row moves to the top.
                    y = m_panContent.Controls[iModifyPic].Location.Y + m_panContent.Controls[iModifyPic].Height + 48;
                }
                else
                {
                    m_panContent.Controls[iModifyPic].Visible = false;
                    m_panContent.Controls[iModifyRbx].Visible = false;
                    m_panContent.Controls[iModifyLbl].Visible = false;
                }
            }

            if ((iRepairPic > -1) &&
                (iRepairRbx > -1) &&
                (iRepairLbl > -1))
            {
                // Repair needs both a non-upgrade run and permission. Remove below needs only a
                // non-upgrade run, so in upgrade mode at most the Modify row is shown.
                if (!Installer.ProductEnvironment.IsUpgradeMode && Installer.RepairModeAllowed)
                {
                    x = 84;
                    m_panContent.Controls[iRepairPic].Location = new Point(x, y);
                    x = 138;
                    m_panContent.Controls[iRepairRbx].Location = new Point(x, y);
                    m_panContent.Controls[iRepairRbx].TabIndex = nextTab++;
                    x = 154;
                    // Unlike the Modify block, this adds to the running y, putting the description
                    // at row top + radio height + 6.
                    y = y + m_panContent.Controls[iRepairRbx].Height + 6;
                    m_panContent.Controls[iRepairLbl].Location = new Point(x, y);
                    // A Repair row at 96 gives the next row y = 96 + 48 + 48 = 192.
                    y = m_panContent.Controls[iRepairPic].Location.Y + m_panContent.Controls[iRepairPic].Height + 48;
                }
                else
                {
                    m_panContent.Controls[iRepairPic].Visible = false;
                    m_panContent.Controls[iRepairRbx].Visible = false;
                    m_panContent.Controls[iRepairLbl].Visible = false;
                }
            }

            if ((iRemovePic > -1) &&
                (iRemoveRbx > -1) &&
                (iRemoveLbl > -1))
            {
                if (!Installer.ProductEnvironment.IsUpgradeMode)
                {
                    x = 84;
                    m_panContent.Controls[iRemovePic].Location = new Point(x, y);
                    x = 138;
                    m_panContent.Controls[iRemoveRbx].Location = new Point(x, y);
                    m_panContent.Controls[iRemoveRbx].TabIndex = nextTab++;
                    x = 154;
                    y = y + m_panContent.Controls[iRemoveRbx].Height + 6;
                    m_panContent.Controls[iRemoveLbl].Location = new Point(x, y);
                    y = m_panContent.Controls[iRemovePic].Location.Y + m_panContent.Controls[iRemovePic].Height + 48;
                }
                else
                {
                    m_panContent.Controls[iRemovePic].Visible = false;
                    m_panContent.Controls[iRemoveRbx].Visible = false;
                    m_panContent.Controls[iRemoveLbl].Visible = false;
                }
            }

            // Keeps the product list at 216 or lower even when rows are hidden; with only Modify
            // shown, y = 96 becomes 216, and with all three shown y = 288 stays.
            if (y < 216)
            {
                y = 216;
            }

            if ((iInfoPic > -1) &&
                (iListOfProductsLbl > -1))
            {
                x = 84;
                m_panContent.Controls[iInfoPic].Location = new Point(x, y);
                x = 138;
                // Centers the label on the info icon: with the designer sizes, (32 - 15) / 2 = 8
                // in integer division.
                y = y + ((m_panContent.Controls[iInfoPic].Height - m_panContent.Controls[iListOfProductsLbl].Height) / 2);
                m_panContent.Controls[iListOfProductsLbl].Location = new Point(x, y);

                // Bundle rows start 12 below the heading and are stacked by each row's own height.
                y = m_panContent.Controls[iListOfProductsLbl].Location.Y + m_panContent.Controls[iListOfProductsLbl].Height + 12;

                foreach (TextWithIcon bp in m_lstBundlePoducts)
                {
                    bp.Location = new Point(x, y);
                    y += bp.Height;
                    bp.Enabled = true;
                    bp.Visible = true;
                }
            }

            // Runs after layout. Checking a button that was unchecked raises CheckedChanged, so
            // Maintenance_CheckedChanged reports the mode again; undef checks nothing.
            switch (m_Mode)
            {
                case MaintenanceMode.Modify:
                    {
                        m_rbxModify.Checked = true;
                        break;
                    }
                case MaintenanceMode.Repair:
                    {
                        m_rbxRepair.Checked = true;
                        break;
                    }
                case MaintenanceMode.Remove:
                    {
                        m_rbxRemove.Checked = true;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }            
        }

        /// <summary>
        /// lock user controls while done event after execution is critical.
        /// </summary>
        /// <param name="bLockControls"> true, lock user controls </param>
        public override void LockUserControls(bool bLockControls)
        {
            // When locking, the checked button keeps its Enabled state and the others are
            // disabled; when unlocking, all three are enabled. Each null check skips a button that
            // does not exist.
            if (m_rbxModify != null)
            {
                if (!m_rbxModify.Checked || !bLockControls)
                {
                    m_rbxModify.Enabled = !bLockControls;
                }
            }

            if (m_rbxRepair != null)
            {
                if (!m_rbxRepair.Checked || !bLockControls)
                {
                    m_rbxRepair.Enabled = !bLockControls;
                }
            }

            if (m_rbxRemove != null)
            {
                if (!m_rbxRemove.Checked || !bLockControls)
                {
                    m_rbxRemove.Enabled = !bLockControls;
                }
            }
        }

        public override FormTypes GetFormName()
        {
            return FormTypes.Maintenance;
        }

        #region EventHandler
        // 
        // RadioButtone Event Handling
        //
        private void Maintenance_CheckedChanged(object sender, EventArgs e)
        {
            // A non-RadioButton sender gives null and passes through. An unchecked sender returns
            // early, because moving the selection also raises CheckedChanged on the button being
            // cleared, and only the newly checked one should report.
            RadioButton Sender = sender as RadioButton;
            if ((Sender != null) &&
                (!Sender.Checked))
            {
                return;
            }

            GuiCommunicationEventArgs oArgs = new GuiCommunicationEventArgs();
            oArgs.Type = GuiCommunicationEventArgs.EventType.Maintenance;
    
            // For a sender that matches none of the three buttons, MaintenanceMode keeps whatever
            // value the args were constructed with.
            if (sender == m_rbxModify)
			{
                oArgs.MaintenanceMode = MaintenanceMode.Modify;
            }
            else if (sender == m_rbxRepair)
            {
                oArgs.MaintenanceMode = MaintenanceMode.Repair;
            }
            else if (sender == m_rbxRemove)
            {
                oArgs.MaintenanceMode = MaintenanceMode.Remove;
            }

            // The event is raised before m_Mode changes, so handlers find the new mode only in
            // oArgs.
            OnGuiCommunicationOccured(this, oArgs);

            m_Mode = oArgs.MaintenanceMode;
            SetBundleProductsMaintenanceMode(m_Mode);
        }

        //
        // Set Tab to true 
        //
        private void RadioButton_TabStopChanged(object sender, EventArgs e)
        {
            // The direct cast requires a RadioButton sender; this handler is attached only to the
            // three buttons. TabStop is set back whenever it is cleared, so every button stays
            // reachable by Tab.
            RadioButton thisButton = (RadioButton)sender;
            if (!thisButton.TabStop) thisButton.TabStop = true;
        }
        #endregion

        #region auxiliary methods
        /// <summary>
        /// generate a list of bundle products, if this bundle is already installed 
        /// </summary>
        private void CreateBundleProductList()
        {
            // Clearing first keeps the list limited to the rows created in this pass.
            m_lstBundlePoducts.Clear();
            foreach (ProductInfo pInfo in Installer.ProductEnvironment.ProductInfos)
            {
                // NOTE: pInfo.IsInstalled return false after remove a sub-product => cause to problems
                pInfo.RefreshInstallState();
                // Only bundle products get a row; every other ProductInfo is skipped after its
                // state refresh.
                if (pInfo.IsBundleProduct)
                {
                    // Create a new "TextWithIcon" control,
                    TextWithIcon twi = new TextWithIcon();
                    // Assign the ProductInfo  
                    twi.ProductInfo = pInfo;
                    // Add the in a List
                    m_lstBundlePoducts.Add(twi);
                    // Add the control on the Content panel
                    m_panContent.Controls.Add(twi);
                }
            }
        }

        /// <summary>
        /// set the maintenance state for all bundle products
        /// </summary>
        /// <param name="mode"></param>
        private void SetBundleProductsMaintenanceMode(MaintenanceMode mode)
        {
            // Every row gets the same mode, undef included.
            if (m_lstBundlePoducts != null)
            {
                foreach (TextWithIcon twi in m_lstBundlePoducts)
                {
                    twi.SetMaintenanceState(mode);
                }
            }
        }
        #endregion

        #region auto-generated code

        /// <summary>
        /// components is disposed only on an explicit dispose; base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer positions use the same 84/138/154 columns and 96-pixel row spacing that
        /// AlignControls later recomputes. Each radio button is wired to both handlers, and
        /// AutoScroll on m_panContent lets a long bundle list scroll.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_rbxModify = new System.Windows.Forms.RadioButton();
            this.m_rbxRepair = new System.Windows.Forms.RadioButton();
            this.m_rbxRemove = new System.Windows.Forms.RadioButton();
            this.m_picModify = new System.Windows.Forms.PictureBox();
            this.m_picRepair = new System.Windows.Forms.PictureBox();
            this.m_picRemove = new System.Windows.Forms.PictureBox();
            this.m_lblModify = new System.Windows.Forms.Label();
            this.m_lblRepair = new System.Windows.Forms.Label();
            this.m_lblRemove = new System.Windows.Forms.Label();
            this.m_lblListOfProducts = new System.Windows.Forms.Label();
            this.m_picInfo = new System.Windows.Forms.PictureBox();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picModify)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picRepair)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.AutoScroll = true;
            this.m_panContent.Controls.Add(this.m_picInfo);
            this.m_panContent.Controls.Add(this.m_lblListOfProducts);
            this.m_panContent.Controls.Add(this.m_lblRemove);
            this.m_panContent.Controls.Add(this.m_lblRepair);
            this.m_panContent.Controls.Add(this.m_lblModify);
            this.m_panContent.Controls.Add(this.m_picRemove);
            this.m_panContent.Controls.Add(this.m_picRepair);
            this.m_panContent.Controls.Add(this.m_picModify);
            this.m_panContent.Controls.Add(this.m_rbxRemove);
            this.m_panContent.Controls.Add(this.m_rbxRepair);
            this.m_panContent.Controls.Add(this.m_rbxModify);
            // 
            // m_rbxModify
            // 
            this.m_rbxModify.AutoSize = true;
            this.m_rbxModify.Location = new System.Drawing.Point(138, 0);
            this.m_rbxModify.MaximumSize = new System.Drawing.Size(439, 0);
            this.m_rbxModify.Name = "m_rbxModify";
            this.m_rbxModify.Size = new System.Drawing.Size(93, 19);
            this.m_rbxModify.TabIndex = 0;
            this.m_rbxModify.TabStop = true;
            this.m_rbxModify.Text = "m_rbxModify";
            this.m_rbxModify.UseVisualStyleBackColor = true;
            this.m_rbxModify.CheckedChanged += new System.EventHandler(this.Maintenance_CheckedChanged);
            this.m_rbxModify.TabStopChanged += new System.EventHandler(this.RadioButton_TabStopChanged);
            // 
            // m_rbxRepair
            // 
            this.m_rbxRepair.AutoSize = true;
            this.m_rbxRepair.Location = new System.Drawing.Point(138, 96);
            this.m_rbxRepair.MaximumSize = new System.Drawing.Size(439, 0);
            this.m_rbxRepair.Name = "m_rbxRepair";
            this.m_rbxRepair.Size = new System.Drawing.Size(136, 19);
            this.m_rbxRepair.TabIndex = 1;
            this.m_rbxRepair.TabStop = true;
            this.m_rbxRepair.Text = "m_rbxRepairUpdate";
            this.m_rbxRepair.UseVisualStyleBackColor = true;
            this.m_rbxRepair.CheckedChanged += new System.EventHandler(this.Maintenance_CheckedChanged);
            this.m_rbxRepair.TabStopChanged += new System.EventHandler(this.RadioButton_TabStopChanged);
            // 
            // m_rbxRemove
            // 
            this.m_rbxRemove.AutoSize = true;
            this.m_rbxRemove.Location = new System.Drawing.Point(138, 192);
            this.m_rbxRemove.MaximumSize = new System.Drawing.Size(439, 0);
            this.m_rbxRemove.Name = "m_rbxRemove";
            this.m_rbxRemove.Size = new System.Drawing.Size(105, 19);
            this.m_rbxRemove.TabIndex = 2;
            this.m_rbxRemove.TabStop = true;
            this.m_rbxRemove.Text = "m_rbxRemove";
            this.m_rbxRemove.UseVisualStyleBackColor = true;
            this.m_rbxRemove.CheckedChanged += new System.EventHandler(this.Maintenance_CheckedChanged);
            this.m_rbxRemove.TabStopChanged += new System.EventHandler(this.RadioButton_TabStopChanged);
            // 
            // m_picModify
            // 
            this.m_picModify.Image = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Modify;
            this.m_picModify.Location = new System.Drawing.Point(84, 0);
            this.m_picModify.Name = "m_picModify";
            this.m_picModify.Size = new System.Drawing.Size(48, 48);
            this.m_picModify.TabIndex = 3;
            this.m_picModify.TabStop = false;
            // 
            // m_picRepair
            // 
            this.m_picRepair.Image = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Repair;
            this.m_picRepair.Location = new System.Drawing.Point(84, 96);
            this.m_picRepair.Name = "m_picRepair";
            this.m_picRepair.Size = new System.Drawing.Size(48, 48);
            this.m_picRepair.TabIndex = 4;
            this.m_picRepair.TabStop = false;
            // 
            // m_picRemove
            // 
            this.m_picRemove.Image = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Remove;
            this.m_picRemove.Location = new System.Drawing.Point(84, 192);
            this.m_picRemove.Name = "m_picRemove";
            this.m_picRemove.Size = new System.Drawing.Size(48, 48);
            this.m_picRemove.TabIndex = 5;
            this.m_picRemove.TabStop = false;
            // 
            // m_lblModify
            // 
            this.m_lblModify.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblModify.AutoSize = true;
            this.m_lblModify.Location = new System.Drawing.Point(154, 20);
            this.m_lblModify.MaximumSize = new System.Drawing.Size(373, 0);
            this.m_lblModify.Name = "m_lblModify";
            this.m_lblModify.Size = new System.Drawing.Size(72, 15);
            this.m_lblModify.TabIndex = 6;
            this.m_lblModify.Text = "m_lblModify";
            // 
            // m_lblRepair
            // 
            this.m_lblRepair.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblRepair.AutoSize = true;
            this.m_lblRepair.Location = new System.Drawing.Point(154, 116);
            this.m_lblRepair.MaximumSize = new System.Drawing.Size(373, 0);
            this.m_lblRepair.Name = "m_lblRepair";
            this.m_lblRepair.Size = new System.Drawing.Size(115, 15);
            this.m_lblRepair.TabIndex = 7;
            this.m_lblRepair.Text = "m_lblRepairUpdate";
            // 
            // m_lblRemove
            // 
            this.m_lblRemove.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblRemove.AutoSize = true;
            this.m_lblRemove.Location = new System.Drawing.Point(154, 212);
            this.m_lblRemove.MaximumSize = new System.Drawing.Size(373, 0);
            this.m_lblRemove.Name = "m_lblRemove";
            this.m_lblRemove.Size = new System.Drawing.Size(84, 15);
            this.m_lblRemove.TabIndex = 8;
            this.m_lblRemove.Text = "m_lblRemove";
            // 
            // m_lblListOfProducts
            // 
            this.m_lblListOfProducts.AutoSize = true;
            this.m_lblListOfProducts.Location = new System.Drawing.Point(154, 289);
            this.m_lblListOfProducts.Name = "m_lblListOfProducts";
            this.m_lblListOfProducts.Size = new System.Drawing.Size(119, 15);
            this.m_lblListOfProducts.TabIndex = 9;
            this.m_lblListOfProducts.Text = "m_lblListOfProducts";
            // 
            // m_picInfo
            // 
            this.m_picInfo.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoInformation;
            this.m_picInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_picInfo.Location = new System.Drawing.Point(100, 289);
            this.m_picInfo.Name = "m_picInfo";
            this.m_picInfo.Size = new System.Drawing.Size(32, 32);
            this.m_picInfo.TabIndex = 10;
            this.m_picInfo.TabStop = false;
            // 
            // Maintenance
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "Maintenance";
            this.m_panContent.ResumeLayout(false);
            this.m_panContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_picModify)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picRepair)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picInfo)).EndInit();
            this.ResumeLayout(false);

        }

        // ReSharper disable InconsistentNaming
        private RadioButton m_rbxModify;
        private RadioButton m_rbxRepair;
        private RadioButton m_rbxRemove;
        private PictureBox m_picModify;
        private PictureBox m_picRemove;
        private PictureBox m_picRepair;
        private Label m_lblRemove;
        private Label m_lblRepair;
        private Label m_lblModify;
        private Label m_lblListOfProducts;
        private PictureBox m_picInfo;
        private IContainer components;
        // ReSharper restore InconsistentNaming

        #endregion
    }
}
