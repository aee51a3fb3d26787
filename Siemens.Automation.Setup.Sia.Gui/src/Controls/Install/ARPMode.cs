/*
 * Shows the products as a checkable tree with a read-only description box below it, and turns each
 * check or uncheck into a request on Installer.ProductEnvironment. SetProducts, reached through
 * CreateProductList, clears the view, adds the top-level features of every product, sorts the
 * nodes and refreshes icons and check states. It then raises a ChangeMaintenance notice carrying
 * the Next-button answer. The tree's NodeChecked and NodeSelected events drive everything else: a
 * toggle sets a request, refreshes the tree and repeats that notice, and a selection fills the
 * description box. ApplyResources loads localized captions and fonts, and returns at once if the
 * language is unchanged since the last full pass.
 */
using System.Windows.Forms;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Sia.Gui.Environ;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    public class ARPMode : BaseInstallCtrl
    {
        private System.ComponentModel.IContainer components;       
        /// <summary>
        /// Feature tree whose NodeChecked and NodeSelected events are routed to the two handlers
        /// below.
        /// </summary>
        private ProductTree m_ProductTree;
        /// <summary>
        /// Read-only multiline box that m_ProductTree_NodeSelected fills with the selected node's
        /// text and any lock information.
        /// </summary>
        private System.Windows.Forms.TextBox m_tbxDescription;

        #region  Constructors
        public ARPMode()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Public methods
        
        public override void ApplyResources(Ressources oResources)
        {
            // m_nCurrentLanguage starts at -1 in the base class, so the first call runs unless the
            // language ID is itself -1. An early return here also skips base.ApplyResources.
            if (m_nCurrentLanguage == oResources.GetActualLanguageID())
                return;

            FontInformation fontInfo = oResources.GetFontInformation();
            this.CaptionFont = fontInfo.HeaderFont;

            this.m_tbxDescription.Font = fontInfo.ContentFont;
            this.m_ProductTree.Font = fontInfo.ContentFont;

            this.CaptionText = oResources.GetRessource(Ressources.RessourceID.ChooseARPDeinstallProduct_Title);

#region Set Description labels for icons

            // Hands the tree its localized tooltip caption and one text for each icon state.
            m_ProductTree.ToolTipCaption = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Title);
            m_ProductTree.Icon_Description_Install = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Install);
            m_ProductTree.Icon_Description_Installed = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Installed);
            m_ProductTree.Icon_Description_NotInstalled = oResources.GetRessource(Ressources.RessourceID.Icon_Description_NotInstalled);
            m_ProductTree.Icon_Description_Repair = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Repair);
            m_ProductTree.Icon_Description_Uninstall = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Uninstall);
            m_ProductTree.Icon_Description_Repair = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Repair);
            m_ProductTree.Icon_Description_NotComplete = oResources.GetRessource(Ressources.RessourceID.Icon_Description_NotComplete);
            m_ProductTree.Icon_Description_Title = oResources.GetRessource(Ressources.RessourceID.Icon_Description_Title);

