using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.AutomationInterface.UI.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
    /// <summary>
    /// Summary description for DifferenceViewer.
    /// </summary>
    public class DifferenceViewerControl : UserControl, IDifferenceViewerControl
    {
        Settings m_Settings;
        Color m_TextColorIdentical;
        Color m_TextColorA;
        Color m_TextColorB;
        Color m_TextColorDiff;
        Color m_TextColorIdenticalWithCoFlag;
        Color m_TextColorDiffWithCoFlag;

        private IDifferenceTreeControl m_TreeControl;
        private IDifferenceListControl m_ListControl;

        private System.Windows.Forms.Splitter splitter1;
        private System.ComponentModel.IContainer components;

        private ViewerInfo m_ViewerInfo;

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool Identical
        {
            get { return true; }
        }

        /// <summary>
        /// Defines the color for the text of identical items in list view.
        /// </summary>
        public Color TextColorIdentical { get { return m_TextColorIdentical; } }

        /// <summary>
        /// Defines the color for the text of items in list view that are only present in working context of project A.
        /// </summary>
        public Color TextColorA { get { return m_TextColorA; } }

        /// <summary>
        /// Defines the color for the text of items in list view that are only present in working context of project B.
        /// </summary>
        public Color TextColorB { get { return m_TextColorB; } }

        /// <summary>
        /// Defines the color for the text of different items in list view.
        /// </summary>
        public Color TextColorDiff { get { return m_TextColorDiff; } }

        /// <summary>
        /// Defines the color for the text of identical items with change-only flag in list view.
        /// </summary>
        public Color TextColorIdenticalWithCoFlag { get { return m_TextColorIdenticalWithCoFlag; } }

        /// <summary>
        /// Defines the color for the text of different items with change-only flag in list view.
        /// </summary>
        public Color TextColorDiffWithCoFlag { get { return m_TextColorDiffWithCoFlag; } }

        public Control Control { get { return this; } }

        // ---------------------------
        //  Constructors / Destructors
        // ---------------------------

        public DifferenceViewerControl()
        {
            new UIServiceProvider();
            m_Settings = new Settings();
            m_ViewerInfo = null;
            m_bInitialized = false;
            // Colours are loaded in the constructor, so the colour properties are valid before any
            // tree or list part exists.
            InitColors();
        }

        #region Private Functions

        private bool m_bInitialized;

        /// <summary>
        /// Builds the tree and list parts from ViewerInfo, or uses the built-in controls when it or
        /// its class entry is null. A plug-in assembly is loaded from AssemblyName once and cached
        /// on the class entry. ClassName must name a type in it that implements the interface and
        /// has a parameterless constructor, because the instance is used without a null check. The
        /// Fill list is added before the Left tree so that docking lays it out last and it takes
        /// the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            // tree view
            if (this.m_ViewerInfo == null || this.m_ViewerInfo.TreeClass == null)
            {
                this.m_TreeControl = new DifferenceTreeControl();
            }
            else
            {
                if (this.m_ViewerInfo.TreeClass.Assembly == null)
                    this.m_ViewerInfo.TreeClass.Assembly = System.Reflection.Assembly.LoadFile(this.m_ViewerInfo.TreeClass.AssemblyName);
                this.m_TreeControl = this.m_ViewerInfo.TreeClass.Assembly.CreateInstance(this.m_ViewerInfo.TreeClass.ClassName) as IDifferenceTreeControl;
            }

            // list view
            if (this.m_ViewerInfo == null || this.m_ViewerInfo.ListClass == null)
            {
                this.m_ListControl = new DifferenceListControl();
            }
            else
            {
                if (this.m_ViewerInfo.ListClass.Assembly == null)
                    this.m_ViewerInfo.ListClass.Assembly = System.Reflection.Assembly.LoadFile(this.m_ViewerInfo.ListClass.AssemblyName);
                this.m_ListControl = this.m_ViewerInfo.ListClass.Assembly.CreateInstance(this.m_ViewerInfo.ListClass.ClassName) as IDifferenceListControl;
            }

            this.splitter1 = new System.Windows.Forms.Splitter();
            this.SuspendLayout();

            // 
            // m_Left_Control
            // 
            this.m_TreeControl.Control.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_TreeControl.Control.Location = new System.Drawing.Point(0, 24);
            this.m_TreeControl.Control.Name = "m_LeftControl";
            this.m_TreeControl.Control.Size = new System.Drawing.Size(200, 468);
            this.m_TreeControl.Control.TabIndex = 0;

            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(200, 24);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 468);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;

            // 
            // m_Right_Control
            // 
            this.m_ListControl.Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ListControl.Control.Location = new System.Drawing.Point(203, 24);
            this.m_ListControl.Control.Name = "m_RightControl";
            this.m_ListControl.Control.Size = new System.Drawing.Size(687, 468);
            this.m_ListControl.Control.TabIndex = 2;

            // 
            // DifferenceViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_ListControl.Control);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.m_TreeControl.Control);
            this.Name = "DifferenceViewer";
            this.Size = new System.Drawing.Size(890, 492);
            this.ResumeLayout(false);
            this.PerformLayout();

            splitter1.SplitPosition = (int)m_Settings.GetValue(
                                         "ViewSeparator", splitter1.SplitPosition);

            m_bInitialized = true;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Closing is raised before the settings are saved and before the base control is
            // disposed.
            if (Closing != null)
            {
                Closing(this, new EventArgs());
            }

            // SaveSettings reads splitter1 and m_ListControl, which stay null until
            // InitializeComponent has run.
            if (m_bInitialized)
                SaveSettings();

            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The second argument is the value used when no setting is stored. The stored value is
        /// cast to Color.
        /// </summary>
        private void InitColors()
        {
            this.m_TextColorA = (Color)m_Settings.GetValue("ColorA", Color.Blue);
            this.m_TextColorB = (Color)m_Settings.GetValue("ColorB", Color.Green);
            this.m_TextColorDiff = (Color)m_Settings.GetValue("ColorDiff", Color.Red);
            this.m_TextColorDiffWithCoFlag = (Color)m_Settings.GetValue("ColorDiffCo", Color.DarkRed);
            this.m_TextColorIdentical = (Color)m_Settings.GetValue("ColorIdentical", Color.Gray);
            this.m_TextColorIdenticalWithCoFlag = (Color)m_Settings.GetValue("ColorIdenticalCo", Color.Black);

        }

        /// <summary>
        /// Call only after InitializeComponent. The list part saves first, and Save runs after
        /// every SetValue so that all values are written.
        /// </summary>
        private void SaveSettings()
        {
            m_Settings.SetValue("ViewSeparator", splitter1.SplitPosition);

            m_Settings.SetValue("ColorA", this.m_TextColorA);
            m_Settings.SetValue("ColorB", this.m_TextColorB);
            m_Settings.SetValue("ColorDiff", this.m_TextColorDiff);
            m_Settings.SetValue("ColorDiffCo", this.m_TextColorDiffWithCoFlag);
            m_Settings.SetValue("ColorIdentical", this.m_TextColorIdentical);
            m_Settings.SetValue("ColorIdenticalCo", this.m_TextColorIdenticalWithCoFlag);

            m_ListControl.SaveSettings();
            m_Settings.Save();
            return;
        }
        #endregion // Private Functions
        #region Public Functions

        /// <summary>
        /// Sets the information for the viewer object and builds the tree and list controls from it.
        /// </summary>
        public ViewerInfo ViewerInfo
        {
            set
            {
                this.m_ViewerInfo = value;
                this.InitializeComponent();
            }
        }

        /// <summary>
        /// Sets all node information (name, description etc.) in list control.
        /// </summary>
        /// <param name="workingContext">the working context for which to display the information in the list control</param>
        /// <param name="actItem">the tree item of the node</param>
        /// <param name="diffAttrs">list of XML diff objects that describe the difference</param>
        /// <param name="diffNodeAttrs">list of node differences between 2 nodes</param>
        public void DisplayNodeInList(IAutomationWorkingContext workingContext, DifferenceTreeItem actItem,
                                    IList<DifferenceAttributes> diffAttrs, IList<DifferenceTreeNodeAttributes> diffNodeAttrs)
        {
            m_ListControl.DisplayNode(actItem, workingContext, diffAttrs, diffNodeAttrs);
        }

        public void ExpandTreeNode(AITreeNode node)
        {
            if (node != null)
            {
                m_TreeControl.ExpandNode(node);
                // The node is also expanded directly when its TreeNode is a Windows Forms
                // TreeNode.
                TreeNode tNode = node.TreeNode as TreeNode;
                if (tNode != null)
                {
                    tNode.Expand();
                }
            }
        }

        public DifferenceTreeItem GetTreeSelection()
        {
            return m_TreeControl.GetSelection();
        }

        public AITreeNode InsertRootNode(IAutomationWorkingContext workingContext, DifferenceTreeNodeAttributes diffAttr)
        {
            // Without an earlier ViewerInfo, this builds the built-in tree and list parts.
            if (m_bInitialized == false)
                this.InitializeComponent();

            return m_TreeControl.InsertRootNode(diffAttr);
        }

        /// <summary>
        /// The Control with the list view of the differences.
        /// </summary>
        public Control ListControl
        {
            // Null until InitializeComponent has run; the same holds for TreeControl.
            get { return m_ListControl.Control; }
        }

        /// <summary>
        /// Saves the user setting.
        /// </summary>
        void IDifferenceViewerControl.SaveSettings()
        {
            // The tree part's settings are saved only here, never from Dispose.
            m_ListControl.SaveSettings();
            m_TreeControl.SaveSettings();
            SaveSettings();
        }

        /// <summary>
        /// Shows the tree node at the end of the given path.
        /// </summary>
        /// <param name="path">path of tree items leading to the node to show</param>
        public void ShowTreeNode(IList<DifferenceTreeItem> path)
        {
            m_TreeControl.ShowNode(path);
        }

        /// <summary>
        /// The Control with the tree view of the differences.
        /// </summary>
        public Control TreeControl
        {
            get { return m_TreeControl.Control; }
        }

        #endregion // Public Functions

        #region Events

        public event EventHandler Closing;

        /// <summary>
        /// The event handler for selection changes.
        /// </summary>
        public event EventHandler<TreeNodeSelectionEventArgs> TreeSelectionChanged
        {
            // Both events forward to the tree part, so handlers can only be attached after
            // ViewerInfo is set or InsertRootNode has run.
            add { this.m_TreeControl.SelectionChanged += value; }
            remove { this.m_TreeControl.SelectionChanged -= value; }
        }

        /// <summary>
        /// Event handler for requested acts
        /// </summary>
        public event EventHandler<TreeNodeExpandInfoEventArgs> RequestTreeExpandInfo
        {
            add { this.m_TreeControl.RequestExpandInfo += value; }
            remove { this.m_TreeControl.RequestExpandInfo -= value; }
        }

        #endregion //Events

        #region Private Methods

        private DifferenceTreeItem GetActTreeItem()
        {
            DifferenceTreeItem actItem = this.m_TreeControl.GetSelection();
            // An empty item stands in for "no selection", so callers never get null.
            if (actItem == null)
                actItem = new DifferenceTreeItem();
            return actItem;
        }

        #endregion
    }
}
