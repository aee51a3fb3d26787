/*
 * Shows product features in a tree view, where each node carries a status icon and a check or
 * radio state image. CreateFeatureNode builds the nodes recursively from ProductFeature objects,
 * and each node's Tag holds the list of features merged into it. Every public lookup finds a node
 * through its Name, the key. The two states are stored only as enum names in ImageKey and
 * StateImageKey and are read back by parsing those strings. Clicks and the space key raise
 * NodeSelected and NodeChecked and leave the check state to the caller. Hovering a status icon
 * shows an owner-drawn tooltip that gets its state from a ";" suffix on the text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine.Prod;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    /// <summary>
    /// Baum zum Anzeigen von Produktkomponenten
    /// </summary>
    public class ProductTree : UserControl
    {
        #region LifeCycle

        public ProductTree()
        {
            // Creates the two image lists, the tooltip and the inner tree, and wires the mouse,
            // key and select handlers.
            InitializeComponent();
            // Shared by GetNodeState, which brackets each parse with SetContext and RestoreContext
            // on this sender.
            m_MessageSender = new MessageSender(this);
            // Has to run after InitializeComponent, because it fills the image lists created
            // there. Each image is stored under an enum member's name, so the ImageKey and
            // StateImageKey strings set elsewhere resolve to these images.
            FillImageLists();
        }

        #endregion

        #region Properties

        #region Icon descriptions

        private string m_strIcon_Description_Install = "";
        public string Icon_Description_Install
        {
            get { return m_strIcon_Description_Install; }
            set { m_strIcon_Description_Install = value; }
        }

        public System.Windows.Forms.TreeNodeCollection Nodes
        {
            // Gives direct access to the inner tree's collection, so callers can add or remove
            // nodes without going through CreateFeatureNode.
            get { return m_ctlTreeView.Nodes; }
        }

        /// <summary>
        /// Unlike the other descriptions it has no initializer, so it stays null until set.
        /// GetIconDescription returns this value for NodeIconMode.Info.
        /// </summary>
        private string m_strIcon_Description_NotComplete;
        public string Icon_Description_NotComplete
        {
            get { return m_strIcon_Description_NotComplete; }
            set { m_strIcon_Description_NotComplete = value; }
        }

        private string m_strIcon_Description_Installed = "";
        public string Icon_Description_Installed
        {
            get { return m_strIcon_Description_Installed; }
            set { m_strIcon_Description_Installed = value; }
        }

        private string m_strIcon_Description_NotInstalled = "";
        public string Icon_Description_NotInstalled
        {
            get { return m_strIcon_Description_NotInstalled; }
            set { m_strIcon_Description_NotInstalled = value; }
        }

        private string m_strIcon_Description_Repair = "";
        public string Icon_Description_Repair
        {
            get { return m_strIcon_Description_Repair; }
            set { m_strIcon_Description_Repair = value; }
        }

        private string m_strIcon_Description_Uninstall = "";
        public string Icon_Description_Uninstall
        {
            get { return m_strIcon_Description_Uninstall; }
            set { m_strIcon_Description_Uninstall = value; }
        }

        private string m_strIcon_Description_Title = "";
        public string Icon_Description_Title
        {
            get
            {
                return m_strIcon_Description_Title;
            }
            set
            {
                m_strIcon_Description_Title = value;
            }
        }

        private string m_strToolTipCaption = "";
        public string ToolTipCaption
        {
            get 
            {
                return m_strToolTipCaption;
            }
            set
            {
                m_strToolTipCaption = value;
            }
        }

        private FontInformation m_FontInformation;
        public FontInformation FontInformation
        {
            get { return m_FontInformation; }
            set
            {
                m_FontInformation = value;
                // A null value is stored, but the current fonts are left as they are.
                if (m_FontInformation != null)
                {
                    Font = m_FontInformation.ContentFont;
                    // Also applied by ClearNodes, so emptying the tree reapplies the content font.
                    m_ctlTreeView.Font = m_FontInformation.ContentFont;
                }
            }
        }

        public bool EnabledSelection
        {
            get
            {
                // Disabling the whole control also blocks mouse and keyboard selection in the
                // inner tree.
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }
        #endregion

        #endregion

        #region GUI event handler

        /// <summary>
        /// Wird gebraucht um beim OwnerDraw Reiter das ToolTip richtig zu zeichnen. 
        /// Wechselt der TreeNode auf dem der MouseMove Event ausgelöst wird, wird die Meldung in den Tooltip Reiter geschrieben.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ctlTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            // GetNodeAt picks the row and HitTest says which part of the row is under the pointer.
            // The tooltip is only set when the pointer is on the status image.
            TreeNode nodeAtLocation = m_ctlTreeView.GetNodeAt(e.X, e.Y);
            TreeViewHitTestInfo hitTestInfo = m_ctlTreeView.HitTest(e.X, e.Y);
            string tooltipText;

            // Comparing with m_oLastMouseMoveTreeNode means the tooltip text is rebuilt only when
            // the pointer reaches a different node's image, not on every move over the same one.
            if (nodeAtLocation != null && hitTestInfo.Location == TreeViewHitTestLocations.Image && nodeAtLocation != m_oLastMouseMoveTreeNode)
            {
                NodeIconMode nodeState = this.GetNodeState(nodeAtLocation);
                // None and Mixed have no tooltip. Note that the last node is not remembered in
                // this branch.
                if ((nodeState == NodeIconMode.None) || (nodeState == NodeIconMode.Mixed))
                {
                    ctlToolTip.SetToolTip(m_ctlTreeView, string.Empty);
                }
                else
                {
                    tooltipText = this.GetIconDescription(nodeState);

                    // Work around the Microsoft Tahoma 8.25 bug
                    bool tooltipHeightOk = true;
                    // On OS major version 5 or lower with a Tahoma icon-title font larger than
                    // 8.25, measuring is skipped and a fixed pad of five spaces is used instead.
                    if ((System.Environment.OSVersion.Version.Major <= 5) && (SystemFonts.IconTitleFont.Name == "Tahoma") && (SystemFonts.IconTitleFont.Size > 8.25))
                    {
                        tooltipHeightOk = false;
                    }
                    if (tooltipHeightOk)
                    {
                        // The system sizes the bubble from the text in the system font, but the
                        // draw handler paints an icon plus the description in this control's font.
                        // The text is therefore measured both ways.
                        Size stringSize = TextRenderer.MeasureText(tooltipText, this.Font);
                        Size systemStringSize = TextRenderer.MeasureText(tooltipText, SystemFonts.IconTitleFont);
                        // Leading spaces are added until the system-font width covers the own-font
                        // width plus 31 pixels of fixed margins. These margins include the 9-pixel
                        // inset and 3-pixel spacing that m_ToolTip_Draw uses. Example: an own-font
                        // width of 60 pads until the system width reaches at least 91.
                        while (((stringSize.Width + 9) + 16 + 3 + 3) > systemStringSize.Width)
                        {
                            tooltipText = " " + tooltipText;
                            systemStringSize = TextRenderer.MeasureText(tooltipText, SystemFonts.IconTitleFont);
                        }

                        // Bubbles lower than 19 pixels get a trailing line break, which makes the
                        // system size them one line taller.
                        if (systemStringSize.Height < 19)
                        {
                            tooltipText += "\n";
                        }
                    }
                    else
                    {
                        tooltipText = "     " + tooltipText;
                    }

                    // beim OwnerDraw wird der Status an den Text angehängt, damit das Icon gezeichnet werden kann
                    if (ctlToolTip.OwnerDraw)
                    {
                        // The state's integer value follows the last ";". m_ToolTip_Draw finds it
                        // with LastIndexOf, so it is still found after a line break or when the
                        // description itself contains a ";".
                        tooltipText = tooltipText + ";" + Convert.ToInt32(nodeState).ToString();
                    }

                    ctlToolTip.SetToolTip(m_ctlTreeView, tooltipText);
                    // Remembered only after a tooltip was actually set, so moving back onto this
                    // node's image rebuilds nothing.
                    m_oLastMouseMoveTreeNode = nodeAtLocation;
                }
            }
            else if (hitTestInfo.Location == TreeViewHitTestLocations.None)
            {
                // Leaving all rows clears the memory, so re-entering the same node's image shows
                // its tooltip again.
                m_oLastMouseMoveTreeNode = null;
                ctlToolTip.SetToolTip(m_ctlTreeView, string.Empty);
            }
        }
				
        /// <summary>
        /// Reiter-Zeichenroutine (nur bei Owner-Draw)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ToolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            int pos = 0;
            int iconStatus = 0;
            string iconDescription;
            // The text is only a carrier here: the description is fetched again by state, so the
            // padding spaces, the line break and the suffix are never painted.
            pos = e.ToolTipText.LastIndexOf(";");
            // pos must be above 0, so an empty tooltip or text without a suffix gets only
            // background and border. A suffix that is not a number does the same.
            if (pos > 0 && int.TryParse(e.ToolTipText.Substring(pos + 1), out iconStatus))
            {
                iconDescription = GetIconDescription((NodeIconMode)iconStatus);
                Icon iconObject = this.GetToolTipIcon((NodeIconMode)iconStatus);
                if (System.Environment.OSVersion.Version.Major > 5)
                {
                    // The icon is drawn at its own size at (9, 3). The text starts 3 pixels after
                    // the icon, so a 16-pixel icon puts it at x 28.
                    e.Graphics.DrawIconUnstretched(iconObject, new Rectangle(9, 3, iconObject.Width, iconObject.Height));
                    e.Graphics.DrawString(iconDescription, Font, new SolidBrush(ModulSiaSkin.StandardForeColor), (9 + iconObject.Width + 3), 3);
                }
                else
                {
                    e.Graphics.DrawIconUnstretched(iconObject, new Rectangle(9, 3, iconObject.Width, iconObject.Height));
                    e.Graphics.DrawString(iconDescription, Font, new SolidBrush(ModulSiaSkin.StandardForeColor), (9 + iconObject.Width + 3), 3);
                }
            }
        }
        /// <summary>
        /// Eingabe der Icondaten und Rückgabe des Icons
        /// </summary>
        /// <returns>Gibt das Icon zurück, dass auf dem Reiter gezeichnet werden soll.</returns>
        /// <param name="icon">Icon-ID, für das das Icon gesucht wird.</param>
        private Icon GetToolTipIcon(NodeIconMode icon)
        {
            // Starts with the "nothing" icon. Mixed has no case and None breaks early, so both
            // keep this default.
            Icon ctlIcon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupNothing;
            switch (icon)
            {
                case NodeIconMode.Install:
                    ctlIcon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupInstall;
                    break;

                case NodeIconMode.Installed:
                    ctlIcon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupInstalled;
                    break;

                case NodeIconMode.NotInstalled:
                    ctlIcon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupNotInstalled;
                    break;

                case NodeIconMode.Info:
                    ctlIcon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupComponentInfo;
                    break;

                case NodeIconMode.Repair:
                    ctlIcon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupChange;
                    break;

                case NodeIconMode.Uninstall:
                    ctlIcon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupDeinstall;
                    break;

                case NodeIconMode.AddLanguage:
                    // AddLanguage uses the same change icon as Repair, which matches the image
                    // list filled by FillImageLists.
                    ctlIcon = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupChange;
                    break;
					
                case NodeIconMode.None:
                    break; ;
            }
            return ctlIcon;
        }

        /// <summary>
        /// Eingabe der Icondaten und Rückgabe des Icontextes
        /// </summary>
        /// <param name="icon">Icon-ID, für das die Beschreibung gesucht wird.</param>
        /// <returns>Gibt die Beschreibung des angegebenen Icons zurück.</returns>
        private string GetIconDescription(NodeIconMode icon)
        {
            // Mixed has no case and None breaks, so both return an empty string. Info returns the
            // NotComplete text, which may be null.
            string strIconDescription = string.Empty;
            switch (icon)
            {
                case NodeIconMode.Install:
                    strIconDescription = Icon_Description_Install;
                    break;

                case NodeIconMode.Installed:
                    strIconDescription = Icon_Description_Installed;
                    break;

                case NodeIconMode.NotInstalled:
                    strIconDescription = Icon_Description_NotInstalled;
                    break;

                case NodeIconMode.Repair:
                    strIconDescription = Icon_Description_Repair;
                    break;

                case NodeIconMode.Uninstall:
                    strIconDescription = Icon_Description_Uninstall;
                    break;

                case NodeIconMode.AddLanguage:
                    // AddLanguage reuses the Repair description, just as GetToolTipIcon reuses the
                    // Repair icon.
                    strIconDescription = Icon_Description_Repair;
                    break; ;

                case NodeIconMode.Info:
                    strIconDescription = Icon_Description_NotComplete;
                    break;

                case NodeIconMode.None:
                    break;
            }
            return strIconDescription;
        }

        #endregion

        #region Methods

        #region GUI related

        /// <summary>
        /// Returns the image stored under the node's state name, or the resource "nothing" bitmap
        /// when the image list is missing or empty. An unparsable ImageKey maps to None through
        /// GetNodeState.
        /// </summary>
        public System.Drawing.Image GetNodeIconStateBitmap(TreeNode node)
        {
            System.Drawing.Image iconImg;
            //Keine Icon als merkmal vergeben, als default wird "NodeIconMode.None" definiert
            iconImg = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupNothing.ToBitmap();

            // Wenn die notwendigen Komponenten nicht vorhanden sind, wird "NodeIconMode.None" gesetzt
            if (this.ctlImageList != null && this.ctlImageList.Images.Count > 0)
            {
                // Liste mit den implementierten Node-Statuses. Den Enumeration-Status der ausgewälten Reihe holen und einen entsprechenden Index erstellen.
                iconImg = ctlImageList.Images[NodeIconMode.None.ToString()];
                NodeIconMode nodeState;
                // An unparsable ImageKey is logged inside GetNodeState and comes back as None.
                nodeState = GetNodeState(node);
                // Wählt das Icon zuzüglich der gefundenen Indexnummer
                iconImg = ctlImageList.Images[nodeState.ToString()];
            }
            return iconImg;
        }

        /// <summary>
        /// Same state lookup as GetNodeIconStateBitmap, but returns the description text instead of
        /// the image.
        /// </summary>
        public string GetNodeIconStateText(TreeNode node)
        {
            string strStateText = "";
            // Liste mit den implementierten Node-Statues. Den Enumeration-Status der ausgewälten Reihe holen
            NodeIconMode nodeState;
            // A null node or an unset ImageKey gives None, and None's description is empty.
            nodeState = GetNodeState(node);
            // ermittelt die Booschreibung
            strStateText = GetIconDescription(nodeState);
            return strStateText;
        }

        /// <summary>
        /// Gett bzw. settet den aktuell ausgewählten Knoten
        /// </summary>
        public string SelectedKey
        {
            get
            {
                // Stays null when nothing is selected, so callers get null rather than an empty
                // key.
                string strKey = null;
                if (m_ctlTreeView.SelectedNode != null)
                {
                    strKey = m_ctlTreeView.SelectedNode.Name;
                }
                return strKey;
            }
            set
            {
                // Selection is cleared first, so an unknown key, for which FindTreeNode returns
                // null, leaves no node selected.
                m_ctlTreeView.SelectedNode = null;
                m_ctlTreeView.SelectedNode = FindTreeNode(value);
            }
        }

        /// <summary>
        /// Sets the node text
        /// </summary>
        /// <param name="key">Key of node</param>
        /// <param name="text">Text to show in tree</param>
        public NodeOperationError SetNodeText(string key, string text)
        {
            // Assumes failure, so a key matching no node returns NodeNotFound and changes nothing.
            NodeOperationError errorCondition = NodeOperationError.NodeNotFound;

            // zu Änderten TreeNode anhand des Keys finden
            TreeNode changeNode = FindTreeNode(key);

            if (changeNode != null)
            {
                // neuen Text setzen
                changeNode.Text = text;
                errorCondition = NodeOperationError.Success;
            }

            return errorCondition;
        }

        /// <summary>
        /// Stores the enum name as the image key. The name selects the icon from ctlImageList and
        /// is later parsed back by GetNodeState.
        /// </summary>
        public NodeOperationError SetStateIcon(string key, NodeIconMode state)
        {
            NodeOperationError errorCondition = NodeOperationError.NodeNotFound;

            TreeNode modifieyNode = FindTreeNode(key);

            if (modifieyNode != null)
            {
                // NodeIconMode auf String mappen damit es für die ImageKeys verwendet werden kann
                modifieyNode.ImageKey = state.ToString();
                // Setting the selected key too keeps the status icon the same while the node is
                // selected.
                modifieyNode.SelectedImageKey = state.ToString();
                errorCondition = NodeOperationError.Success;
            }

            return errorCondition;
        }

        #endregion

        #region Check

        public NodeCheckMode GetCheckIcon(string key)
        {
            // An unknown key gives a null node, and GetCheckState returns None for it without
            // logging.
            return ProductTree.GetCheckState( this.FindTreeNode(key) );
        }

        /// <summary>
        /// The check image is stored as the enum name. It is read back by GetCheckState and drives
        /// ToggleCheckState and the accessible check state.
        /// </summary>
        public NodeOperationError SetCheckIcon(string key, NodeCheckMode state)
        {
            NodeOperationError errorCondition = NodeOperationError.NodeNotFound;

            TreeNode modifieyNode = this.FindTreeNode(key);
            if (modifieyNode != null)
            {
                // The image key is the only place the check state lives. Nothing else on the node
                // records it.
                modifieyNode.StateImageKey = state.ToString();
                errorCondition = NodeOperationError.Success;
            }

            return errorCondition;
        }

        #endregion

        #region TreeNode creating

        /// <summary>
        /// Merges features that share a name into one node. Among nodes found by key in the whole
        /// tree, the first whose feature list holds a feature with exactly the same name (ordinal
        /// compare) gets feat added, unless the list already contains it, and is returned.
        /// </summary>
        private TreeNode FindFeatureNode(ProductFeature feat)
        {
            // pruefe, dass noch nicht angelegt
            TreeNode[] exists = m_ctlTreeView.Nodes.Find(feat.Name, true);
            foreach (TreeNode nod in exists)
            {
                // Nodes whose Tag is not a feature list are never matched.
                List<ProductFeature> feature = nod.Tag as List<ProductFeature>;

                if (feature != null)
                {
                    foreach (ProductFeature f in feature)
                    {
                        if (string.Compare(feat.Name , f.Name , StringComparison.Ordinal) == 0)
                        {
                            // Keeps the list free of duplicates when the same feature object is
                            // offered again.
                            if(!feature.Contains(feat))
                            {
                                feature.Add(feat);
                            }
                            // Only the first matching node is used. Other nodes with the same key
                            // are not considered.
                            return nod;
                        }
                    }
                }
            }
            // Null tells CreateFeatureNode to build a new node.
            return null;
        }

        /// <summary>
        /// Builds or reuses the node for feat under parent (at the root when parent is null),
        /// attaches matching language-pack features, recurses into child features and sets the
        /// expansion. Returns null for a hidden, non-foreign feature, and its whole subtree is
        /// skipped.
        /// </summary>
        public TreeNode CreateFeatureNode(ProductFeature feat, TreeNode parent)
        {
            // Display 0 hides ordinary features, but foreign features are always placed.
            if (feat.Display == 0 && !feat.IsForegnFeature)
            {
                return null;
            }

            TreeNode featNod = this.FindFeatureNode(feat);
            if (featNod == null)
            {
                // The identifier passed to TifTreeNode has backslashes turned into slashes, while
                // Name below keeps the raw feature name as the lookup key.
                featNod = new TifTreeNode(
                    new TifTreeNodeCheckBox(),
                    String.IsNullOrEmpty(feat.Name) ? feat.Name : feat.Name.Replace('\\', '/'),
                    this);

                featNod.Name = feat.Name;
                featNod.Text = feat.Title;
                // The creating feature is always first in the list.
                // FindProductFeatureByTreeNodeKey and SortNodes depend on this.
                featNod.Tag = new List<ProductFeature>() { feat };
                featNod.ForeColor = ModulSiaSkin.StandardForeColor;
                if (parent == null)
                {
                    m_ctlTreeView.Nodes.Add(featNod);
                }
                else
                {
                    parent.Nodes.Add(featNod);
                }

                if (feat.IsForegnFeature)
                {
                    // Foreign features get a node with no text. A later ordinary feature of the
                    // same name fills it in through the branch below.
                    featNod.Text = string.Empty;
                }
            }
            else if (!feat.IsForegnFeature 
                && string.IsNullOrEmpty(featNod.Text))
            {
                featNod.Text = feat.Title;
            }

            // Sprachpakete, die zu dieses Komponente gehoeren
            // sind in den Features des Prdukts als seine Kinder erstellt, und haben 
            // als ihren Namen <Komponentenname>_<Sprache>
            foreach (ProductFeature langFeat in feat.Product.Features)
            {
                foreach (InstallableItemRelation relation in langFeat.Parts)
                {
                    foreach (InstallableItemRelation relation2 in relation.Item.Parts)
                    {
                        foreach (InstallableItemRelation relation3 in relation2.Item.Parts)
                        {
                            SetupUnitLanguagePack slp = relation3.Item as SetupUnitLanguagePack;
                            // A language feature belongs to this node when its name equals the
                            // feature name plus "_" plus the pack's language string, ignoring
                            // case. For example, feature "A" with pack string "en" matches a
                            // feature named "A_en".
                            if (slp != null && string.Compare(langFeat.Name, feat.Name + "_" + slp.LanguageIDString, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                List<ProductFeature> feature = featNod.Tag as List<ProductFeature>;
                                if (feature != null)
                                {
                                    if (!feature.Contains(langFeat))
                                    {
                                        // Language-pack features are added to this node's list
                                        // instead of getting a node of their own, so
                                        // SetCheckStatesAndIcons sums them with the owner.
                                        feature.Add(langFeat);
                                    }
                                }
                            }
                        }
                    }
                }
                // Recurses into direct children only. Depth grows one level per call through
                // featNod.
                if (langFeat.ParentFeature == feat)
                {
                    CreateFeatureNode(langFeat, featNod);
                }
            }

            // expand
            if (Math.Abs(feat.Display % 2) == 1)
            {
                featNod.Expand();
            }
            else
            {
                featNod.Collapse();
            }

            return featNod;
        }

        #endregion

        #region TreeNode handling

        public void ExpandAll()
        {
            // Opens every level, whatever Display requested in CreateFeatureNode.
            m_ctlTreeView.ExpandAll();
        }

        public void ClearNodes()
        {
            m_ctlTreeView.Nodes.Clear();
            if (m_FontInformation != null)
            {
                // Reapplies the content font after clearing the nodes.
                m_ctlTreeView.Font = m_FontInformation.ContentFont;
            }
        }

        /// <summary>
        /// search the node that contains the product
        /// </summary>
        /// <param name="key">key of the item</param>
        /// <returns>found treenode</returns>
        private TreeNode FindTreeNode(string key)
        {
            TreeNode retNode = null;
            // Searches all descendants by key. If several nodes share the key, only the first
            // found is returned.
            TreeNode[] nodes = m_ctlTreeView.Nodes.Find(key, true);
            if (nodes.Length != 0)
            {
                retNode = nodes[0];
            }

            return retNode;
        }

        /// <summary>
        /// Sucht die ProductFeature Objekt mit strKey
        /// </summary>
        /// <param name="strKey">Key</param>
        /// <returns>Gefundene ProductFeature</returns>
        public ProductFeature FindProductFeatureByTreeNodeKey(string strKey)
        {
            ProductFeature feat = null;
            TreeNode node = this.FindTreeNode(strKey);
            // das erste ProductFeature des Knotens holen
            List<ProductFeature> features = node != null ? (List<ProductFeature>)node.Tag : null;
            if (features != null && features.Count > 0)
            {
                // Element 0 is the feature that created the node. Merged same-name and language
                // features come after it.
                feat = features[0];
            }
            return feat;
        }

        #endregion

        // Erstellt die ImageList, die als Basis für die Darstellung der Icons notwendig ist.
        private void FillImageLists()
        {
            // Add the image for none
            ctlImageList.Images.Add(NodeIconMode.None.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupNothing);

            // Add the image for install
            ctlImageList.Images.Add(NodeIconMode.Install.ToString(), global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupInstall);

            // Add the image for installed
            ctlImageList.Images.Add(NodeIconMode.Installed.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupInstalled);

            // Add the image for not installed
            ctlImageList.Images.Add(NodeIconMode.NotInstalled.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupNotInstalled);

            // Add the image for info
            ctlImageList.Images.Add(NodeIconMode.Info.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupComponentInfo);

            // Add the image for repair
            ctlImageList.Images.Add(NodeIconMode.Repair.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupChange);

            // Add the image for uninstall
            ctlImageList.Images.Add(NodeIconMode.Uninstall.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupDeinstall);

            // Add the image for add language
            ctlImageList.Images.Add(NodeIconMode.AddLanguage.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupChange);

            // Add the image for mixed
            ctlImageList.Images.Add(NodeIconMode.Mixed.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_SetupFolderClose);


            // Add the image for None
            this.ctlStateImageList.Images.Add(NodeCheckMode.None.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Nothing);

            // Add the image for CheckTrue
            this.ctlStateImageList.Images.Add(NodeCheckMode.CheckTrue.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Checkbox_True);

            // Add the image for CheckCantBeUnchecked
            this.ctlStateImageList.Images.Add(NodeCheckMode.CheckCantBeUnchecked.ToString(), global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Checkbox_CantUnCheck);

            // Add the image for CheckFalse
            this.ctlStateImageList.Images.Add(NodeCheckMode.CheckFalse.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Checkbox_False);

            // Add the image for CheckCantCheck
            this.ctlStateImageList.Images.Add(NodeCheckMode.CheckCantCheck.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Checkbox_CantCheck);

            // Add the image for CheckMixed
            this.ctlStateImageList.Images.Add(NodeCheckMode.CheckMixed.ToString(),global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Checkbox_Indeterminate);

            // Add the image for CheckMixedCantBeUnchecked
            this.ctlStateImageList.Images.Add(NodeCheckMode.CheckMixedCantBeUnchecked.ToString(), global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Checkbox_IndeterminateLocked);

            // Add the image for RadioCheckedTrue
            this.ctlStateImageList.Images.Add(NodeCheckMode.RadioCheckedTrue.ToString(), global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_CheckedRadio);

            // Add the image for RadioCheckedTrueCantBeUnchecked
            this.ctlStateImageList.Images.Add(NodeCheckMode.RadioCheckedTrueCantBeUnchecked.ToString(), global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_CheckedRadioLocked);

            // Add the image for RadioCheckedFalse
            this.ctlStateImageList.Images.Add(NodeCheckMode.RadioCheckedFalse.ToString(), global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_UncheckedRadio);

            // Add the image for RadioCheckedFalseCantBeUnchecked
            this.ctlStateImageList.Images.Add(NodeCheckMode.RadioCheckedFalseCantBeUnchecked.ToString(), global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_UncheckedRadioLocked);
        }

        /// <summary>
        /// Sichtbarkeit der Icons (CheckIcon bzw. InstallIcon) anzeigen
        /// </summary>
        /// <param name="show">true wenn Icons angezeigt werden sollen, ansonsten false</param>
        public void ShowCheckIcons(bool show)
        {
            // zeigt die Icons an bzw. blendet sie aus
            if (show)
            {
                // Both lists and the lines are switched together. The keys stay on the nodes, so
                // showing the icons again restores them without recomputing.
                this.m_ctlTreeView.StateImageList = this.ctlStateImageList;
                this.m_ctlTreeView.ImageList = this.ctlImageList;
                this.m_ctlTreeView.ShowLines = true;
            }
            else
            {
                this.m_ctlTreeView.StateImageList = null;
                this.m_ctlTreeView.ImageList = null;
                this.m_ctlTreeView.ShowLines = false;
            }
        }

        /// <summary>
        /// Gibt den Statuszustand des Knoten zurück (installieren, installiert, eine Komponente des Produkts fehlt)
        /// </summary>
        /// <param name="node">Knoten, für den der Zustand zurück gegeben werden soll</param>
        /// <returns>Statuszustand des Knoten</returns>
        private NodeIconMode GetNodeState(TreeNode node)
        {
            // SetContext and RestoreContext bracket the whole method, so the log entry made in the
            // catch carries this context.
            m_MessageSender.SetContext("GetNodeState()");
            NodeIconMode strRetVal = NodeIconMode.None;
            // Prüft die Verfügbarkeit des Nodes
            if (node != null)
            {
                // Entnimmt die gewünschten Daten aus dem ImageKey des TreeNodes
                string strStatus = node.ImageKey;
                try
                {
                    // Parsing ignores case, so keys written in another case still map to the enum
                    // member.
                    object obStatus = Enum.Parse(typeof(NodeIconMode), strStatus, true);
                    strRetVal = (NodeIconMode)obStatus;
                }
                catch (Exception ex)
                {
                    m_MessageSender.RaiseLogMessage(LogMessageSeverity.Error, ex);
                }
            }
            m_MessageSender.RestoreContext();
            return strRetVal;
        }

        /// <summary>
        ///  Gibt den Checkbox-Status des Knoten zurück
        /// </summary>
        /// <param name="node">Knoten, für den der Zustand zurück gegeben werden soll</param>
        /// <returns>Checkbox-Statuszustand des Knoten</returns>
        public static NodeCheckMode GetCheckState(TreeNode node)
        {
            // Static, so it cannot use the instance sender. Each call creates its own sender,
            // which lets the accessibility class call it without a control instance.
            MessageSender ctrlMessageSender = new MessageSender("ControlProductTree");
            ctrlMessageSender.SetContext("GetCheckState()");
            NodeCheckMode strRetVal = NodeCheckMode.None;
            // Prüft die Verfügbarkeit des Nodes
            if (node != null)
            {
                // Entnimmt die gewünschten Daten aus dem StateImageKey des TreeNodes
                string strCheckState = node.StateImageKey;
                try
                {
                    // The state comes from StateImageKey. An unset or unknown key is logged and
                    // returns None.
                    object obStatus = Enum.Parse(typeof(NodeCheckMode), strCheckState, true);
                    strRetVal = (NodeCheckMode)obStatus;
                }
                catch (Exception ex)
                {
                    ctrlMessageSender.RaiseLogMessage(LogMessageSeverity.Error, ex);
                }
            }
            ctrlMessageSender.RestoreContext();
            return strRetVal;
        }

        #endregion

        #region Event Handler

        private void m_ctlTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            string key = string.Empty;
            if (e.Node != null)
            {
                // Node Name is the key that every public lookup in this control uses.
                key = e.Node.Name;
            }
            // The event is raised with an empty key when the event arguments carry no node.
            if (NodeSelected != null)
            {
                NodeSelected(key);
            }
        }

        #endregion

        #region routing events

        private void ToggleCheckState(TreeNode nod)
        {
            // Only reports the requested new state through NodeChecked, without changing the
            // node's state image. Checked states ask for false, while unchecked and mixed ones ask
            // for true.
            switch (ProductTree.GetCheckState(nod))
            {
                case NodeCheckMode.CheckTrue:
                case NodeCheckMode.RadioCheckedTrue:
                    if (NodeChecked != null)
                    {
                        // Shows a busy cursor while the handler runs. SetCheckStatesAndIcons later
                        // sets the cursor back to Default.
                        this.Cursor = Cursors.AppStarting;
                        NodeChecked(nod.Name, false);
                    }
                    break;

                case NodeCheckMode.CheckFalse:
                case NodeCheckMode.CheckMixed:
                case NodeCheckMode.RadioCheckedFalse:
                    if (NodeChecked != null)
                    {
                        this.Cursor = Cursors.AppStarting;
                        NodeChecked(nod.Name, true);
                    }
                    break;

                // None, the locked checkbox states, CheckMixedCantBeUnchecked and both locked
                // radio states end here, so no event is raised for them.
                default:
                    //siehe NodeCheckMode
                    break;
            }
        }

        private void m_ctlTreeView_KeyUp(object sender, KeyEventArgs e)
        {
            // Space toggles the selected node, which gives the keyboard the same result as
            // clicking the state image.
            if (e.KeyCode == Keys.Space)
            {
                if (m_ctlTreeView.SelectedNode != null)
                {
                    ToggleCheckState(m_ctlTreeView.SelectedNode);
                }
            }
        }

        #endregion

        #region Methods Accessibility

        /// <summary>
        /// Sorts each level recursively, children before their parents' level, by the first
        /// feature's Display value. The running index keeps the old order among equal values:
        /// Display 2 at index 0 gets key 2000 and Display 1 at index 1 gets key 1001, so the second
        /// node comes first.
        /// </summary>
        internal void SortNodes(TreeNodeCollection nodes)
        {
            SortedDictionary<int, TreeNode> sortList = new SortedDictionary<int, TreeNode>();
            int index = 0;

            foreach (TreeNode node in nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    SortNodes(node.Nodes);
                }
                List<ProductFeature> feature = node.Tag as List<ProductFeature>;
                if (feature != null)
                {
                    if (feature.Count > 0)
                    {
                        // Keys stay distinct only while a level has fewer than 1000 sortable
                        // nodes, because SortedDictionary.Add throws on a repeated key.
                        sortList.Add(feature[0].Display * 1000 + index++, node);
                    }
                }
            }

            int i = 0;
            // Sorted nodes are moved to positions 0 and up. Nodes without a feature list are not
            // in sortList and end up after them.
            foreach (TreeNode node in sortList.Values)
            {
                node.Remove();
                nodes.Insert(i++, node);
            }
        }

        internal void SelectFirstNode()
        {
            // Keeps the highlight visible even when the tree does not have the focus.
            m_ctlTreeView.HideSelection = false;
            TreeNode firstNode = m_ctlTreeView.Nodes.Count > 0 ? m_ctlTreeView.Nodes[0] : null;
            if (firstNode != null)
            {
                m_ctlTreeView.SelectedNode = firstNode;
            }
        }

        /// <summary>
        /// Works bottom-up: children are updated before their parent, so the summed keys TreeLogic
        /// computes for a parent come after the child keys are set. Every Tag is cast to a feature
        /// list, so a Tag of another type throws.
        /// </summary>
        internal void SetCheckStatesAndIcons(TreeNodeCollection oNodes)
        {
            // Undoes the busy cursor set by ToggleCheckState.
            this.Cursor = Cursors.Default;
            foreach (TreeNode node in oNodes)
            {
                this.SetCheckStatesAndIcons(node.Nodes);
                node.ImageKey         = TreeLogic.GetStateImageKeySum((List<ProductFeature>)node.Tag);
                // Copies the status key, so the icon stays the same while the node is selected.
                node.SelectedImageKey = node.ImageKey;
                node.StateImageKey    = TreeLogic.GetCheckImageKeySum((List<ProductFeature>)node.Tag);
            }
        }

        #endregion

        #region InstallQueueEvent

        /// <summary>
        /// Wählt den Knoten unter der Maus aus und schaltet bei einem Linksklick auf das Statusbild den Check-Zustand um.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ctlTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            // Any mouse button selects the node under the pointer. Only a left click on the state
            // image toggles it.
            TreeViewHitTestInfo info = m_ctlTreeView.HitTest(e.Location);
            if (info.Node != null)
            {
                m_ctlTreeView.SelectedNode = info.Node;
                if (e.Button == MouseButtons.Left)
                {
                    if (info.Location == TreeViewHitTestLocations.StateImage)
                    {
                        ToggleCheckState(info.Node);
                        // The node is selected again after the toggle, so selection still points
                        // at it after the NodeChecked handler has run.
                        m_ctlTreeView.SelectedNode = info.Node;
                    }
                }
            }

            // Features des ausgewählten Knotens sammeln
            List<InstallableItem> arrFeatures = new List<InstallableItem>(); 
            if (m_ctlTreeView.SelectedNode != null)
            {
                List<ProductFeature> feature = m_ctlTreeView.SelectedNode.Tag as List<ProductFeature>;
                if (feature != null)
                {
                    foreach (ProductFeature feat in feature)
                    {
                        arrFeatures.Add(feat);
                    }
                }
            }
        }

        
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Releases the image lists and tooltip owned by components before the base dispose. The
        /// finally block runs the base dispose even if that first step throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Status images are 19 by 16 and state images 16 by 16. OwnerDraw sends tooltip painting
        /// to m_ToolTip_Draw, which needs the ";state" suffix built by m_ctlTreeView_MouseMove.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ctlImageList = new System.Windows.Forms.ImageList(this.components);
            this.ctlStateImageList = new System.Windows.Forms.ImageList(this.components);
            this.ctlToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_ctlTreeView = new TifTreeView();
            this.SuspendLayout();
            // 
            // ctlImageList
            // 
            this.ctlImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ctlImageList.ImageSize = new System.Drawing.Size(19, 16);
            this.ctlImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ctlStateImageList
            // 
            this.ctlStateImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ctlStateImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.ctlStateImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ctlToolTip
            // 
            this.ctlToolTip.OwnerDraw = true;
            this.ctlToolTip.ShowAlways = true;
            this.ctlToolTip.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.m_ToolTip_Draw);
            // 
            // m_ctlTreeView
            // 
            this.m_ctlTreeView.AccessibleName = "ProductTree";
            this.m_ctlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctlTreeView.HideSelection = false;
            this.m_ctlTreeView.ImageIndex = 0;
            this.m_ctlTreeView.ImageList = this.ctlImageList;
            this.m_ctlTreeView.Location = new System.Drawing.Point(0, 0);
            this.m_ctlTreeView.Name = "m_ctlTreeView";
            this.m_ctlTreeView.SelectedImageIndex = 0;
            this.m_ctlTreeView.Size = new System.Drawing.Size(494, 184);
            this.m_ctlTreeView.StateImageList = this.ctlStateImageList;
            this.m_ctlTreeView.TabIndex = 0;
            this.m_ctlTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_ctlTreeView_MouseUp);
            this.m_ctlTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_ctlTreeView_AfterSelect);
            this.m_ctlTreeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_ctlTreeView_MouseMove);
            this.m_ctlTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_ctlTreeView_KeyUp);
            // 
            // ProductTree
            // 
            this.AccessibleName = "ContainerProductTree";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_ctlTreeView);
            this.Name = "ProductTree";
            this.Size = new System.Drawing.Size(494, 184);
            this.ResumeLayout(false);
        }

        #endregion

        #region TifTreeNodeCheckBox class

        /// <summary>
        /// Accessible object for a node's checkbox. It reports the check state read from TifNode as
        /// accessible states and lets assistive tools toggle it through the owning tree.
        /// </summary>
        public class TifTreeNodeCheckBox : TifTreeNodeAccessibleObject
        {
            public override AccessibleRole Role
            {
                // Reported as a check button, whatever the node's check mode is.
                get { return AccessibleRole.CheckButton; }
            }

            public override AccessibleStates State
            {
                get
                {
                    AccessibleStates oStates = base.State;
                    // Only checkbox modes add flags. Radio modes and CheckMixedCantBeUnchecked
                    // have no case and report only the base state.
                    switch (ProductTree.GetCheckState(TifNode))
                    {
                        case NodeCheckMode.None:
                            break;

                        case NodeCheckMode.CheckCantCheck:
                            oStates |= AccessibleStates.ReadOnly;
                            break;

                        case NodeCheckMode.CheckTrue:
                            oStates |= AccessibleStates.Checked;
                            break;

                        case NodeCheckMode.CheckCantBeUnchecked:
                            // Locked checked boxes report Checked and ReadOnly together.
                            oStates |= AccessibleStates.Checked;
                            oStates |= AccessibleStates.ReadOnly;
                            break;

                        case NodeCheckMode.CheckMixed:
                            oStates |= AccessibleStates.Mixed;
                            break;

                        case NodeCheckMode.CheckFalse:
                            break;
                    }
                    return oStates;
                }
            }

            public override string DefaultAction
            {
                get
                {
                    string strAct = "Check";
                    // CheckTrue and CheckCantBeUnchecked both carry Checked, so both offer
                    // "Uncheck". All other modes offer "Check".
                    if ((State & AccessibleStates.Checked) == AccessibleStates.Checked)
                    {
                        strAct = "Uncheck";
                    }
                    return strAct;
                }
            }

            public override void DoDefaultAction()
            {
                // Goes through ToggleCheckState, so the same rules apply as for mouse and
                // keyboard: locked modes raise no event.
                ParentTree.ToggleCheckState(ParentTree.FindTreeNode(this.Name));
            }
        }
        #endregion

        #region Delegate

        /// <summary>
        /// Receives the key (node Name) of the newly selected node, or an empty string.
        /// </summary>
        public delegate void NodeSelectedEventHandler(string key);

        public event NodeSelectedEventHandler NodeSelected;

        /// <summary>
        /// Receives the node key and the state the user asked for: false to uncheck, true to check.
        /// </summary>
        public delegate void NodeCheckedEventHandler(string key, bool @checked);

        public event NodeCheckedEventHandler NodeChecked;

        #endregion

        #region Variables

        /// <summary>
        /// The node whose tooltip was last set. It is cleared when the pointer leaves all rows.
        /// </summary>
        private TreeNode m_oLastMouseMoveTreeNode = null;
        private MessageSender m_MessageSender = null;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// All nodes live in this inner tree, which fills the whole control.
        /// </summary>
        internal TifTreeView m_ctlTreeView;
        /// <summary>
        /// Status icons, keyed by NodeIconMode names and filled by FillImageLists.
        /// </summary>
        internal System.Windows.Forms.ImageList ctlImageList;
        /// <summary>
        /// Check and radio images, keyed by NodeCheckMode names.
        /// </summary>
        internal System.Windows.Forms.ImageList ctlStateImageList;
        /// <summary>
        /// Owner-drawn tooltip whose text is built in m_ctlTreeView_MouseMove and painted in
        /// m_ToolTip_Draw.
        /// </summary>
        internal System.Windows.Forms.ToolTip ctlToolTip;

        #endregion
    }
}
