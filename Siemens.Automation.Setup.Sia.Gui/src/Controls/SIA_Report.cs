/*
 * Gives tree nodes their own accessibility objects. TifTreeNode pairs each node with a
 * TifTreeNodeAccessibleObject, hands it the node and the owning ProductTree through Initialize,
 * and forwards its IAccessible members to that object. The accessible object reads state, bounds,
 * default action and neighbours from the live TreeNode each time it is asked, so it has to be
 * initialized before any of these members are used. Sibling, parent and child navigation returns
 * the neighbour node's accessible object. Next and Previous instead go by index through the tree
 * view's accessibility object. The namespace also holds TextWithOneIcon, a user control that lays
 * out an icon with a text label to its right, with a tool tip for each.
 */
namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    /// <summary>
    /// Accessible counterpart of one TifTreeNode, exposed as an outline item whose properties are
    /// computed from the node on every call.
    /// </summary>
    public class TifTreeNodeAccessibleObject : System.Windows.Forms.AccessibleObject
    {
        /// <summary>
        /// Set only by Initialize; nearly every member dereferences it, so they throw
        /// NullReferenceException until Initialize has run.
        /// </summary>
        private TifTreeNode m_Node;
        /// <summary>
        /// Only handed back through ParentTree; no member of this class reads it.
        /// </summary>
        private ProductTree m_ParentTree;
        /// <summary>
        /// Backing store for Name; TifTreeNode fills it from its accessibleName argument.
        /// </summary>
        private string m_Name;

        public TifTreeNode TifNode
        {
            get
            {
                return m_Node;
            }
        }
        public ProductTree ParentTree
        {
            get
            {
                return m_ParentTree;
            }
        }

        /// <summary>
        /// Leaves node and tree unset; the TifTreeNode constructor supplies them through
        /// Initialize.
        /// </summary>
        public TifTreeNodeAccessibleObject()
            : base()
        {
        }

        /// <summary>
        /// TifTreeNode calls this from its constructor before it sets Name.
        /// </summary>
        public void Initialize(TifTreeNode nod, ProductTree parentTree)
        {
            m_Node = nod;
            m_ParentTree = parentTree;
        }

        /// <summary>
        /// Index of the node in the AllNodes list of the tree view's accessibility object, or -1
        /// when that object is not a TifTreeViewAccessibleObject.
        /// </summary>
        public int GetNodeId()
        {
            TifTreeViewAccessibleObject parent = m_Node.TreeView.AccessibilityObject as TifTreeViewAccessibleObject;
            if (parent != null)
                return parent.AllNodes.IndexOf(m_Node);
            else
                return -1;
        }
        /// <summary>
        /// Up and Down move between siblings, Left goes to the parent and Right to the first child,
        /// each returning that node's accessible object, or null when there is no such neighbour or
        /// it is not a TifTreeNode.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            switch (navdir)
            {
                case AccessibleNavigation.Down:
                    {
                        // NextNode is the next sibling only, so Down on the last child of a level
                        // returns null rather than entering the next branch.
                        TifTreeNode nodeNext = m_Node.NextNode as TifTreeNode;
                        if (nodeNext != null)
                            return nodeNext.AccessibleObject;
                        else
                            return null;
                    }
                case AccessibleNavigation.Up:
                    {
                        TifTreeNode nodePrev = m_Node.PrevNode as TifTreeNode;
                        if (nodePrev != null)
                            return nodePrev.AccessibleObject;
                        else
                            return null;
                    }
                case AccessibleNavigation.Left:
                    {
                        TifTreeNode nodeParent = m_Node.Parent as TifTreeNode;
                        if (nodeParent != null)
                            return nodeParent.AccessibleObject;
                        else
                            return null;
                    }
                case AccessibleNavigation.Right:
                    {
                        if (m_Node.Nodes != null && m_Node.Nodes.Count > 0)
                        {
                            // Only the first child is offered; the others are reached from it with
                            // Down.
                            TifTreeNode nodeChild = m_Node.Nodes[0] as TifTreeNode;
                            if (nodeChild != null)
                                return nodeChild.AccessibleObject;
                        }

                        return null;
                    }
                // Next and Previous use the flat index from GetNodeId: a node at index 4 yields
                // child 5 of the tree's accessibility object for Next and child 3 for Previous.
                case AccessibleNavigation.Next:
                    return m_Node.TreeView.AccessibilityObject.GetChild(this.GetNodeId() + 1);

                case AccessibleNavigation.Previous:
                    return m_Node.TreeView.AccessibilityObject.GetChild(this.GetNodeId() - 1);

                default:
                    return null;
            }

        }

        public override string Value
        {
            get
            {
                // Reports the node's depth as text: a root node gives "0" and its child gives "1".
                return m_Node.Level.ToString();
            }

            set
            {
                //  dummy
            }
        }

        public override string DefaultAction
        {
            get
            {
                // A leaf has no default action, so null is returned; for a parent node the action
                // names the opposite of its current expansion.
                if (m_Node.Nodes.Count > 0)
                {
                    if (m_Node.IsExpanded)
                    {
                        return "Collapse";
                    }
                    else
                    {
                        return "Expand";
                    }
                }
                else return null;
            }
        }

        /// <summary>
        /// Carries out what DefaultAction announces: toggles expansion of a node with children and
        /// does nothing for a leaf.
        /// </summary>
        public override void DoDefaultAction()
        {
            if (m_Node.Nodes.Count > 0)
            {
                if (m_Node.IsExpanded)
                {
                    m_Node.Collapse();
                }
                else
                {
                    m_Node.Expand();
                }
            }
        }

        public override AccessibleStates State
        {
            get
            {
                // Every node is at least Selectable. A visible node adds Expanded or Collapsed
                // when it has children, and Selected when selected. A hidden node only adds
                // Invisible, so a selected node scrolled out of view or inside a collapsed branch
                // reports Selectable | Invisible.
                AccessibleStates iRetStates = AccessibleStates.Selectable;
                if (m_Node.IsVisible)
                {
                    if (m_Node.Nodes.Count > 0)
                    {
                        if (m_Node.IsExpanded)
                        {
                            iRetStates |= AccessibleStates.Expanded;
                        }
                        else
                        {
                            iRetStates |= AccessibleStates.Collapsed;
                        }
                    }

                    if (m_Node.IsSelected)
                    {
                        iRetStates |= AccessibleStates.Selected;

                        // Focused is added only while the tree view itself has focus, not merely
                        // because the node is selected.
                        if (m_Node.TreeView.Focused)
                        {
                            iRetStates |= AccessibleStates.Focused;
                        }
                    }
                }
                else
                {
                    iRetStates |= AccessibleStates.Invisible;
                }

                return iRetStates;
            }
        }

        /// <summary>
        /// Reports no children; nested nodes are reached through Navigate or through the tree
        /// view's accessibility object.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            return null;
        }

        public override int GetChildCount()
        {
            return 0;
        }
        public override System.Drawing.Rectangle Bounds
        {
            get
            {
                // Node bounds are in tree-view client coordinates; only the top-left corner is
                // converted to screen coordinates, and the size is kept as it is.
                Point rectLeftTop = m_Node.TreeView.PointToScreen(new Point(m_Node.Bounds.Left, m_Node.Bounds.Top));
                return new Rectangle(rectLeftTop, m_Node.Bounds.Size);
            }
        }
        public override string Description
        {
            get
            {
                // A node with text "Tools" is described as "Text=Tools".
                return string.Format("Text={0}", m_Node.Text);
            }
        }
        /// <summary>
        /// The tree view's accessibility object is the parent even for nested nodes; the parent
        /// node is reached with Left instead.
        /// </summary>
        public override AccessibleObject Parent
        {
            get
            {
                return m_Node.TreeView.AccessibilityObject;
            }
        }
        public override string Name
        {
            get
            {
                return m_Name;
            }

            set
            {
                m_Name = value;
            }
        }
        public override AccessibleRole Role
        {
            get
            {
                return System.Windows.Forms.AccessibleRole.OutlineItem;
            }
        }

    }

    /// <summary>
    /// Tree node that carries its own accessibility object and implements IAccessible by passing
    /// each call on to it.
    /// </summary>
    public class TifTreeNode: TreeNode, Accessibility.IAccessible
    {
        /// <summary>
        /// Same instance as m_Iface, kept with its concrete type for AccessibleObject, Name and
        /// Role.
        /// </summary>
        private TifTreeNodeAccessibleObject m_AccObject;
        /// <summary>
        /// The accessible object seen through IAccessible; every forwarded call below goes through
        /// it.
        /// </summary>
        private Accessibility.IAccessible m_Iface;

        public AccessibleObject AccessibleObject
        {
            get
            {
                return m_AccObject;
            }
        }

        /// <summary>
        /// The caller supplies the accessible object and it is bound to this node here; passing it
        /// to a second node would rebind it to that node.
        /// </summary>
        public TifTreeNode(TifTreeNodeAccessibleObject accObject, string accessibleName, ProductTree parentTree)
            : base()
        {
            m_AccObject = accObject;
            m_Iface = m_AccObject;
            m_AccObject.Initialize(this, parentTree);
            m_AccObject.Name = accessibleName;
        }
        #region IAccessible members

        /// <summary>
        /// The setter passes child id 0, which in MSAA addresses the object itself, so the name
        /// lands in the accessible object's Name.
        /// </summary>
        public string AccessibleName { get { return m_AccObject.Name; } set { set_accName(0, value); } }
        public AccessibleRole AccessibleRole { get { return m_AccObject.Role; } }

        public int accChildCount { get { return m_Iface.accChildCount; } }

        public void accDoDefaultAction(object varChild)
        { m_Iface.accDoDefaultAction(varChild); }

        public object accFocus { get { return m_Iface.accFocus; } }

        public object accHitTest(int xLeft, int yTop)
        { return m_Iface.accHitTest(xLeft, yTop); }

        public void accLocation(out int pxLeft, out int pyTop, out int pcxWidth, out int pcyHeight, object varChild)
        { m_Iface.accLocation(out pxLeft, out pyTop, out pcxWidth, out pcyHeight, varChild); }

        public object accNavigate(int navDir, object varStart)
        { return m_Iface.accNavigate(navDir, varStart); }

        public object accParent { get { return m_Iface.accParent; } }

        public void accSelect(int flagsSelect, object varChild)
        { m_Iface.accSelect(flagsSelect, varChild); }

        public object accSelection { get { return m_Iface.accSelection; } }

        public object get_accChild(object varChild)
        { return m_Iface.get_accChild(varChild); }

        public string get_accDefaultAction(object varChild)
        { return m_Iface.get_accDefaultAction(varChild); }

        public string get_accDescription(object varChild)
        { return m_Iface.get_accDescription(varChild); }

        public string get_accHelp(object varChild)
        { return m_Iface.get_accHelp(varChild); }

        public int get_accHelpTopic(out string pszHelpFile, object varChild)
        { return m_Iface.get_accHelpTopic(out pszHelpFile, varChild); }

        public string get_accKeyboardShortcut(object varChild)
        { return m_Iface.get_accKeyboardShortcut(varChild); }

        public string get_accName(object varChild)
        { return m_Iface.get_accName(varChild); }

        public object get_accRole(object varChild)
        { return m_Iface.get_accRole(varChild); }

        public object get_accState(object varChild)
        { return m_Iface.get_accState(varChild); }

        public string get_accValue(object varChild)
        {
            return m_Iface.get_accValue(varChild); 
        }

        public void set_accName(object varChild, string pszName)
        { m_Iface.set_accName(varChild, pszName); }

        public void set_accValue(object varChild, string pszValue)
            {
                m_Iface.set_accValue(varChild, pszValue);
            }

        #endregion
    }
}


namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// This user control can represent information that consists of a text with an icon and an additional icon to the right.
    /// </summary>
    public class TextWithOneIcon : UserControl, IEquatable<TextWithOneIcon>
    {
        #region member 

        /// <summary>
        /// Only handed back through CurrentResources; nothing in this control reads it.
        /// </summary>
        private Siemens.Automation.Setup.Sia.Gui.Environ.Ressources m_CurrResources;

        /// <summary>
        /// A public data container to give the possibility to attach some custom data to the control.
        /// </summary>
        public Object Data;

        /// <summary>
        /// Owns both tool tips, so disposing it in Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_lblTextBesideIcon;
        private System.Windows.Forms.ToolTip m_ToolTipTextBesideIcon;
        private System.Windows.Forms.ToolTip m_ToolTipIcon;
        private System.Windows.Forms.PictureBox m_picIcon;

        #endregion


        #region constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public TextWithOneIcon()
        {
            InitializeComponent();
        }
        #endregion

        #region public properties
        /// <summary>
        /// This property can be used to find a certain control if it is within an array of user-controls.
        /// Can be useful when the array order of the controls is changed dynamically while the list of controls
        /// remains the same.
        /// </summary>
        public Int32 ChildLevel { get; set; }

        /// <summary>
        /// Set this true to load a font style into the main text that represents an active control.
        /// </summary>
        public Boolean Active
        {
            set
            {
                if (value == true)
                {
                    // The new Font copies family and size from the current one and changes only
                    // the style.
                    m_lblTextBesideIcon.Font = new Font(m_lblTextBesideIcon.Font, FontStyle.Bold);
                }
                else
                {
                    m_lblTextBesideIcon.Font = new Font(m_lblTextBesideIcon.Font, FontStyle.Regular);
                }
            }
        }

        /// <summary>
        /// The main text visualized with the control.
        /// </summary>
        public String Txt
        {
            set
            {
                m_lblTextBesideIcon.Text = value;
                // The tool tip repeats the label text, so the same text appears on hover.
                this.m_ToolTipTextBesideIcon.SetToolTip(m_lblTextBesideIcon, value);
            }
            get
            {
                return m_lblTextBesideIcon.Text;
            }
        }

        /// <summary>
        /// Be sure to assign the resources ASAP when creating instances of this control.
        /// </summary>
        public Siemens.Automation.Setup.Sia.Gui.Environ.Ressources CurrentResources
        {
            set
            {
                // Null is ignored, so once resources are set they cannot be cleared through this
                // property.
                if (value != null)
                {
                    m_CurrResources = value;
                }
            }
            get
            {
                return m_CurrResources;
            }
        }

        /// <summary>
        /// The current icon visualized with this control.
        /// </summary>
        public Image Icon
        {
            set
            {
                // Drawn as a background image with layout None, so the image appears unscaled from
                // the top-left corner of the 19x16 box.
                m_picIcon.BackgroundImage = value;
            }
            get
            {
                return m_picIcon.BackgroundImage;
            }
        }

        /// <summary>
        /// You can specify here the tool-tip text that shows up as soon as the user hovers the mouse-pointer over the icon.
        /// </summary>
        public String IconToolTip
        {
            set
            {
                this.m_ToolTipIcon.SetToolTip(m_picIcon, value);
            }
        }
        #endregion

        #region event-handling methods
        /// <summary>
        /// Wired to the label's TextChanged. It pins the icon at the origin and puts the label
        /// directly to its right: an icon width of 19 places the label at x=19, y=0, replacing the
        /// designer position 23,3 at the first text change.
        /// </summary>
        void m_SomeSizeChanged(object sender, EventArgs e)
        {
            if (m_picIcon != null)
            {
                m_picIcon.Location = new Point(0, 0);
                if (m_lblTextBesideIcon != null)
                {
                    m_lblTextBesideIcon.Location = new Point(m_picIcon.Location.X + m_picIcon.Width, 0);
                }
            }
        }
        #endregion

        #region IEquatable<TextWithOneIcon> Members

        /// <summary>
        /// Two controls count as equal when their Name values match, whatever their text or icon.
        /// </summary>
        public bool Equals(TextWithOneIcon other)
        {
            return this.Name == other.Name;
        }

        #endregion

        /// <summary>
        /// Disposing components also releases the two tool tips it contains.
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
        /// Designer layout with the label at 23,3 and a 19x16 icon at the origin; the label's
        /// TextChanged is hooked to m_SomeSizeChanged here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_lblTextBesideIcon = new System.Windows.Forms.Label();
            this.m_ToolTipTextBesideIcon = new System.Windows.Forms.ToolTip(this.components);
            this.m_ToolTipIcon = new System.Windows.Forms.ToolTip(this.components);
            this.m_picIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblTextBesideIcon
            // 
            this.m_lblTextBesideIcon.AutoSize = true;
            this.m_lblTextBesideIcon.Location = new System.Drawing.Point(23, 3);
            this.m_lblTextBesideIcon.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblTextBesideIcon.Name = "m_lblTextBesideIcon";
            this.m_lblTextBesideIcon.Size = new System.Drawing.Size(81, 13);
            this.m_lblTextBesideIcon.TabIndex = 0;
            this.m_lblTextBesideIcon.Text = "TextBesideIcon";
            this.m_lblTextBesideIcon.TextChanged += new System.EventHandler(this.m_SomeSizeChanged);
            // 
            // m_picIcon
            // 
            this.m_picIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.m_picIcon.Location = new System.Drawing.Point(0, 0);
            this.m_picIcon.Margin = new System.Windows.Forms.Padding(0);
            this.m_picIcon.Name = "m_picIcon";
            this.m_picIcon.Size = new System.Drawing.Size(19, 16);
            this.m_picIcon.TabIndex = 0;
            this.m_picIcon.TabStop = false;
            // 
            // TextWithOneIcon
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_picIcon);
            this.Controls.Add(this.m_lblTextBesideIcon);
            this.Name = "TextWithOneIcon";
            this.Size = new System.Drawing.Size(227, 16);
            ((System.ComponentModel.ISupportInitialize)(this.m_picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
