namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Siemens.AutomationInterface.Logic.Interfaces;
    using Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer;

    /// <summary>Specialized tree view to display changes.</summary>
    public partial class DifferenceTreeControl : UserControl, IDifferenceTreeControl
    {
        public DifferenceTreeControl()
        {
            InitializeComponent();

            m_Tree.ImageList = new ImageList();

            // Init status images
            m_Tree.StatusImageList = new ImageList();

            // The order of the six Add calls below sets the status image indices 0 to 5, which
            // GetStatusImageIndex returns; reordering the adds or the cases gives nodes the wrong
            // status icon.
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DifferenceTreeControl));

            object resIdentical = resources.GetObject("Identical");
            // The Icon constructor taking a size picks the 16x16 image from the resource icon, so
            // every status icon has the same size in the list.
            m_Tree.StatusImageList.Images.Add(new System.Drawing.Icon((System.Drawing.Icon)resIdentical, 16, 16));

            object resIdenticalWithCoFlag = resources.GetObject("IdenticalWithCoFlag");
            m_Tree.StatusImageList.Images.Add(new System.Drawing.Icon((System.Drawing.Icon)resIdenticalWithCoFlag, 16, 16));

            object resDifferent = resources.GetObject("Different");
            m_Tree.StatusImageList.Images.Add(new System.Drawing.Icon((System.Drawing.Icon)resDifferent, 16, 16));

            object resDifferentWithCoFlag = resources.GetObject("DifferentWithCoFlag");
            m_Tree.StatusImageList.Images.Add(new System.Drawing.Icon((System.Drawing.Icon)resDifferentWithCoFlag, 16, 16));

            object resAdditionalInA = resources.GetObject("AdditionalInA");
            m_Tree.StatusImageList.Images.Add(new System.Drawing.Icon((System.Drawing.Icon)resAdditionalInA, 16, 16));

            object resAdditionalInB = resources.GetObject("AdditionalInB");
            m_Tree.StatusImageList.Images.Add(new System.Drawing.Icon((System.Drawing.Icon)resAdditionalInB, 16, 16));

            m_SelectionChanged = null;
            m_RequestExpandInfo = null;

            // subscribe to events
            m_Tree.AfterSelect += Tree_AfterSelect;
            m_Tree.BeforeExpand += Tree_BeforeExpand;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="DifferenceTreeControl"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // unsubscribe to event
            m_Tree.AfterSelect -= Tree_AfterSelect;
            m_Tree.BeforeExpand -= Tree_BeforeExpand;

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Properties

        /// <summary>
        /// Get the difference viewer control.
        /// </summary>
        private DifferenceViewerControl ParentView
        {
            // This is null unless the control is placed directly in a DifferenceViewerControl.
            // GetColors reads it for every known status, so nodes can only be inserted once the
            // control is parented there.
            get { return this.Parent as DifferenceViewerControl; }
        }

        #endregion

        #region Public methods

        /// <summary>Inserts the root node.</summary>
        /// <param name="diffAttr">The diff attribute.</param>
        /// <returns>the root node</returns>
        public AITreeNode InsertRootNode(DifferenceTreeNodeAttributes diffAttr)
        {
            // clear the tree
            m_Tree.Nodes.Clear();

            // insert root node
            DiffTreeNode rootNode;
            // No children are added here; they are loaded when ExpandNode is called for the
            // returned node.
            DifferenceTreeItem diffTreeItem = null;

            System.Drawing.Color foreColor;
            this.GetColors(diffAttr.Status, out foreColor);

            rootNode = new DiffTreeNode();
            rootNode.Text = diffAttr.ObjectName;
            rootNode.ForeColor = foreColor;
            diffTreeItem = new DifferenceTreeItem(diffAttr);
            rootNode.Tag = diffTreeItem;
            rootNode.ImageIndex = GetImageIndex(diffAttr.Icon);
            // The selected indices match the normal ones so a node keeps its icons when selected.
            rootNode.SelectedImageIndex = rootNode.ImageIndex;
            rootNode.StatusImageIndex = GetStatusImageIndex(diffAttr.Status);
            rootNode.SelectedStatusImageIndex = rootNode.StatusImageIndex;

            m_Tree.Nodes.Add(rootNode);

            return new AITreeNode(rootNode);
        }

        /// <summary>
        /// Show a node by expanding needed nodes and selecting the node.
        /// </summary>
        /// <param name="path">The path.</param>
        public void ShowNode(IList<DifferenceTreeItem> path)
        {
            if (path != null)
            {
                // This needs a root node from InsertRootNode, because index 0 does not exist in an
                // empty tree.
                System.Windows.Forms.TreeNode node = m_Tree.Nodes[0];
                System.Windows.Forms.TreeNode match = node;
                foreach (DifferenceTreeItem item in path)
                {
                    match = null;
                    // Each path item is searched among the siblings starting at node. If no
                    // sibling matches, node ends as null, later items find nothing, and the
                    // selection is left unchanged.
                    for (; node != null; node = node.NextNode)
                    {
                        DifferenceTreeItem compareItem = node.Tag as DifferenceTreeItem;
                        if (item.Equals(compareItem))
                        {
                            // The match is expanded first so that its children exist before node
                            // moves to the first of them for the next path item.
                            match = node;
                            ExpandNode(new AITreeNode(node));
                            if (node.FirstNode != null)
                            {
                                node = node.FirstNode;
                            }

                            break;
                        }
                    }
                }

                if (match != null)
                {
                    m_Tree.SelectedNode = match;
                }
            }
        }

        /// <summary>
        /// Expands a the given node with this children - whether the node is not null and still has children.
        /// </summary>
        /// <param name="node"></param>
        public void ExpandNode(AITreeNode node)
        {
            if (node == null)
            {
                return;
            }

            // cast back the Nodes
            System.Windows.Forms.TreeNode uiNode = node.TreeNode as System.Windows.Forms.TreeNode;

            // well, in fact the parent is already expanded. fine.
            if (uiNode == null || uiNode.Nodes.Count > 0)
            {
                // if it is a leaf, do nothing, just return
                return;
            }

            // cast back the item to DifferenceTreeItem
            DifferenceTreeItem diffTreeItem = uiNode.Tag as DifferenceTreeItem;

            // Without a RequestExpandInfo subscriber, or with a Tag that is not a
            // DifferenceTreeItem, no children are added.
            if (diffTreeItem != null && m_RequestExpandInfo != null)
            {
                // generate new EventArgs, containing the parent item to expand and a list where to save the child nodes to be generated
                TreeNodeExpandInfoEventArgs e = new TreeNodeExpandInfoEventArgs(diffTreeItem);
                m_RequestExpandInfo(this, e);

                // create node for each child, set properties and add to node list
                foreach (DifferenceTreeNodeAttributes childDiffAttr in e.ChildAttrs)
                {
                    System.Drawing.Color foreColor;
                    this.GetColors(childDiffAttr.Status, out foreColor);

                    DiffTreeNode childNode = new DiffTreeNode();
                    childNode.Text = childDiffAttr.ObjectName;

                    childNode.ForeColor = foreColor;
                    childNode.Tag = new DifferenceTreeItem(childDiffAttr);

                    childNode.ImageIndex = GetImageIndex(childDiffAttr.Icon);
                    childNode.SelectedImageIndex = childNode.ImageIndex;
                    childNode.StatusImageIndex = GetStatusImageIndex(childDiffAttr.Status);
                    childNode.SelectedStatusImageIndex = childNode.StatusImageIndex;

                    uiNode.Nodes.Add(childNode);
                }
            }
        }

        #endregion

        #region IDifferenceTreeControl Members

        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <value>The control.</value>
        public Control Control
        {
            get
            {
                return this;
            }
        }

        /// <summary>Gets the selected object item.</summary>
        /// <returns>
        /// diff object item
        /// </returns>
        public DifferenceTreeItem GetSelection()
        {
            if (m_Tree.SelectedNode != null)
            {
                return m_Tree.SelectedNode.Tag as DifferenceTreeItem;
            }
            else
            {
                return null;
            }
        }

        /// <summary>Occurs when the selection changed.</summary>
        public event EventHandler<TreeNodeSelectionEventArgs> SelectionChanged
        {
            add { m_SelectionChanged += value; }
            remove { m_SelectionChanged -= value; }
        }

        /// <summary>Occurs when [request expand info] is needed.</summary>
        public event EventHandler<TreeNodeExpandInfoEventArgs> RequestExpandInfo
        {
            add { this.m_RequestExpandInfo += value; }
            remove { this.m_RequestExpandInfo -= value; }
        }

        #endregion

        #region ISettingsClient Members

        /// <summary>Saves the settings.</summary>
        public void SaveSettings()
        {
        }

        #endregion

        #region Private

        /// <summary>
        /// Gets the colors.
        /// </summary>
        /// <param name="differenceStatus">The difference status.</param>
        /// <param name="foreColor">Color of the fore.</param>
        /// <returns>whether color is not null</returns>
        private bool GetColors(DifferenceStatus differenceStatus, out System.Drawing.Color foreColor)
        {
            bool isNotNull = true;
            switch (differenceStatus)
            {
                case DifferenceStatus.Identical:
                    foreColor = ParentView.TextColorIdentical;
                    break;
                case DifferenceStatus.IdenticalWithCoFlag:
                    foreColor = ParentView.TextColorIdenticalWithCoFlag;
                    break;
                case DifferenceStatus.Different:
                    foreColor = ParentView.TextColorDiff;
                    break;
                case DifferenceStatus.DifferentWithCoFlag:
                    foreColor = ParentView.TextColorDiffWithCoFlag;
                    break;
                case DifferenceStatus.AdditionalInA:
                    foreColor = ParentView.TextColorA;
                    break;
                case DifferenceStatus.AdditionalInB:
                    foreColor = ParentView.TextColorB;
                    break;
                default:
                    // An unknown status gets black text and a false result, and
                    // GetStatusImageIndex gives it -1.
                    foreColor = System.Drawing.Color.Black;
                    isNotNull = false;
                    break;
            }

            return isNotNull;
        }

        /// <summary>Handles the AfterSelect event of the Tree control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (m_SelectionChanged == null)
            {
                return;
            }

            // The event args carry null when the selected node's Tag is not a DifferenceTreeItem.
            m_SelectionChanged(sender, new TreeNodeSelectionEventArgs(e.Node.Tag as DifferenceTreeItem));
        }

        /// <summary>Handles the BeforeExpand event of the Tree control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewCancelEventArgs"/> instance containing the event data.</param>
        private void Tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // expand all direct node children
            foreach (TreeNode curNode in e.Node.Nodes)
            {
                // Children of every direct child are loaded before the expand completes, so each
                // child that has children already shows an expand glyph. A level is therefore
                // always loaded one step ahead of what is visible.
                this.ExpandNode(new AITreeNode(curNode));
            }
        }

        /// <summary>
        /// Gets the color index.
        /// </summary>
        /// <param name="differenceStatus">The difference status.</param>
        /// <returns>color index</returns>
        private int GetStatusImageIndex(Logic.Interfaces.DifferenceStatus differenceStatus)
        {
            // -1 stays for any status not listed below.
            int imageIndex = -1;
            switch (differenceStatus)
            {
                case DifferenceStatus.Identical:
                    imageIndex = 0;
                    break;
                case DifferenceStatus.IdenticalWithCoFlag:
                    imageIndex = 1;
                    break;
                case DifferenceStatus.Different:
                    imageIndex = 2;
                    break;
                case DifferenceStatus.DifferentWithCoFlag:
                    imageIndex = 3;
                    break;
                case DifferenceStatus.AdditionalInA:
                    imageIndex = 4;
                    break;
                case DifferenceStatus.AdditionalInB:
                    imageIndex = 5;
                    break;
            }

            return imageIndex;
        }

        /// <summary>
        /// Gets the index of the image.
        /// </summary>
        /// <param name="icon">The icon.</param>
        /// <returns>image index</returns>
        private int GetImageIndex(AIIcon icon)
        {
            // The key is the icon handle, so nodes sharing one AIIcon share one image list entry
            // instead of adding a copy per node.
            string key = icon.IntPtr.ToString();
            int index = m_Tree.ImageList.Images.IndexOfKey(key);

            if (index < 0)
            {
                // Count before Add is the index the new image gets, e.g. with 3 images the new one
                // lands at index 3.
                index = m_Tree.ImageList.Images.Count;
                m_Tree.ImageList.Images.Add(key, icon.Icon);
            }

            return index;
        }

        #endregion
    }
}
