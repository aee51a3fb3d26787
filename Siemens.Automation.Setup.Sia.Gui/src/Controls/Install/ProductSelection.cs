/*
 * Lets the user pick product features for installation and a target directory, and shows the disk
 * space this needs per drive. The constructor reads ini and bundle settings to decide which
 * controls are shown, and CreateProductList then fills the feature tree from
 * Installer.ProductEnvironment. Checking tree nodes or pressing a setup-type button writes
 * requests into that shared product environment, then redraws the tree. Typing in the location box
 * restarts a short timer. Its tick checks the directory, recalculates disk cost, colours the box
 * and raises GuiCommunication events that tell the host whether Next may be enabled.
 */
namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install {
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows.Forms;
    using Siemens.Automation.Setup.Core;
    using Siemens.Automation.Setup.Core.Tools;
    using Siemens.Automation.Setup.Sia.Engine;
    using Siemens.Automation.Setup.Sia.Engine.Environ;
    using Siemens.Automation.Setup.Sia.Engine.Param;
    using Siemens.Automation.Setup.Sia.Engine.Prod;
    using Siemens.Automation.Setup.Sia.Engine.Prop;
    using Siemens.Automation.Setup.Sia.Gui.Environ;

    /// <summary>
    /// Conrol for product selection and target directory specification
    /// </summary>
    public class ProductSelection : BaseInstallCtrl {
        #region Attributes

#pragma warning disable 0169

        /// <summary>
        /// Backs SimpleBundleSelect; only its setter reads or changes this value.
        /// </summary>
        private bool m_bSimpleBundleSelect = false;
        private ProductTree m_ProductTree;
        /// <summary>
        /// One dialog instance is reused for every browse, so its ShowDirectory carries over
        /// between openings and is also updated by the timer tick.
        /// </summary>
        private DialogSearchDir m_DialogSearchDir = new DialogSearchDir();
        private Controller m_Controller = Controller.Instance();
        #region for i-310
        /// <summary>
        /// Debounce timer for the location box: each keystroke restarts it, so validation runs once
        /// after typing pauses.
        /// </summary>
        private Timer m_TimerTbxLocation;
        /// <summary>
        /// Install directory as it was at construction; used as the browse dialog's start folder
        /// when it has none, and restored into the dialog after an invalid entry.
        /// </summary>
        private readonly string m_InstallDirectoryOrigin;
        /// <summary>
        /// Path root of the last accepted directory, e.g. "C:\"; a different root in a later entry
        /// triggers another disk cost refresh.
        /// </summary>
        private string m_InstallDriveLetter;
        private System.ComponentModel.IContainer components;
        private CheckBox m_chkDesktopIcon;
        private TextBoxWithBorder m_tbxDescription;
        private Label m_lblTargetDir;
        private ToolTip m_toolTipInstallDriveTextBox;
        /// <summary>
        /// Filled from resources on a language change and shown as the location box tooltip when an
        /// invalid path lies on the OS drive.
        /// </summary>
        private string m_WarningAddFolderText;
        private Button m_btnBrowse;
        private TextBox m_tbxLocation;
        private ListViewDriveInfos m_ListViewDriveInfos;
        private Button m_btnMinimal;
        private Button m_btnUser;
        private Button m_btnTypical;
        #endregion

#pragma warning restore 0169

        #endregion


        #region Constructor/Initialization

        /// <summary>
        /// Controls must exist before anything else here touches them, so InitializeComponent runs
        /// first.
        /// </summary>
        public ProductSelection() {
            this.InitializeComponent();
            #region for i-310
            // Using the double-click time as the pause length means a quick burst of keystrokes
            // leads to only one validation.
            this.m_TimerTbxLocation = new Timer
            {
                Interval = SystemInformation.DoubleClickTime,
            };
            this.m_TimerTbxLocation.Tick += this.m_TimerTbxLocation_Tick;

            // InitializeComponent below does not create this tooltip, so it is created here.
            if (this.m_toolTipInstallDriveTextBox == null)
                this.m_toolTipInstallDriveTextBox = new ToolTip();
            // Read after the controls are built; being readonly, it keeps this first value even if
            // Installer.InstallDir changes later.
            this.m_InstallDirectoryOrigin = Installer.InstallDir;
            #endregion
            String strBundlePropDesktopIconName = WellKnownBundleProperty.CreateDesktopIcon.FriendlyName;
            // The checkbox is only shown when the bundle defines the desktop-icon property; its
            // starting state comes from that property's value, with true passed as the default to
            // the conversion.
            if (Installer.BundleProperties.Contains(strBundlePropDesktopIconName)) {
                m_chkDesktopIcon.CheckedChanged += new System.EventHandler(this.m_chkDesktopIcon_CheckedChanged);
                m_chkDesktopIcon.Checked = General.ConvertString<bool>(Installer.BundleProperties.GetPropertyValue(WellKnownBundleProperty.CreateDesktopIcon.FriendlyName), true);
            } else {
                m_chkDesktopIcon.Visible = false;
            }

            // Setup-type buttons show only when both the general and the dialog-specific ini flags
            // are true; a missing entry counts as true.
            if (Installer.Parameterization.SiaIniInstance != null) {
                bool bMunuTypicalEnabled = Installer.Parameterization.SiaIniInstance.ReadSectionValue<bool>(SiaIni.Definition.General.MinimalTypicalEnabled, true);
                bMunuTypicalEnabled = bMunuTypicalEnabled && Installer.Parameterization.SiaIniInstance.ReadSectionValue<bool>(SiaIni.Definition.DialogProductSelection.MinimalTypicalEnabled, true);

                m_btnMinimal.Visible = bMunuTypicalEnabled;
                m_btnTypical.Visible = bMunuTypicalEnabled;
                m_btnUser.Visible = bMunuTypicalEnabled;
                if (!bMunuTypicalEnabled) {
                    // The tree takes over the strip freed by the hidden buttons; with 24 px
                    // buttons the top moves from 30 to 6 and the height grows from 185 to 209.
                    m_ProductTree.Top -= m_btnMinimal.Height;
                    m_ProductTree.Height += m_btnMinimal.Height;
                }

                // Hiding the label, box and browse button does not stop the timer logic, which
                // still validates whatever text the box holds.
                if (!Installer.Parameterization.SiaIniInstance.ReadSectionValue<bool>(SiaIni.Definition.Paths.InstDirVisible, true)) {
                    this.m_lblTargetDir.Visible = false;
                    this.m_tbxLocation.Visible = false;
                    this.m_btnBrowse.Visible = false;
                }
            }

            //set button color regarding typical/user on start
            if (Installer.ProductEnvironment.IsMaintenanceMode) {
                // In maintenance mode the user-defined button is highlighted and the desktop-icon
                // choice can no longer be changed.
                ChangeBackGroundColor(eSetupTypeBarModus.UserDefined);
                m_chkDesktopIcon.Enabled = false;
            } else {
                ChangeBackGroundColor(eSetupTypeBarModus.Typical);
            }
        }

        /// <summary>
        /// Gets or sets to select only products/features preselected in the maintenace dialog.
        /// </summary>
        public bool SimpleBundleSelect {
            get {
                return this.m_bSimpleBundleSelect;
            }
            set {
                this.m_bSimpleBundleSelect = value;
                m_btnMinimal.Visible = !this.m_bSimpleBundleSelect;
                m_btnTypical.Visible = !this.m_bSimpleBundleSelect;
                m_btnUser.Visible = !this.m_bSimpleBundleSelect;
            }
        }

        #endregion


        #region Methodes

        /// <summary>
        /// Apply ressources
        /// </summary>
        /// <param name="oResources"></param>
        public override void ApplyResources(Ressources oResources) {
            this.FontInformation = oResources.GetFontInformation();
            this.m_ListViewDriveInfos.Font = this.FontInformation.ContentFont;
            this.m_ProductTree.FontInformation = this.FontInformation;
            this.m_chkDesktopIcon.Font = this.FontInformation.ContentFont;
            this.m_lblTargetDir.Font = this.FontInformation.ContentFont;
            this.m_tbxDescription.Font = this.FontInformation.ContentFont;
            this.m_tbxLocation.Font = this.FontInformation.ContentFont;

            this.m_btnMinimal.Font = this.FontInformation.ButtonLabelFont;
            this.m_btnTypical.Font = this.FontInformation.ButtonLabelFont;
            this.m_btnUser.Font = this.FontInformation.ButtonLabelFont;
            this.m_btnBrowse.Font = this.FontInformation.ButtonLabelFont;

            // Child controls of the drive list also get the content font, so labels created after
            // a language or setup-type change match the rest.
            foreach (Control ctrl in this.m_ListViewDriveInfos.Controls) {
                // Fix of RM 3.6 LANG - switch language and change setup type. New label is missing.
                ctrl.Font = this.FontInformation.ContentFont;
            }

            // The location box and browse button are both locked whenever the installer does not
            // allow the directory to change.
            this.m_tbxLocation.Enabled = Installer.InstallDirCanBeChanged;
            this.m_btnBrowse.Enabled = Installer.InstallDirCanBeChanged;

            if (this.m_nCurrentLanguage != oResources.GetActualLanguageID()) {
                this.CaptionText = oResources.GetRessource(Ressources.RessourceID.ChooseProduct_Title);
                this.m_chkDesktopIcon.Text = oResources.GetRessource(Ressources.RessourceID.CreateDesktopIconTitle);
                this.m_ProductTree.ToolTipCaption = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Title);
                this.m_ProductTree.Icon_Description_Install = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Install);
                this.m_ProductTree.Icon_Description_Installed = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Installed);
                this.m_ProductTree.Icon_Description_NotInstalled = oResources.GetRessource(Ressources.RessourceID.Icon_Description_NotInstalled);
                this.m_ProductTree.Icon_Description_Repair = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Repair);
                this.m_ProductTree.Icon_Description_Uninstall = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Uninstall);
                this.m_ProductTree.Icon_Description_Repair = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Repair);
                this.m_ProductTree.Icon_Description_NotComplete = oResources.GetRessource(Ressources.RessourceID.Icon_Description_NotComplete);
                this.m_ProductTree.Icon_Description_Title = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Title);

                this.m_lblTargetDir.Text = oResources.GetRessource(Ressources.RessourceID.DetailPath_Info_Path);
                this.m_btnBrowse.Text = oResources.GetRessource(Ressources.RessourceID.DetailPath_Info_SearchButton);

                this.m_btnMinimal.Text = oResources.GetRessource(Ressources.RessourceID.SetupsTyp_Mini);
                this.m_btnTypical.Text = oResources.GetRessource(Ressources.RessourceID.SetupsTyp_Typical);
                this.m_btnUser.Text = oResources.GetRessource(Ressources.RessourceID.SetupsTyp_User);
                #region for i-310
                this.m_ListViewDriveInfos.HDDSpace = oResources.GetRessource(Ressources.RessourceID.DriveSpace_LabelTitle);
                this.m_ListViewDriveInfos.ColumnAvailable = oResources.GetRessource(Ressources.RessourceID.DriveSpace_DiskFree);
                this.m_ListViewDriveInfos.ColumnDrive = oResources.GetRessource(Ressources.RessourceID.DriveSpace_DiskName);
                this.m_ListViewDriveInfos.ColumnRemaining = oResources.GetRessource(Ressources.RessourceID.DriveSpace_DiskLeave);
                this.m_ListViewDriveInfos.ColumnRequired = oResources.GetRessource(Ressources.RessourceID.DriveSpace_DiskNeed);
                this.m_ListViewDriveInfos.ColumnSize = oResources.GetRessource(Ressources.RessourceID.DriveSpace_DiskSize);
                this.m_ListViewDriveInfos.ColumnTemp = oResources.GetRessource(Ressources.RessourceID.DriveSpace_DiskTemp);
                this.m_WarningAddFolderText = this.m_Resources.GetRessource(Ressources.RessourceID.AddFolder_Warning);
                #endregion

                this.m_ListViewDriveInfos.AlignControls();
                this.m_DialogSearchDir.ApplyResources(oResources);

                #region for i-310
                // Validation runs again so the colours, the tooltip and the Next state match the
                // newly loaded texts.
                m_TimerTbxLocation_Tick(this.m_tbxLocation, null);
                #endregion
            }
            base.ApplyResources(oResources);
        }

        /// <summary>
        /// GetFormName
        /// </summary>
        /// <returns></returns>
        public override FormTypes GetFormName() {
            return FormTypes.ProductSelection;
        }

        /// <summary>
        /// CreateProductList
        /// </summary>
        public void CreateProductList() {
            this.SetProducts(Installer.ProductEnvironment.Products);
            this.SetInstallDir(Installer.InstallDir);
            this.SetInstallDirMaxValue(Installer.SiaEnvironment.InstDirMax);
        }

        #region Public

        /// <summary>
        /// Set products to be displayed
        /// </summary>
        /// <param name="oProducts"></param>
        internal void SetProducts(ReadOnlyCollection<Product> oProducts) {
            this.m_ProductTree.ClearNodes();
            this.AddProducts(oProducts);
            this.SortProducts();
            Installer.ProductEnvironment.UpdateParentRequests();
            this.SetIconsAndCheckStates();
            this.m_ProductTree.SelectFirstNode();

        }

        /// <summary>
        /// Set icons and check states
        /// </summary>
        public void SetIconsAndCheckStates() {
            TreeNodeCollection nodes = this.m_ProductTree.Nodes;
            this.m_ProductTree.SetCheckStatesAndIcons(nodes);
        }
        #endregion


        #region Private

        /// <summary>
        /// Sort products
        /// </summary>
        private void SortProducts() {
            this.m_ProductTree.SortNodes(this.m_ProductTree.Nodes);
        }

        /// <summary>
        /// Add products
        /// </summary>
        /// <param name="oProducts"></param>
        private void AddProducts(ReadOnlyCollection<Product> oProducts) {
            foreach (Product oProduct in oProducts) {
                foreach (ProductFeature oFeature in oProduct.Features) {
                    if (oFeature.ParentFeature == null) // just fill in the root nodes
                    {
                        this.m_ProductTree.CreateFeatureNode(oFeature, null);
                    }
                }
            }
        }


        /// <summary>
        /// Checks whether the next button can be enabled.
        /// </summary>
        /// <returns>False, if no TUI Products are selected and all non-TUI Products will not be installed.</returns>
        public static bool NextButtonCanBeEnabled() {
            if (!Installer.IsDiskCostSufficient(true))
                return false;
            bool nextButtonCanBeEnabled = false;
            if ((Installer.ProductEnvironment != null)
                    && (Installer.ProductEnvironment.Products != null)) {
                foreach (Product oProduct in Installer.ProductEnvironment.Products) {
                    foreach (ProductFeature feature in oProduct.Features) {
                        if (feature.IsTbRFeature && feature.Action != SelectionAction.DoNothing) {
                            // if TUI feature and Action is Install or Uninstall
                            // Check there is an corresponding selected non-TUI Feature 
                            foreach (ProductFeature featurePara in Installer.ProductEnvironment.FindFeaturesCorrespondingToTbRFeature(feature)) {
                                if (featurePara.IsVisible) {
                                    nextButtonCanBeEnabled = true;
                                    break;
                                }
                            }
                        } else {
                            if (!feature.IsFolderFeature && feature.IsVisible) {
                                if (feature.Action != SelectionAction.DoNothing) {
                                    nextButtonCanBeEnabled = true;
                                    break;
                                }
                            }
                        }
                    }
                    // The flag is never reset, so once it is set, leaving the product loop keeps
                    // the result true.
                    if (nextButtonCanBeEnabled)
                        break;
                }
            }
            return nextButtonCanBeEnabled;
        }
        #endregion

        /// <summary>
        /// Reserves at least 100 MB on top of the computed cost: an ini value of 50 is raised to
        /// 100, while 500 is kept as it is.
        /// </summary>
        private void RefreshDiskCost() {
            CostingSize currentCostingBytes = Installer.GetDiskCost();
            int nMinDiskBufferInMB = 100;
            int nControllerDiskBufferInMB = nMinDiskBufferInMB;
            if (Installer.Parameterization != null && Installer.Parameterization.SiaIniInstance != null) {
                nControllerDiskBufferInMB = Installer.Parameterization.SiaIniInstance.ReadSectionValue(SiaIni.Definition.General.DiskSpaceReservedMB, nMinDiskBufferInMB);
            }
            if (nControllerDiskBufferInMB < nMinDiskBufferInMB) {
                nControllerDiskBufferInMB = nMinDiskBufferInMB;
            }
            this.m_ListViewDriveInfos.SetCostingSize(currentCostingBytes, nControllerDiskBufferInMB);
        }

        #endregion

        #region Events

        /// <summary>
        /// Set requests
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bChecked"></param>
        private void m_ProductTree_NodeChecked(string key, bool bChecked) {
            MessageSender.RaiseLogMessage("ProductSelection", LogMessageSeverity.Debug3, key, "Toggle ProductFeature", "NodeChecked()");
            Installer.ProductEnvironment.IsInstallLevelActive = false;
            if (bChecked) {
                Installer.ProductEnvironment.SetRequest(
                    key,
                    SelectionAction.Install);
            } else {
                Installer.ProductEnvironment.SetRequest(
                    key,
                    SelectionAction.Uninstall);
            }
            this.SetIconsAndCheckStates();
            #region for i-310
            m_TimerTbxLocation_Tick(this.m_tbxLocation, null);
            #endregion
            this.ChangeBackGroundColor(eSetupTypeBarModus.UserDefined);
        }

        /// <summary>
        /// Handle selected Feature
        /// </summary>
        /// <param name="key"></param>
        private void m_ProductTree_NodeSelected(string key) {
            string description = Installer.ProductEnvironment.GetNodeDescriptionString(key);
            if (description.Length < 1) {
                description = Installer.ProductEnvironment.GetNodeTitleString(key);
            }
            if (description.Length > 0) {
                this.m_tbxDescription.Text = description + Environment.NewLine;
            }

            string locked = Installer.ProductEnvironment.GetNodeLockString(key);
            if (locked.Length > 0) {
                this.m_tbxDescription.AppendText(
                    this.m_Resources.GetRessource(Ressources.RessourceID.ProducktLockedBy)
                    + Environment.NewLine);
                this.m_tbxDescription.AppendText(locked);
            }
            this.m_tbxDescription.SelectionStart = 0;
            this.m_tbxDescription.SelectionLength = 0;
            this.m_tbxDescription.ScrollToCaret();
        }

        #region for i-310
        /// <summary>
        /// Only the browse dialog gets this maximum; the location box itself is not limited here.
        /// </summary>
        internal void SetInstallDirMaxValue(int nInstDirMax) {
            this.m_DialogSearchDir.InstDirMax = nInstDirMax;
        }
        #endregion



        /// <summary>
        /// When the dialog has no folder yet, it starts at the original install directory. On OK
        /// the chosen path is written to the box, whose TextChanged handler starts validation.
        /// </summary>
        private void m_btnBrowse_Click(object sender, EventArgs e) {

            if (String.IsNullOrEmpty(this.m_DialogSearchDir.ShowDirectory)) {
                this.m_DialogSearchDir.ShowDirectory = this.m_InstallDirectoryOrigin;
            }

            System.Windows.Forms.DialogResult result = this.m_DialogSearchDir.ShowDialog();

            if (result == DialogResult.OK) {
                this.m_tbxLocation.Text = this.m_DialogSearchDir.ReturnedDirectory;
            }
        }

        /// <summary>
        /// Keeps the location box ending 6 px left of the browse button; with the button at 436 and
        /// the box at 36, the width is 394, as in the designer layout.
        /// </summary>
        private void m_btnBrowse_SizeChanged(object sender, EventArgs e) {
            int width = this.m_btnBrowse.Location.X - this.m_tbxLocation.Location.X - 6;
            this.m_tbxLocation.Width = width;
        }

        /// <summary>
        /// Stores the drive root for later comparison. Any exception, e.g. from Path.GetPathRoot on
        /// a malformed path, is logged and not rethrown, and fields set before the throw keep their
        /// new values.
        /// </summary>
        internal void SetInstallDir(string strInstallDir) {
            try {
                this.m_tbxLocation.Text = strInstallDir;
                this.m_InstallDriveLetter = Path.GetPathRoot(strInstallDir);
                this.m_DialogSearchDir.ShowDirectory = strInstallDir;
            } catch (Exception ex) {
                MessageSender.RaiseLogMessage("SetInstallDir", LogMessageSeverity.Error, ex.Message, "", "SetInstallDir()");
            }
        }

        /// <summary>
        /// Minimal passes level 100 to ApplyInstallLevel and rebuilds the tree, then highlights its
        /// button and validates again.
        /// </summary>
        private void m_btnMinimal_Click(object sender, EventArgs e) {
            this.SetInstallLevel(100);
            ChangeBackGroundColor(eSetupTypeBarModus.Minimal);
            this.m_ProductTree.SelectFirstNode();
            #region for i-310
            m_TimerTbxLocation_Tick(this.m_tbxLocation, null);
            #endregion
        }

        /// <summary>
        /// Typical does the same with level 200.
        /// </summary>
        private void m_btnTypical_Click(object sender, EventArgs e) {
            this.SetInstallLevel(200);
            ChangeBackGroundColor(eSetupTypeBarModus.Typical);
            this.m_ProductTree.SelectFirstNode();
            #region for i-310
            m_TimerTbxLocation_Tick(this.m_tbxLocation, null);
            #endregion
        }

        /// <summary>
        /// Applies the level in the product environment first, then rebuilds the tree so it shows
        /// the new requests.
        /// </summary>
        private void SetInstallLevel(int level) {
            Installer.ProductEnvironment.ApplyInstallLevel(level);
            this.SetProducts(Installer.ProductEnvironment.Products);
        }

        /// <summary>
        /// Only the highlight changes; the current feature requests stay as they are.
        /// </summary>
        private void m_btnUser_Click(object sender, EventArgs e) {
            ChangeBackGroundColor(eSetupTypeBarModus.UserDefined);
        }

        /// <summary>
        /// Stores the checkbox state in the bundle property as "YES" or "NO".
        /// </summary>
        private void m_chkDesktopIcon_CheckedChanged(object sender, EventArgs e) {
            MessageSender.RaiseLogMessage("ProductSelection", LogMessageSeverity.Debug5, (m_chkDesktopIcon.Checked ? "YES" : "NO"), "Checkbox createdesktopicon state changed", "m_chkDesktopIcon_CheckedChanged()");
            Installer.BundleProperties.SetPropertyValue(WellKnownBundleProperty.CreateDesktopIcon.FriendlyName, m_chkDesktopIcon.Checked ? "YES" : "NO");
        }
        /// <summary>
        /// The button for the given mode turns light gray and the other two white; any other value
        /// leaves all colours unchanged.
        /// </summary>
        private void ChangeBackGroundColor(eSetupTypeBarModus SetupTypeBarModus) {
            try {
                switch (SetupTypeBarModus) {
                    case eSetupTypeBarModus.Minimal:
                        this.m_btnMinimal.BackColor = System.Drawing.Color.LightGray;
                        this.m_btnTypical.BackColor = System.Drawing.Color.White;
                        this.m_btnUser.BackColor = System.Drawing.Color.White;
                        break;
                    case eSetupTypeBarModus.Typical:
                        this.m_btnMinimal.BackColor = System.Drawing.Color.White;
                        this.m_btnTypical.BackColor = System.Drawing.Color.LightGray;
                        this.m_btnUser.BackColor = System.Drawing.Color.White;
                        break;
                    case eSetupTypeBarModus.UserDefined:
                        this.m_btnMinimal.BackColor = System.Drawing.Color.White;
                        this.m_btnTypical.BackColor = System.Drawing.Color.White;
                        this.m_btnUser.BackColor = System.Drawing.Color.LightGray;
                        break;
                }
            } catch (System.Exception ex) {
                MessageSender.RaiseLogMessage("ChangeBackGroundColor", LogMessageSeverity.Error, ex.Message, "", "ChangeBackGroundColor()");
            }
        }

        #region for i-310

        /// <summary>
        /// Sends ChangeMaintenance with false straight away so Next stays disabled while typing,
        /// then stores the box in the timer's Tag and restarts the timer. Three keystrokes within
        /// the double-click time lead to only one tick.
        /// </summary>
        private void m_tbxLocation_TextChanged(object sender, EventArgs e) {
            m_TimerTbxLocation.Stop();
            GuiCommunicationEventArgs args = new GuiCommunicationEventArgs();
            args.Type = GuiCommunicationEventArgs.EventType.ChangeMaintenance;
            args.CommunicationObject = (object)false;
            OnGuiCommunicationOccured(this, args);
            m_TimerTbxLocation.Tag = (TextBox)sender;
            m_TimerTbxLocation.Start();
        }

        /// <summary>
        /// Stopping first makes each start cause one tick. Tag is null until the first TextChanged;
        /// until then, outside record mode, only the disk cost is refreshed. In record mode with no
        /// box, the path check is skipped and treated as valid.
        /// </summary>
        private void m_TimerTbxLocation_Tick(object sender, EventArgs e) {
            m_TimerTbxLocation.Stop();
            RefreshDiskCost();
            TextBox me = (TextBox)m_TimerTbxLocation.Tag;
            if (me != null || Installer.CommandLine.RecordMode) {
                bool localNextButtonEnabled = false;
                if ((Installer.CommandLine.RecordMode && me == null) || Installer.IsInstallDirValid(me.Text)) {
                    try {
                        this.m_btnBrowse.Enabled = Installer.InstallDirCanBeChanged;
                        this.m_tbxLocation.ForeColor = System.Drawing.SystemColors.ControlText;
                        this.m_tbxLocation.BackColor = System.Drawing.SystemColors.Window;
                        // Uses the non-short-circuit & operator. When both sides hold, it syncs
                        // the dialog folder, reports InstallDirChanged with the new path, and
                        // refreshes disk cost again if the drive root changed. Going from "C:\" to
                        // "D:\" triggers a refresh, but "c:\" to "C:\" does not, because the
                        // comparison ignores case.
                        if ((this.m_DialogSearchDir.ShowDirectory != null) & (me != null)) {
                            this.m_DialogSearchDir.ShowDirectory = me.Text;
                            GuiCommunicationEventArgs args = new GuiCommunicationEventArgs();
                            args.Type = GuiCommunicationEventArgs.EventType.InstallDirChanged;
                            args.CommunicationObject = me.Text;
                            OnGuiCommunicationOccured(this, args);

                            string installDriveLetter = Path.GetPathRoot(me.Text);
                            if (!String.IsNullOrEmpty(installDriveLetter) &&
                                 String.Compare(installDriveLetter, this.m_InstallDriveLetter, StringComparison.OrdinalIgnoreCase) != 0) {
                                this.m_InstallDriveLetter = installDriveLetter;
                                RefreshDiskCost();
                            }
                        }

                        // A valid path can still show red text when the chosen drive lacks space;
                        // Next then stays disabled through NextButtonCanBeEnabled's own disk
                        // check.
                        localNextButtonEnabled = NextButtonCanBeEnabled();
                        if (!Installer.IsDiskCostSufficient(true)) {
                            this.m_tbxLocation.ForeColor = System.Drawing.Color.Red;
                            this.m_tbxLocation.BackColor = System.Drawing.SystemColors.Window;
                        } else {
                            this.m_tbxLocation.ForeColor = System.Drawing.SystemColors.ControlText;
                            this.m_tbxLocation.BackColor = System.Drawing.SystemColors.Window;
                        }
                        ShowToolTipInstallDriveTextBox(false);
                    } catch (Exception ex) {
                        MessageSender.RaiseLogMessage("ProductSelection", LogMessageSeverity.Warning, ex.Message, "Exception occured", "m_TimerTbxLocation_Tick()");
                    }
                } else {
                    // For an invalid path, Next is disabled and the dialog folder is reset.
                    // Non-blank text turns red, while a blank box gets a light coral background
                    // instead.
                    localNextButtonEnabled = false;
                    this.m_DialogSearchDir.ShowDirectory = this.m_InstallDirectoryOrigin; // restore last original value for ShowDirectory

                    if (me.Text.Trim().Length > 0) {
                        this.m_tbxLocation.ForeColor = System.Drawing.Color.Red;
                        this.m_tbxLocation.BackColor = System.Drawing.SystemColors.Window;
                    } else {
                        this.m_tbxLocation.BackColor = System.Drawing.Color.LightCoral;
                    }
                    // The add-folder warning tooltip appears only when the invalid path lies on
                    // the OS drive.
                    if (Installer.IsOsDrive(me.Text)) {
                        ShowToolTipInstallDriveTextBox(true);
                    } else {
                        ShowToolTipInstallDriveTextBox(false);
                    }
                }
                // This final event carries the computed Next state to the host, after the false
                // sent on each keystroke.
                GuiCommunicationEventArgs FormattedDataSizeArgs = new GuiCommunicationEventArgs();
                FormattedDataSizeArgs.Type = GuiCommunicationEventArgs.EventType.ChangeMaintenance;
                FormattedDataSizeArgs.CommunicationObject = localNextButtonEnabled;
                OnGuiCommunicationOccured(this, FormattedDataSizeArgs);
            }
        }

        /// <summary>
        /// Showing sets the warning text on the location box; hiding removes every tooltip this
        /// ToolTip holds.
        /// </summary>
        private void ShowToolTipInstallDriveTextBox(bool toShow) {
            this.m_toolTipInstallDriveTextBox.ShowAlways = true;
            if (toShow) {
                this.m_toolTipInstallDriveTextBox.SetToolTip(this.m_tbxLocation, this.m_WarningAddFolderText);
            } else {
                this.m_toolTipInstallDriveTextBox.RemoveAll();
            }
        }

        #endregion

        /// <summary>
        /// A click on the location box gives it keyboard focus.
        /// </summary>
        private void m_tbxLocation_Click(object sender, EventArgs e) {
            this.m_tbxLocation.Focus();
        }

        #endregion

        #region Generated code
        /// <summary>
        /// Releases the designer component container, if any, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, places them in the base class's m_panContent, sets layout,
        /// tab order and designer texts, and wires the tree, box, checkbox and button events that
        /// the handlers above rely on.
        /// </summary>
        private void InitializeComponent() {
            this.m_chkDesktopIcon = new System.Windows.Forms.CheckBox();
            this.m_ProductTree = new Siemens.Automation.Setup.Sia.Gui.Controls.ProductTree();
            this.m_tbxDescription = new Siemens.Automation.Setup.Sia.Gui.Controls.TextBoxWithBorder();
            this.m_lblTargetDir = new System.Windows.Forms.Label();
            this.m_tbxLocation = new System.Windows.Forms.TextBox();
            this.m_btnBrowse = new System.Windows.Forms.Button();
            this.m_ListViewDriveInfos = new Siemens.Automation.Setup.Sia.Gui.Controls.ListViewDriveInfos();
            this.m_btnMinimal = new System.Windows.Forms.Button();
            this.m_btnTypical = new System.Windows.Forms.Button();
            this.m_btnUser = new System.Windows.Forms.Button();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.Controls.Add(this.m_btnUser);
            this.m_panContent.Controls.Add(this.m_btnTypical);
            this.m_panContent.Controls.Add(this.m_btnMinimal);
            this.m_panContent.Controls.Add(this.m_ListViewDriveInfos);
            this.m_panContent.Controls.Add(this.m_btnBrowse);
            this.m_panContent.Controls.Add(this.m_tbxLocation);
            this.m_panContent.Controls.Add(this.m_lblTargetDir);
            this.m_panContent.Controls.Add(this.m_tbxDescription);
            this.m_panContent.Controls.Add(this.m_ProductTree);
            this.m_panContent.Controls.Add(this.m_chkDesktopIcon);
            // 
            // m_chkDesktopIcon
            // 
            this.m_chkDesktopIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_chkDesktopIcon.AutoSize = true;
            this.m_chkDesktopIcon.Checked = true;
            this.m_chkDesktopIcon.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chkDesktopIcon.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkDesktopIcon.Location = new System.Drawing.Point(445, 300);
            this.m_chkDesktopIcon.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.m_chkDesktopIcon.Name = "m_chkDesktopIcon";
            this.m_chkDesktopIcon.Size = new System.Drawing.Size(85, 17);
            this.m_chkDesktopIcon.TabIndex = 5;
            this.m_chkDesktopIcon.Text = "DesktopIcon";
            this.m_chkDesktopIcon.UseVisualStyleBackColor = true;
            this.m_chkDesktopIcon.CheckedChanged += new System.EventHandler(this.m_chkDesktopIcon_CheckedChanged);
            // 
            // m_ProductTree
            // 
            this.m_ProductTree.AccessibleName = "ContainerProductTree";
            this.m_ProductTree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
            this.m_ProductTree.EnabledSelection = true;
            this.m_ProductTree.FontInformation = null;
            this.m_ProductTree.Icon_Description_Install = "";
            this.m_ProductTree.Icon_Description_Installed = "";
            this.m_ProductTree.Icon_Description_NotComplete = "";
            this.m_ProductTree.Icon_Description_NotInstalled = "";
            this.m_ProductTree.Icon_Description_Repair = "";
            this.m_ProductTree.Icon_Description_Title = "";
            this.m_ProductTree.Icon_Description_Uninstall = "";
            this.m_ProductTree.Location = new System.Drawing.Point(36, 30);
            this.m_ProductTree.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_ProductTree.Name = "m_ProductTree";
            this.m_ProductTree.SelectedKey = null;
            this.m_ProductTree.Size = new System.Drawing.Size(494, 185);
            this.m_ProductTree.TabIndex = 3;
            this.m_ProductTree.ToolTipCaption = "";
            this.m_ProductTree.NodeSelected += new Siemens.Automation.Setup.Sia.Gui.Controls.ProductTree.NodeSelectedEventHandler(this.m_ProductTree_NodeSelected);
            this.m_ProductTree.NodeChecked += new Siemens.Automation.Setup.Sia.Gui.Controls.ProductTree.NodeCheckedEventHandler(this.m_ProductTree_NodeChecked);
            // 
            // m_tbxDescription
            // 
            this.m_tbxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbxDescription.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_tbxDescription.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.m_tbxDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_tbxDescription.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_tbxDescription.Location = new System.Drawing.Point(36, 223);
            this.m_tbxDescription.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.m_tbxDescription.Multiline = true;
            this.m_tbxDescription.Name = "m_tbxDescription";
            this.m_tbxDescription.ReadOnly = true;
            this.m_tbxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_tbxDescription.Size = new System.Drawing.Size(494, 71);
            this.m_tbxDescription.TabIndex = 4;
            // 
            // m_lblTargetDir
            // 
            this.m_lblTargetDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lblTargetDir.AutoSize = true;
            this.m_lblTargetDir.Location = new System.Drawing.Point(33, 419);
            this.m_lblTargetDir.Margin = new System.Windows.Forms.Padding(0, 6, 3, 6);
            this.m_lblTargetDir.Name = "m_lblTargetDir";
            this.m_lblTargetDir.Size = new System.Drawing.Size(88, 15);
            this.m_lblTargetDir.TabIndex = 7;
            this.m_lblTargetDir.Text = "m_lblTargetDir";
            // 
            // m_tbxLocation
            // 
            this.m_tbxLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbxLocation.BackColor = System.Drawing.SystemColors.Window;
            this.m_tbxLocation.Location = new System.Drawing.Point(36, 438);
            this.m_tbxLocation.Name = "m_tbxLocation";
            this.m_tbxLocation.Size = new System.Drawing.Size(394, 21);
            this.m_tbxLocation.TabIndex = 8;
            this.m_tbxLocation.Click += new System.EventHandler(this.m_tbxLocation_Click);
            this.m_tbxLocation.TextChanged += new System.EventHandler(this.m_tbxLocation_TextChanged);
            // 
            // m_btnBrowse
            // 
            this.m_btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnBrowse.AutoSize = true;
            this.m_btnBrowse.Location = new System.Drawing.Point(436, 436);
            this.m_btnBrowse.MaximumSize = new System.Drawing.Size(0, 24);
            this.m_btnBrowse.MinimumSize = new System.Drawing.Size(90, 0);
            this.m_btnBrowse.Name = "m_btnBrowse";
            this.m_btnBrowse.Size = new System.Drawing.Size(94, 24);
            this.m_btnBrowse.TabIndex = 9;
            this.m_btnBrowse.Text = "m_btnBrowse";
            this.m_btnBrowse.UseVisualStyleBackColor = true;
            this.m_btnBrowse.SizeChanged += new System.EventHandler(this.m_btnBrowse_SizeChanged);
            this.m_btnBrowse.Click += new System.EventHandler(this.m_btnBrowse_Click);
            // 
            // m_ListViewDriveInfos
            // 
            this.m_ListViewDriveInfos.AccessibleName = "ContainerDiskCostInfo";
            this.m_ListViewDriveInfos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ListViewDriveInfos.BackColor = System.Drawing.Color.Transparent;
            this.m_ListViewDriveInfos.ColumnAvailable = "Verfügbar";
            this.m_ListViewDriveInfos.ColumnDrive = "Laufwerk";
            this.m_ListViewDriveInfos.ColumnRemaining = "Verbleibend";
            this.m_ListViewDriveInfos.ColumnRequired = "Plattenbedarf";
            this.m_ListViewDriveInfos.ColumnSize = "Plattengröße";
            this.m_ListViewDriveInfos.ColumnTemp = "Temp";
            this.m_ListViewDriveInfos.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.m_ListViewDriveInfos.HDDSpace = "m_lblHDDSpace";
            this.m_ListViewDriveInfos.Location = new System.Drawing.Point(36, 317);
            this.m_ListViewDriveInfos.Name = "m_ListViewDriveInfos";
            this.m_ListViewDriveInfos.Size = new System.Drawing.Size(494, 92);
            this.m_ListViewDriveInfos.TabIndex = 6;
            // 
            // m_btnMinimal
            // 
            this.m_btnMinimal.Image = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.SetupType_Min;
            this.m_btnMinimal.Location = new System.Drawing.Point(36, 0);
            this.m_btnMinimal.MaximumSize = new System.Drawing.Size(159, 24);
            this.m_btnMinimal.MinimumSize = new System.Drawing.Size(159, 24);
            this.m_btnMinimal.Name = "m_btnMinimal";
            this.m_btnMinimal.Size = new System.Drawing.Size(159, 24);
            this.m_btnMinimal.TabIndex = 0;
            this.m_btnMinimal.Text = "m_btnMinimal";
            this.m_btnMinimal.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnMinimal.UseVisualStyleBackColor = true;
            this.m_btnMinimal.Click += new System.EventHandler(this.m_btnMinimal_Click);
            // 
            // m_btnTypical
            // 
            this.m_btnTypical.Image = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.SetupType_Typical;
            this.m_btnTypical.Location = new System.Drawing.Point(203, 0);
            this.m_btnTypical.MaximumSize = new System.Drawing.Size(159, 24);
            this.m_btnTypical.MinimumSize = new System.Drawing.Size(159, 24);
            this.m_btnTypical.Name = "m_btnTypical";
            this.m_btnTypical.Size = new System.Drawing.Size(159, 24);
            this.m_btnTypical.TabIndex = 1;
            this.m_btnTypical.Text = "m_btnTypical";
            this.m_btnTypical.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnTypical.UseVisualStyleBackColor = true;
            this.m_btnTypical.Click += new System.EventHandler(this.m_btnTypical_Click);
            // 
            // m_btnUser
            // 
            this.m_btnUser.Image = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.SetupType_User;
            this.m_btnUser.Location = new System.Drawing.Point(370, 0);
            this.m_btnUser.MaximumSize = new System.Drawing.Size(159, 24);
            this.m_btnUser.MinimumSize = new System.Drawing.Size(159, 24);
            this.m_btnUser.Name = "m_btnUser";
            this.m_btnUser.Size = new System.Drawing.Size(159, 24);
            this.m_btnUser.TabIndex = 2;
            this.m_btnUser.Text = "m_btnUser";
            this.m_btnUser.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnUser.UseVisualStyleBackColor = true;
            this.m_btnUser.Click += new System.EventHandler(this.m_btnUser_Click);
            // 
            // ProductSelection
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ProductSelection";
            this.m_panContent.ResumeLayout(false);
            this.m_panContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