#endregion Set Description labels for icons            

            // The language is stored only after every text has been set, so the check at the top
            // skips work only once a full pass has completed. The base call then sets accessible
            // descriptions.
            m_nCurrentLanguage = oResources.GetActualLanguageID();
            base.ApplyResources(oResources);
        }

        public override FormTypes GetFormName()
        {
            return FormTypes.ARPMode;
        }

        
        /// <summary>
        /// If the product environment or its product list is null, nothing happens and the tree
        /// keeps its current content.
        /// </summary>
        public void CreateProductList()
        {
            if (Installer.ProductEnvironment != null && Installer.ProductEnvironment.Products != null)
            {
                SetProducts(Installer.ProductEnvironment.Products);
            }
        }        

       #endregion Public methods

       #region Protected methods

        /// <summary>
        /// The order is required: nodes must exist before SortProducts can order them, and icons
        /// and check states are applied to the sorted tree. The final event gives every
        /// GuiCommunicationOccured subscriber the current ProductSelection.NextButtonCanBeEnabled()
        /// result as its CommunicationObject.
        /// </summary>
        internal void SetProducts(System.Collections.ObjectModel.ReadOnlyCollection<Product> oProducts)
        {
            // Clearing both controls first means a repeated call replaces the shown list rather
            // than adding to it.
            m_ProductTree.ClearNodes();
            m_tbxDescription.Clear();

            AddProducts(oProducts);
            SortProducts();
            SetIconsAndCheckStates();

            GuiCommunicationEventArgs arg = new GuiCommunicationEventArgs();
            arg.Type = GuiCommunicationEventArgs.EventType.ChangeMaintenance;
            arg.CommunicationObject = ProductSelection.NextButtonCanBeEnabled();
            OnGuiCommunicationOccured(this, arg);
        }

        
        private void SortProducts()
        {
            m_ProductTree.SortNodes(m_ProductTree.Nodes);
        }

        /// <summary>
        /// Nur die Top-Level Featuers sind nötig, da diese wiederum die untergeordneten Features selbst importieren
        /// </summary>
        private void AddProducts(System.Collections.ObjectModel.ReadOnlyCollection<Product> oProducts)
        {
            // Only features whose ParentFeature is null get a node, and they are passed null as
            // the parent. Example: a product with features A, B and A1, where A1's parent is A,
            // gets root nodes for A and B only.
            foreach (Product product in oProducts)
            {
                foreach (ProductFeature feature in product.Features)
                {
                    if (feature.ParentFeature == null)
                    {
                        m_ProductTree.CreateFeatureNode(feature, null);
                    }
                }
            }
        }               
        /// <summary>
        /// Applies check states and icons starting at the root node collection. It runs after every
        /// rebuild and after every toggle, so the tree matches the requests set in the product
        /// environment.
        /// </summary>
        public void SetIconsAndCheckStates()
        {
            TreeNodeCollection nodes = m_ProductTree.Nodes;
            m_ProductTree.SetCheckStatesAndIcons(nodes);
        }

        /// <summary>
        /// The toggle is logged at Info with the node key before any request is set. A checked node
        /// requests Install, and an unchecked one requests ARP_Uninstall.
        /// </summary>
        private void m_ProductTree_NodeChecked(string key, bool bChecked)
        {
            MessageSender.RaiseLogMessage(typeof(ARPMode).Name, LogMessageSeverity.Info, key, "Toggle ProductFeature", "NodeChecked()");
            
            if (bChecked)
            {
                Installer.ProductEnvironment.SetRequest(key, SelectionAction.Install);
            }
            else
            {
                Installer.ProductEnvironment.SetRequest(key, SelectionAction.ARP_Uninstall);
            }

            // The whole tree is refreshed, not only the toggled node. The same ChangeMaintenance
            // notice as in SetProducts then goes out with the updated Next-button answer.
            SetIconsAndCheckStates();

            GuiCommunicationEventArgs arg = new GuiCommunicationEventArgs();

            arg = new GuiCommunicationEventArgs();
            arg.Type = GuiCommunicationEventArgs.EventType.ChangeMaintenance;
            arg.CommunicationObject = ProductSelection.NextButtonCanBeEnabled();
            OnGuiCommunicationOccured(this, arg);
        }        

        /// <summary>
        /// Takes the first non-empty text for the key in this order: the ProductArpInfo property,
        /// the node description, then the node title. Example: if the ArpInfo text is empty and the
        /// description is "X", the box shows "X" followed by a newline.
        /// </summary>
        private void m_ProductTree_NodeSelected(string key)
        {
            string description = Installer.ProductEnvironment.GetNodeDescriptionFromProperty(key, "ProductArpInfo");

            if (description.Length < 1)
            {
                description = Installer.ProductEnvironment.GetNodeDescriptionString(key);
            }

            if (description.Length < 1)
            {
                description = Installer.ProductEnvironment.GetNodeTitleString(key);
            }

            // The box's text is replaced only here. If all three texts are empty, the earlier text
            // remains and the lock lines below are appended to it.
            if (description.Length > 0)
            {
                m_tbxDescription.Text = description + System.Environment.NewLine;
            }
            
            // If the node has a lock string, a localized locked-by heading and the lock string are
            // appended after the description.
            description = Installer.ProductEnvironment.GetNodeLockString(key);

            if (description.Length > 0)
            {                
                m_tbxDescription.AppendText(m_Resources.GetRessource(Ressources.RessourceID.ProducktLockedBy) + System.Environment.NewLine);
                m_tbxDescription.AppendText(description);
            }

            // Default: leave Product information 1st visible
            m_tbxDescription.SelectionStart = 0;
            // AppendText leaves the caret at the end, so the caret is moved back to position 0 and
            // scrolled into view.
            m_tbxDescription.SelectionLength = 0;
            m_tbxDescription.ScrollToCaret();
        }

        
        #endregion Protected methods

        #region Control events

        #endregion Control events

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tree and the description box inside the base class's m_panContent while the
        /// base panels' layout is suspended. The tree's NodeSelected and NodeChecked events are
        /// wired to this class's handlers here, which the constructor does before anything else.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_ProductTree = new ProductTree();
            this.m_tbxDescription = new System.Windows.Forms.TextBox();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.Controls.Add(this.m_tbxDescription);
            this.m_panContent.Controls.Add(this.m_ProductTree);
            // 
            // m_panCaption
            // 
            this.m_panCaption.Margin = new System.Windows.Forms.Padding(0);
            // 
            // m_ProductTree
            // 
            this.m_ProductTree.AccessibleName = "ContainerProductTree";
            this.m_ProductTree.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_ProductTree.EnabledSelection = true;
            this.m_ProductTree.FontInformation = null;
            this.m_ProductTree.Icon_Description_Install = "";
            this.m_ProductTree.Icon_Description_Installed = "";
            this.m_ProductTree.Icon_Description_NotComplete = "";
            this.m_ProductTree.Icon_Description_NotInstalled = "";
            this.m_ProductTree.Icon_Description_Repair = "";
            this.m_ProductTree.Icon_Description_Title = "";
            this.m_ProductTree.Icon_Description_Uninstall = "";
            this.m_ProductTree.Location = new System.Drawing.Point(36, 0);
            this.m_ProductTree.Margin = new System.Windows.Forms.Padding(0);
            this.m_ProductTree.Name = "m_ProductTree";
            this.m_ProductTree.SelectedKey = null;
            this.m_ProductTree.Size = new System.Drawing.Size(494, 375);
            this.m_ProductTree.TabIndex = 0;
            this.m_ProductTree.ToolTipCaption = "";
            this.m_ProductTree.NodeSelected += new ProductTree.NodeSelectedEventHandler(this.m_ProductTree_NodeSelected);
            this.m_ProductTree.NodeChecked += new ProductTree.NodeCheckedEventHandler(this.m_ProductTree_NodeChecked);
            // 
            // m_tbxDescription
            // 
            this.m_tbxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbxDescription.BackColor = System.Drawing.Color.FromArgb(224, 223, 227);
            this.m_tbxDescription.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_tbxDescription.Location = new System.Drawing.Point(36, 378);
            this.m_tbxDescription.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.m_tbxDescription.Multiline = true;
            this.m_tbxDescription.Name = "m_tbxDescription";
            this.m_tbxDescription.ReadOnly = true;
            this.m_tbxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_tbxDescription.Size = new System.Drawing.Size(494, 84);
            this.m_tbxDescription.TabIndex = 6;
            // 
            // ARPMode
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ARPMode";
            this.m_panContent.ResumeLayout(false);
            this.m_panContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
