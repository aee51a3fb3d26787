/*
 * Builds a setup page that sums up what the pending run will change: changed products and
 * features, changed languages, the installation path and up to three warnings. The constructor and
 * every AlignControls call rebuild a hidden ProductTree from Installer.ProductEnvironment. The
 * list builders read node image keys and tags from that tree to create TextWithOneIcon rows.
 * AlignControls removes the rows of the previous pass, stacks new rows and the designer labels
 * top-down in m_panContent by passing a running Y value through the print helpers, then raises a
 * ChangeMaintenance event saying whether anything is left to do. ApplyResources stores
 * m_Resources, which the list builders and the row printer read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Param;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using System.ComponentModel;
using System.Windows.Forms;
using static Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    /// <summary>
    /// Summary page control. Its content is laid out in code on each AlignControls call, not by the
    /// designer. The positions set in InitializeComponent are starting values that AlignControls
    /// overwrites.
    /// </summary>
    public class Overview : BaseInstallCtrl
    {
        /// <summary>
        /// Selected maintenance mode. It picks the repair or modify tooltip text, decides whether
        /// Repair language actions are listed, and hides the language and path sections in Remove
        /// mode. AlignControls may switch it from Repair to Remove in ARP mode.
        /// </summary>
        private MaintenanceMode m_Mode;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_lblWarning;
        private System.Windows.Forms.PictureBox m_picWarning;
        private ProductTree m_ProductTree;
        private System.Windows.Forms.Label m_lblProductLanguages;
        private System.Windows.Forms.Label m_lblProductFeatures;
        private System.Windows.Forms.Label m_lblInstallationPathTitle;
        private System.Windows.Forms.Label m_lblInstallationPathValue;
        private System.Windows.Forms.Label m_lblWarning1;
        private System.Windows.Forms.PictureBox m_picWarning1;
        private System.Windows.Forms.Label m_lblWarning2;
        private System.Windows.Forms.PictureBox m_picWarning2;

        public Maintenance.MaintenanceMode MaintenanceMode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }

        /// <summary>
        /// InitializeComponent must run first, because InitProductNode fills m_ProductTree, which
        /// is only created there.
        /// </summary>
        public Overview(MaintenanceMode Mode)
        {
            InitializeComponent();

            // init maintenance mode
            m_Mode = Mode;

            //init product tree.
            InitProductNode();
            this.TabStop = false;
        }

        /// <summary>
        /// Stores the resource provider and applies texts and fonts. The installation path label
        /// gets Installer.InstallDir here only; AlignControls moves that label but never rewrites
        /// its text.
        /// </summary>
        public override void ApplyResources(Siemens.Automation.Setup.Sia.Gui.Environ.Ressources oResources)
        {
            m_Resources = oResources;
            // store actual activ language
            m_nCurrentLanguage = oResources.GetActualLanguageID();

            // write texts
            FontInformation fi = oResources.GetFontInformation();
            // The same header font is used for the caption and the three section titles below. The
            // path value uses the content font so it reads as data under its title.
            CaptionFont = fi.HeaderFont;

            m_lblProductFeatures.Text = m_Resources.GetRessource(Ressources.RessourceID.Overview_InstallationProducts);
            m_lblProductLanguages.Text = m_Resources.GetRessource(Ressources.RessourceID.Overview_InstallationLanguageTitle);
            m_lblInstallationPathTitle.Text = m_Resources.GetRessource(Ressources.RessourceID.Overview_InstallationPath);
            m_lblInstallationPathValue.Text = Installer.InstallDir;

            m_lblProductFeatures.Font = fi.HeaderFont;
            m_lblProductLanguages.Font = fi.HeaderFont;
            m_lblInstallationPathTitle.Font = fi.HeaderFont;
            m_lblInstallationPathValue.Font = fi.ContentFont;

            // Caption           
            CaptionText = oResources.GetRessource(Ressources.RessourceID.Overview_InstallationTitle);

           
            // Tree
            m_ProductTree.Icon_Description_Install = m_Resources.GetRessource(Ressources.RessourceID.MDialogProdActionInstall);
            m_ProductTree.Icon_Description_Uninstall = m_Resources.GetRessource(Ressources.RessourceID.MDialogProdActionUninstall);
            // The repair tooltip depends on the mode at the time this runs. If AlignControls later
            // changes m_Mode to Remove, this text stays as it is until ApplyResources is called
            // again.
            if (m_Mode == Maintenance.MaintenanceMode.Repair)
            {
                m_ProductTree.Icon_Description_Repair = m_Resources.GetRessource(Ressources.RessourceID.MDialogProdActionRepair);
            }
            else
            {
                m_ProductTree.Icon_Description_Repair = m_Resources.GetRessource(Ressources.RessourceID.MDialogProdActionModify);
            }
            m_ProductTree.Icon_Description_Installed = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Installed);
            m_ProductTree.Icon_Description_NotInstalled = oResources.GetRessource(Ressources.RessourceID.Icon_Description_NotInstalled);
            m_ProductTree.Icon_Description_NotComplete = oResources.GetRessource(Ressources.RessourceID.Icon_Description_NotComplete);
          
            // Warning
            m_lblWarning.Text = oResources.GetRessource(Ressources.RessourceID.Overview_WarningRepairNewerUnits);
            // All three warning texts are set on every call, whether or not the warning will be
            // shown. AlignControls only toggles visibility and position.
            m_lblWarning1.Text = oResources.GetRessource(Ressources.RessourceID.Overview_WarningFeaturesLockedByClients);
            m_lblWarning2.Text = oResources.GetRessource(Ressources.RessourceID.Overview_NotEnoughDiskSpace);

            // Buttons
            base.ApplyResources(oResources);
        }

        /// <summary>
        /// Recomputes the page from the current installer state. It rebuilds the tree, works out
        /// four flags (any change, newer units in Repair, client-locked features in Remove, enough
        /// disk space), places every visible element top to bottom, enables scrolling if the
        /// content overflows and tells listeners whether anything is left to do.
        /// </summary>
        public override void AlignControls()
        {
            Installer.PrintOutStatusLog();
            // Sync the feature trees
            this.InitProductNode();

            // Is there any Change
            bool isThereAnyChange = true;
            // With no product environment the page assumes a change exists. Otherwise a null or
            // empty list of changed units means nothing to do.
            if (Installer.ProductEnvironment != null)
            {
                List<SetupUnit> changedUnits = Installer.ProductEnvironment.GetChangedUnits();
                if (changedUnits == null || changedUnits.Count == 0) isThereAnyChange = false;
            }

            bool neverOytherRepairSubModuleWithNewerVersion = false;
            // In Repair mode a single setup unit whose install state is Newer is enough to show
            // the newer-units warning.
            if (m_Mode == MaintenanceMode.Repair)
            {
                foreach (var pi in Installer.ProductEnvironment.SetupUnits)
                {
                    if (pi.InstallState == InstallState.Newer) neverOytherRepairSubModuleWithNewerVersion = true;
                }
            }

            bool pFeaturesAreLocked = false;
            // Locked features are only checked when removing. The list is built again during
            // layout to print the rows; this call only tests whether it is non-empty.
            if (m_Mode == MaintenanceMode.Remove)
            {
                if (GetListLockedByClientsProductFeatures().Count > 0) pFeaturesAreLocked = true;
            }


            bool showProductLanguages = true;
            // The ini setting is consulted only outside ARP mode and only when an ini instance
            // exists. In every other case, and when the key is missing, the default true applies.
            if ((!Installer.CommandLine.ARPMode) && Installer.Parameterization.SiaIniInstance != null)
            {
                showProductLanguages = Installer.Parameterization.SiaIniInstance.ReadSectionValue<bool>(SiaIni.Definition.DialogOverview.ShowProductLanguages, true);
            }

            if (isThereAnyChange)
            {
                // Even with changed units, the product selection page can veto the change. That
                // result becomes the value reported in the event at the end.
                isThereAnyChange = ProductSelection.NextButtonCanBeEnabled();
            }

            // Disk cost starts as sufficient and is only evaluated when a change remains. So the
            // disk-space warning can never appear on a page with nothing to do.
            bool diskCostIsSufficient = true;
            if (isThereAnyChange)
            {
                // only check it, if we really go to the page installation
                diskCostIsSufficient = Installer.IsDiskCostSufficient(true);
            }
            // Scrolls the panel back to the top before any Location is set. On a scrolled
            // auto-scroll panel, child locations are taken relative to the current scroll offset,
            // so the rows would be placed shifted.
            m_panContent.AutoScrollPosition = new System.Drawing.Point(0, 0);

            // Installation nothing changed => go to Remove
            if (Installer.CommandLine.ARPMode && MaintenanceMode.Repair == m_Mode)
            {
                // This runs after the locked-features and newer-units flags were computed with the
                // previous mode. The layout below, however, already sees Remove, which hides the
                // language and path sections.
                m_Mode = MaintenanceMode.Remove;
            }

            // remove the text-with-icon controls of the previous alignment
            for (int index = 0; index < m_panContent.Controls.Count; index++)
            {
                // Only TextWithOneIcon rows are removed; they are the ones added by
                // printControlsTextWithIcon on an earlier pass. The designer labels and pictures
                // stay in the panel and are only hidden or moved.
                TextWithOneIcon oldItem = m_panContent.Controls[index] as TextWithOneIcon;
                if (oldItem != null)
                {
                    m_panContent.Controls.Remove(oldItem);
                    index = 0;
                }
            }

            // Start Y position and the X shift between two text groups

            // X position of Text with icons is constant
            int posXTextWithIcon = 84;
            // Start y position
            int posY = 0;
            // get the list information of changed Product Features ( icon, text, etc)
            List<TextWithOneIcon> productFeatures = GetListChangedProductFeatures();
            // Feature section: the title goes at x 84 and the rows at x 90. For example, a
            // 15-pixel title and three 16-pixel rows move posY from 0 to 15 and then to 63.
            if (productFeatures.Count > 0)
            {
                m_lblProductFeatures.Visible = true;
                m_lblProductFeatures.Location = new System.Drawing.Point(posXTextWithIcon, posY);
                posY = posY + m_lblProductFeatures.Height;
                posY = printControlsTextWithIcon(productFeatures, posXTextWithIcon + 6, posY);
            }
            else
            {
                // Hide the title of Product Features
                m_lblProductFeatures.Visible = false;
            }
            List<TextWithOneIcon> productLanguages = GetListChangedLanguages();
            // Languages are listed only in modes other than Remove and Repair, and only when the
            // ini setting allows it. A 14-pixel gap separates this section from the one above;
            // with no features shown, the gap is added to 0.
            if (productLanguages.Count > 0 && m_Mode != MaintenanceMode.Remove && m_Mode != MaintenanceMode.Repair && showProductLanguages != false)
            {
                m_lblProductLanguages.Visible = true;
                posY = posY + 14;
                m_lblProductLanguages.Location = new System.Drawing.Point(posXTextWithIcon, posY);
                posY = posY + m_lblProductLanguages.Height;
                posY = printControlsTextWithIcon(productLanguages, posXTextWithIcon + 6, posY);
            }
            else
            {
                // Hide the title of Product Languages
                m_lblProductLanguages.Visible = false;
            }
                    
            // The installation path is meaningless when removing, so its title and value are shown
            // only in the other modes. The value is indented by 6 pixels under its title, like the
            // rows.
            if (m_Mode != MaintenanceMode.Remove)
            {
                // installation path title
                posY = posY + 14;
                m_lblInstallationPathTitle.Visible = true;
                m_lblInstallationPathValue.Visible = true;

                //InstallPath
                m_lblInstallationPathTitle.Location = new System.Drawing.Point(posXTextWithIcon, posY);
                posY = posY + m_lblInstallationPathTitle.Height;
                m_lblInstallationPathValue.Location = new System.Drawing.Point(posXTextWithIcon + 6, posY);
                posY = posY + m_lblInstallationPathValue.Height;
            }
            else
            {
                m_lblInstallationPathTitle.Visible = false;
                m_lblInstallationPathValue.Visible = false;
            }


            if (pFeaturesAreLocked)
            {
                m_picWarning1.Visible = true;
                m_lblWarning1.Visible = true;
                // Any group already printed above makes the locked-features warning start at the
                // fixed Y of 216 when posY was smaller; a larger posY is kept. An empty page keeps
                // it at 0, so the warning becomes the first row.
                if (posY > 0 && posY < 216) posY = 216;
                // The x of 36 is ignored by printWarning, which always puts the icon at 36 and the
                // text at 84. The 12-pixel gap then separates the warning from the list of locked
                // products that follows it.
                posY = printWarning(m_picWarning1, m_lblWarning1, 36, posY);
                posY = posY + 12;
                posY = printControlsTextWithIcon(GetListLockedByClientsProductFeatures(), posXTextWithIcon + 6, posY);
            }
            else
            {
                m_picWarning1.Visible = false;
                m_lblWarning1.Visible = false;
            }

            // Warning
            if (neverOytherRepairSubModuleWithNewerVersion)
            {
                m_picWarning.Visible = true;
                m_lblWarning.Visible = true;
                // Each later warning adds a 24-pixel gap and then starts no higher than 216. For
                // example, posY 120 becomes 144 and is raised to 216, while posY 300 becomes 324
                // and is kept.
                posY = posY + 24;
                if (posY < 216) posY = 216;
                posY = printWarning(m_picWarning, m_lblWarning, 36, posY);
            }
            else
            {
                m_picWarning.Visible = false;
                m_lblWarning.Visible = false;
            }

            // Warning
            if (!diskCostIsSufficient)
            {
                m_picWarning2.Visible = true;
                m_lblWarning2.Visible = true;
                posY = posY + 24;
                if (posY < 216) posY = 216;
                posY = printWarning(m_picWarning2, m_lblWarning2, 36, posY);
            }
            else
            {
                m_picWarning2.Visible = false;
                m_lblWarning2.Visible = false;
            }

            // posY is now the bottom of the last placed element. Reaching the panel height turns
            // on vertical scrolling from the top; otherwise scrolling is switched off so no bar
            // appears.
            if (posY >= m_panContent.Height)
            {
                //add the vertical scroll bar
                m_panContent.VerticalScroll.Enabled = true;
                m_panContent.AutoScrollPosition = new System.Drawing.Point(0, 0);
                m_panContent.AutoScroll = true;
            }
            else
            {
                //close the vertical scroll bar
                m_panContent.VerticalScroll.Enabled = false;
                m_panContent.AutoScroll = false;
            }
            
            // The event carries the boolean isThereAnyChange as its communication object. A false
            // value here is the only signal this page gives that there is nothing to run.
            GuiCommunicationEventArgs Args = new GuiCommunicationEventArgs();
            Args.Type = GuiCommunicationEventArgs.EventType.ChangeMaintenance;
            Args.CommunicationObject = isThereAnyChange;
            OnGuiCommunicationOccured(this, Args);
        }

        /// <summary>
        /// Identifies this page as the Overview form type.
        /// </summary>
        public override FormTypes GetFormName()
        {
            return FormTypes.Overview;
        }

        /// <summary>
        /// Provide the list of all changed languages
        /// </summary>
        /// <returns>list of all changed languages</returns>
        private List<TextWithOneIcon> GetListChangedLanguages()
        {
            // A language is listed when its action is anything other than DoNothing. Repair
            // actions are listed only in Repair mode, so in Modify mode a language marked for
            // repair is left out.
            List<TextWithOneIcon> productLanguages = new List<TextWithOneIcon>();
            foreach (var pl in Installer.ProductLanguages)
            {
                if (pl.Action != SelectionAction.DoNothing && (pl.Action != SelectionAction.Repair || m_Mode == MaintenanceMode.Repair))
                {
                    // The language id is cast directly to a resource id. When that gives an empty
                    // string, the culture's native name is used instead. GetCultureInfo throws
                    // CultureNotFoundException for an id the platform does not know, and nothing
                    // here catches it.
                    string tempRessource = m_Resources.GetRessource((Ressources.RessourceID)pl.Id);
                    if (string.IsNullOrEmpty(tempRessource))
                    {
                        tempRessource = System.Globalization.CultureInfo.GetCultureInfo(pl.Id).NativeName;
                    }
                    // Removes access-key markers, so a resource text such as "E&nglish" is shown
                    // as "English".
                    tempRessource = tempRessource.Replace("&", "");
                    TextWithOneIcon oneWrongLanguageItem = new TextWithOneIcon();
                    oneWrongLanguageItem.Name = tempRessource;
                    oneWrongLanguageItem.Txt = tempRessource;
                    if (pl.Action == SelectionAction.Install)
                    {
                        oneWrongLanguageItem.Icon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupInstall.ToBitmap();
                        oneWrongLanguageItem.IconToolTip = m_Resources.GetRessource(Ressources.RessourceID.MDialogProdActionInstall);
                    }
                    else if (pl.Action == SelectionAction.Repair)
                    {
                        oneWrongLanguageItem.Icon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupChange.ToBitmap();
                        oneWrongLanguageItem.IconToolTip = m_Resources.GetRessource(Ressources.RessourceID.MDialogProdActionRepair);
                    }
                    else if (pl.Action == SelectionAction.Uninstall)
                    {
                        oneWrongLanguageItem.Icon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupDeinstall.ToBitmap();
                        oneWrongLanguageItem.IconToolTip = m_Resources.GetRessource(Ressources.RessourceID.MDialogProdActionUninstall);
                    }
                    // Duplicate suppression depends on how TextWithOneIcon defines equality,
                    // because every item is a new instance.
                    if (productLanguages.Contains(oneWrongLanguageItem) == false) productLanguages.Add(oneWrongLanguageItem);
                }
            }
            // Collect all removed languages in case of automatic 'language removal for  Product Upgrade but for non-updated products' (syntax: $$PRODUCT_LANGUAGE_IDS[@ID_OF_PRODUCT]@OLD_ID_VALUE_TO_REMOVE[@NEW_ID_VALUE_TO_REPLACE][$$])
            foreach (int lcid in Installer.ProductEnvironment.GetChangedLCIDsWhileProductUpgrade())
            {
                // Same lookup and fallback as above. Every language collected here gets the
                // uninstall icon and tooltip, whatever its replacement id.
                string tempRessource = m_Resources.GetRessource((Ressources.RessourceID)lcid);
                if (string.IsNullOrEmpty(tempRessource))
                {
                    tempRessource = System.Globalization.CultureInfo.GetCultureInfo(lcid).NativeName;
                }
                tempRessource = tempRessource.Replace("&", "");
                TextWithOneIcon oneWrongLanguageItem = new TextWithOneIcon();
                oneWrongLanguageItem.Name = tempRessource;
                oneWrongLanguageItem.Txt = tempRessource;
                oneWrongLanguageItem.Icon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupDeinstall.ToBitmap();
                oneWrongLanguageItem.IconToolTip = m_Resources.GetRessource(Ressources.RessourceID.MDialogProdActionUninstall);
                if (productLanguages.Contains(oneWrongLanguageItem) == false) productLanguages.Add(oneWrongLanguageItem);
            }
            return productLanguages;
        }

        /// <summary>
        /// Provide the list of all changed features
        /// </summary>
        /// <returns>list of all changed features</returns>
        private List<TextWithOneIcon> GetListChangedProductFeatures()
        {
            // Lists tree nodes whose ImageKey equals one of five NodeIconMode names. Only
            // top-level products and their direct children are visited. Each product row is
            // followed by its matching child rows, which have ChildLevel 1 and are indented by one
            // icon width when printed.
            List<TextWithOneIcon> productFeatures = new List<TextWithOneIcon>();
            string IconModInstall = NodeIconMode.ModInstall.ToString();
            string IconModInstalled = NodeIconMode.ModInstalled.ToString();
            string IconModLocked = NodeIconMode.ModLocked.ToString();
            string IconModNotComplete = NodeIconMode.ModNotComplete.ToString();
            string IconModRemove = NodeIconMode.ModRemove.ToString();
            List<string> nodeIconModeToCheck = new List<string>() { IconModInstall, IconModInstalled, IconModLocked, IconModNotComplete, IconModRemove };

            foreach (TreeNode product in m_ProductTree.Nodes)
            {
                // List<string>.Contains uses ordinal, case-sensitive matching, so an image key
                // that differs only in case is skipped. The removal test further down ignores
                // case.
                if (nodeIconModeToCheck.Contains(product.ImageKey))
                {
                    // product
                    TextWithOneIcon oneWrongItem = new TextWithOneIcon();
                    oneWrongItem.Name = product.Name;
                    oneWrongItem.Txt = product.Text;
                    oneWrongItem.Icon = m_ProductTree.GetNodeIconStateBitmap(product);
                    oneWrongItem.IconToolTip = m_ProductTree.GetNodeIconStateText(product);
                    oneWrongItem.ChildLevel = 0;
                    productFeatures.Add(oneWrongItem);
                    // childern
                    bool hasChildToChange = false;
                    foreach (TreeNode subFeature in product.Nodes)
                    {
                        if (nodeIconModeToCheck.Contains(subFeature.ImageKey))
                        {
                            TextWithOneIcon oneWrongSubItem = new TextWithOneIcon();
                            oneWrongSubItem.Name = subFeature.Name;
                            oneWrongSubItem.Txt = subFeature.Text;
                            oneWrongSubItem.Icon = m_ProductTree.GetNodeIconStateBitmap(subFeature);
                            oneWrongSubItem.IconToolTip = m_ProductTree.GetNodeIconStateText(subFeature);
                            oneWrongSubItem.ChildLevel = 1;
                            productFeatures.Add(oneWrongSubItem);
                            hasChildToChange = true;
                        }
                    }
                    // remove product If listNode don't have children need to be changed exception no change, installed, for product Not complete
                    if (string.Compare(product.ImageKey, IconModInstalled, StringComparison.OrdinalIgnoreCase) == 0 && hasChildToChange == false)
                    {
                        // An installed product is dropped when none of its children carries a
                        // listed key. For example, an installed product whose only child has a key
                        // outside the list yields no rows; a ModNotComplete product with no listed
                        // children still shows its own row.
                        productFeatures.Remove(oneWrongItem);
                    }
                }
            }
            return productFeatures;
        }

        /// <summary>
        /// Determine all product Features(parent and child) that have locked by clients
        /// </summary>
        /// <returns></returns>
        private List<TextWithOneIcon> GetListLockedByClientsProductFeatures()
        {
            // A product counts as locked when any feature in its Tag list has the client-condition
            // string among its uninstall conditions. The result is, per locked product: its row,
            // an optional "locked by" row and one row per locked child, each child also followed
            // by an optional lock row.
            List<TextWithOneIcon> subProductFeatures = new List<TextWithOneIcon>();
            string IconModInstalled = NodeIconMode.ModInstalled.ToString();
            foreach (TreeNode product in m_ProductTree.Nodes)
            {
                bool isLocked = false;
                // The product node's Tag is expected to hold the List<ProductFeature> that the
                // tree attached when it created the node.
                List<ProductFeature> featureList = (List<ProductFeature>)product.Tag;
                foreach (ProductFeature temFeature in featureList)
                {
                    if (temFeature.UnistallConditions.Contains("ProductHaveNoClientsAutoCondition"))
                    {
                        isLocked = true;
                        break;
                    }
                }

                if (isLocked)
                {
                    // product
                    TextWithOneIcon oneProductFeature = new TextWithOneIcon();
                    oneProductFeature.Name = product.Name;
                    oneProductFeature.Txt = product.Text;
                    oneProductFeature.Icon = m_ProductTree.GetNodeIconStateBitmap(product);
                    // Locked rows always get the "installed" tooltip, whatever their current node
                    // icon shows.
                    oneProductFeature.IconToolTip = m_Resources.GetRessource(Ressources.RessourceID.MDialogProdIconToolInstalled);
                    oneProductFeature.ChildLevel = 0;
                    subProductFeatures.Add(oneProductFeature);
                    // who locks the product
                    string strLocktext = Installer.ProductEnvironment.GetNodeLockString(product.Name);
                    // The lock row appears only when the environment returns a non-empty lock
                    // description. It uses the neutral nothing icon and an empty tooltip.
                    if (!string.IsNullOrEmpty(strLocktext))
                    {
                        strLocktext = m_Resources.GetRessource(Ressources.RessourceID.ProducktLockedBy) + " " + strLocktext;
                        TextWithOneIcon oneProductFeatureLock = new TextWithOneIcon();
                        oneProductFeatureLock.Name = strLocktext;
                        oneProductFeatureLock.Txt = strLocktext;
                        oneProductFeatureLock.Icon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupNothing.ToBitmap();
                        oneProductFeatureLock.IconToolTip = "";
                        oneProductFeatureLock.ChildLevel = 0;
                        subProductFeatures.Add(oneProductFeatureLock);
                    }

                    bool hasChildern = false;
                    foreach (TreeNode subFeature in product.Nodes)
                    {
                        // The flag is reset for each child. A child is judged only on its own
                        // features, not on the product's lock.
                        isLocked = false;
                        featureList = (List<ProductFeature>)subFeature.Tag;
                        foreach (ProductFeature temFeature in featureList)
                        {
                            if (temFeature.UnistallConditions.Contains("ProductHaveNoClientsAutoCondition"))
                            {
                                isLocked = true;

                            }
                        }

                        if (isLocked)
                        {
                            TextWithOneIcon oneSubProductFeature = new TextWithOneIcon();
                            oneSubProductFeature.Name = subFeature.Name;
                            oneSubProductFeature.Txt = subFeature.Text;
                            oneSubProductFeature.Icon = m_ProductTree.GetNodeIconStateBitmap(subFeature);
                            oneSubProductFeature.IconToolTip = m_Resources.GetRessource(Ressources.RessourceID.MDialogProdIconToolInstalled);
                            oneSubProductFeature.ChildLevel = 1;
                            subProductFeatures.Add(oneSubProductFeature);
                            hasChildern = true;


                            // who locks the product
                            strLocktext = Installer.ProductEnvironment.GetNodeLockString(product.Name);
                            if (!string.IsNullOrEmpty(strLocktext))
                            {
                                strLocktext = m_Resources.GetRessource(Ressources.RessourceID.ProducktLockedBy) + " " + strLocktext;
                                TextWithOneIcon oneProductFeatureLock = new TextWithOneIcon();
                                oneProductFeatureLock.Name = strLocktext;
                                oneProductFeatureLock.Txt = strLocktext;
                                oneProductFeatureLock.Icon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupNothing.ToBitmap();
                                oneProductFeatureLock.IconToolTip = "";
                                oneProductFeatureLock.ChildLevel = 1;
                                subProductFeatures.Add(oneProductFeatureLock);
                            }
                        }
                    }
                    // remove product If listNode don't have children need to be changed exception no change, installed, for product Not complete
                    if (string.Compare(product.ImageKey, IconModInstalled, StringComparison.OrdinalIgnoreCase) == 0 && hasChildern == false)
                    {
                        // Only the product row is removed. A product lock row already added after
                        // it stays in the list.
                        subProductFeatures.Remove(oneProductFeature);
                    }
                }
            }

            return subProductFeatures;
        }

        /// <summary>
        /// Print the control with text and icon by descripted positions
        /// </summary>
        /// <param name="listControls">list of controls</param>
        /// <param name="x">x-position to show the control</param>
        /// <param name="y">y-position to show the control</param>
        /// <returns>y-position after print all controls in vertical align</returns>
        private int printControlsTextWithIcon(List<TextWithOneIcon> listControls, int x, int y)
        {
            // Places each row at y, adds it to the content panel and moves y down by its height.
            // The new y is returned so the caller can chain sections. A null list returns y
            // unchanged.
            int newY = y;
            if (listControls != null)
            {
                foreach (TextWithOneIcon pli in listControls)
                {
                    // set the label's size automatically to save the situation that some labels are too macro
                    pli.AutoSize = true;
                    // The font is set before Height is read below. With AutoSize on, the height
                    // used for stacking therefore matches the content font.
                    pli.Font = m_Resources.GetFontInformation().ContentFont;

                    // indent the control by one icon width per child level
                    int xPos = x + pli.Icon.Width * pli.ChildLevel;
                    pli.Location = new System.Drawing.Point(xPos, y);

                    // add the control to the page content control
                    m_panContent.Controls.Add(pli);

                    // caculate the next y postion
                    y = y + (pli.Height);
                }
                newY = y;
            }
            return newY;
        }

        /// <summary>
        /// Print the warning with the icon, position by descripted positions
        /// </summary>
        /// <param name="pb">picturebox with warning icon</param>
        /// <param name="lbl">label with warning text</param>
        /// <param name="x">x-position to show</param>
        /// <param name="y">y-position to show</param>
        /// <returns>y-position after the printing</returns>
        private int printWarning(PictureBox pb, Label lbl, int x, int y)
        {
            // Puts a warning icon and its text on one line and returns the Y below the taller of
            // the two. When either control is not visible, nothing moves and y is returned
            // unchanged.
            int newY = y;
            // Visible reads back false while the control or any parent is hidden. So when the page
            // is not displayed, the warning keeps its previous location.
            if (pb.Visible && lbl.Visible)
            {
                // the picture and text are in the same line
                int labelHeight = lbl.Height;
                int picHeight = pb.Height;
                int maxH = labelHeight > picHeight ? labelHeight : picHeight;

                // picture position
                x = 36; // fix position of the icon for warning
                pb.Location = new System.Drawing.Point(x, y);

                // label position
                x = 84;
                if (picHeight > labelHeight)
                {
                    // pic'height is larger than label's
                    y = y + (picHeight - labelHeight) / 2;
                }
                lbl.Location = new System.Drawing.Point(x, y);

                // calculate the next y position
                y = pb.Location.Y + maxH;

                newY = y;
            }
            return newY;
        }

        /// <summary>
        /// initialize the productfeature tree 
        /// </summary>
        private void InitProductNode()
        {
            // Rebuilds the tree from scratch each time, so nodes from an earlier call cannot carry
            // over. Only features without a parent are passed in, and the tree is left to create
            // child nodes from them.
            m_ProductTree.ClearNodes();
            foreach (var sProduct in Installer.ProductEnvironment.Products)
            {
                foreach (var sFeature in sProduct.Features)
                {
                    if (sFeature.ParentFeature == null)
                    {
                        m_ProductTree.CreateFeatureNode(sFeature, null);
                    }
                }
            }
            m_ProductTree.SortNodes(m_ProductTree.Nodes);
            // Check states and icons are set after sorting. The image keys set here are what the
            // list builders compare against NodeIconMode names.
            m_ProductTree.SetCheckStatesAndIcons(m_ProductTree.Nodes);
            // The tree stays hidden; it only serves as the data source for the text rows shown on
            // the page.
            m_ProductTree.Visible = false;
        }

        /// <summary>
        /// Disposes the designer component container, if one exists, before the base control
        /// releases its own resources.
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
        /// Designer setup. It creates the labels, warning pictures and tree and adds them to the
        /// base class's content panel. Label MaximumSize width 445 with AutoSize makes long texts
        /// wrap instead of widening. The locations here are overwritten on every AlignControls
        /// call.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblWarning = new System.Windows.Forms.Label();
            this.m_picWarning = new System.Windows.Forms.PictureBox();
            this.m_ProductTree = new ProductTree();
            this.m_lblProductFeatures = new System.Windows.Forms.Label();
            this.m_lblProductLanguages = new System.Windows.Forms.Label();
            this.m_lblInstallationPathTitle = new System.Windows.Forms.Label();
            this.m_lblInstallationPathValue = new System.Windows.Forms.Label();
            this.m_lblWarning1 = new System.Windows.Forms.Label();
            this.m_picWarning1 = new System.Windows.Forms.PictureBox();
            this.m_lblWarning2 = new System.Windows.Forms.Label();
            this.m_picWarning2 = new System.Windows.Forms.PictureBox();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picWarning1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picWarning2)).BeginInit();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.Controls.Add(this.m_lblWarning2);
            this.m_panContent.Controls.Add(this.m_picWarning2);
            this.m_panContent.Controls.Add(this.m_lblWarning1);
            this.m_panContent.Controls.Add(this.m_picWarning1);
            this.m_panContent.Controls.Add(this.m_lblInstallationPathValue);
            this.m_panContent.Controls.Add(this.m_lblInstallationPathTitle);
            this.m_panContent.Controls.Add(this.m_lblProductLanguages);
            this.m_panContent.Controls.Add(this.m_lblProductFeatures);
            this.m_panContent.Controls.Add(this.m_ProductTree);
            this.m_panContent.Controls.Add(this.m_lblWarning);
            this.m_panContent.Controls.Add(this.m_picWarning);
            // 
            // m_lblWarning
            // 
            this.m_lblWarning.AutoSize = true;
            this.m_lblWarning.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_lblWarning.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_lblWarning.Location = new System.Drawing.Point(204, 283);
            this.m_lblWarning.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblWarning.Name = "m_lblWarning";
            this.m_lblWarning.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_lblWarning.Size = new System.Drawing.Size(84, 15);
            this.m_lblWarning.TabIndex = 0;
            this.m_lblWarning.Text = "m_lblWarning";
            // 
            // m_picWarning
            // 
            this.m_picWarning.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_picWarning.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_picWarning.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_picWarning.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_picWarning.Location = new System.Drawing.Point(64, 283);
            this.m_picWarning.Name = "m_picWarning";
            this.m_picWarning.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_picWarning.Size = new System.Drawing.Size(32, 32);
            this.m_picWarning.TabIndex = 0;
            this.m_picWarning.TabStop = false;
            // 
            // m_ProductTree
            // 
            this.m_ProductTree.AccessibleName = "ContainerProductTree";
            this.m_ProductTree.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_ProductTree.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.m_ProductTree.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.m_ProductTree.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_ProductTree.EnabledSelection = true;
            this.m_ProductTree.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_ProductTree.FontInformation = null;
            this.m_ProductTree.Icon_Description_Install = "";
            this.m_ProductTree.Icon_Description_Installed = "";
            this.m_ProductTree.Icon_Description_NotComplete = "";
            this.m_ProductTree.Icon_Description_NotInstalled = "";
            this.m_ProductTree.Icon_Description_Repair = "";
            this.m_ProductTree.Icon_Description_Title = "";
            this.m_ProductTree.Icon_Description_Uninstall = "";
            this.m_ProductTree.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_ProductTree.Location = new System.Drawing.Point(35, 427);
            this.m_ProductTree.Margin = new System.Windows.Forms.Padding(0);
            this.m_ProductTree.Name = "m_ProductTree";
            this.m_ProductTree.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_ProductTree.SelectedKey = null;
            this.m_ProductTree.Size = new System.Drawing.Size(494, 30);
            this.m_ProductTree.TabIndex = 0;
            this.m_ProductTree.ToolTipCaption = "";
            // 
            // m_lblProductFeatures
            // 
            this.m_lblProductFeatures.AutoSize = true;
            this.m_lblProductFeatures.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_lblProductFeatures.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_lblProductFeatures.Location = new System.Drawing.Point(61, 26);
            this.m_lblProductFeatures.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblProductFeatures.Name = "m_lblProductFeatures";
            this.m_lblProductFeatures.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_lblProductFeatures.Size = new System.Drawing.Size(129, 15);
            this.m_lblProductFeatures.TabIndex = 0;
            this.m_lblProductFeatures.Text = "m_lblProductFeatures";
            // 
            // m_lblProductLanguages
            // 
            this.m_lblProductLanguages.AutoSize = true;
            this.m_lblProductLanguages.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_lblProductLanguages.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_lblProductLanguages.Location = new System.Drawing.Point(61, 70);
            this.m_lblProductLanguages.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblProductLanguages.Name = "m_lblProductLanguages";
            this.m_lblProductLanguages.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_lblProductLanguages.Size = new System.Drawing.Size(143, 15);
            this.m_lblProductLanguages.TabIndex = 0;
            this.m_lblProductLanguages.Text = "m_lblProductLanguages";
            // 
            // m_lblInstallationPathTitle
            // 
            this.m_lblInstallationPathTitle.AutoSize = true;
            this.m_lblInstallationPathTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_lblInstallationPathTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_lblInstallationPathTitle.Location = new System.Drawing.Point(61, 129);
            this.m_lblInstallationPathTitle.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblInstallationPathTitle.Name = "m_lblInstallationPathTitle";
            this.m_lblInstallationPathTitle.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_lblInstallationPathTitle.Size = new System.Drawing.Size(123, 15);
            this.m_lblInstallationPathTitle.TabIndex = 0;
            this.m_lblInstallationPathTitle.Text = "m_lblInstallationPath";
            // 
            // m_lblInstallationPathValue
            // 
            this.m_lblInstallationPathValue.AutoSize = true;
            this.m_lblInstallationPathValue.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_lblInstallationPathValue.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_lblInstallationPathValue.Location = new System.Drawing.Point(61, 144);
            this.m_lblInstallationPathValue.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblInstallationPathValue.Name = "m_lblInstallationPathValue";
            this.m_lblInstallationPathValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_lblInstallationPathValue.Size = new System.Drawing.Size(153, 15);
            this.m_lblInstallationPathValue.TabIndex = 0;
            this.m_lblInstallationPathValue.Text = "m_lblInstallationPathValue";
            // 
            // m_lblWarning1
            // 
            this.m_lblWarning1.AutoSize = true;
            this.m_lblWarning1.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_lblWarning1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_lblWarning1.Location = new System.Drawing.Point(204, 336);
            this.m_lblWarning1.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblWarning1.Name = "m_lblWarning1";
            this.m_lblWarning1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_lblWarning1.Size = new System.Drawing.Size(91, 15);
            this.m_lblWarning1.TabIndex = 0;
            this.m_lblWarning1.Text = "m_lblWarning1";
            // 
            // m_picWarning1
            // 
            this.m_picWarning1.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_picWarning1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_picWarning1.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_picWarning1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_picWarning1.Location = new System.Drawing.Point(64, 336);
            this.m_picWarning1.Name = "m_picWarning1";
            this.m_picWarning1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_picWarning1.Size = new System.Drawing.Size(32, 32);
            this.m_picWarning1.TabIndex = 2;
            this.m_picWarning1.TabStop = false;
            // 
            // m_lblWarning2
            // 
            this.m_lblWarning2.AutoSize = true;
            this.m_lblWarning2.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_lblWarning2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_lblWarning2.Location = new System.Drawing.Point(204, 385);
            this.m_lblWarning2.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblWarning2.Name = "m_lblWarning2";
            this.m_lblWarning2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_lblWarning2.Size = new System.Drawing.Size(91, 15);
            this.m_lblWarning2.TabIndex = 3;
            this.m_lblWarning2.Text = "m_lblWarning2";
            // 
            // m_picWarning2
            // 
            this.m_picWarning2.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_picWarning2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_picWarning2.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_picWarning2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.m_picWarning2.Location = new System.Drawing.Point(64, 385);
            this.m_picWarning2.Name = "m_picWarning2";
            this.m_picWarning2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_picWarning2.Size = new System.Drawing.Size(32, 32);
            this.m_picWarning2.TabIndex = 4;
            this.m_picWarning2.TabStop = false;
            // 
            // Overview
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "Overview";
            this.m_panContent.ResumeLayout(false);
            this.m_panContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_picWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picWarning1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picWarning2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
