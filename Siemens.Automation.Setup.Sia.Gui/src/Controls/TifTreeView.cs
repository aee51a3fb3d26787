/*
 * Exposes every node of a tree view to accessibility clients as one flat list of children of the
 * tree's accessible object, and fills in missing accessible names and descriptions across a
 * control hierarchy. The node list is rebuilt on every count or child request, so indices always
 * follow the tree's current contents.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    /// <summary>
    /// A tree view whose nodes are reachable by accessibility clients (UI automation, tests).
    /// </summary>
    public class TifTreeView : TreeView
    {
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new TifTreeViewAccessibleObject(this);
        }
    }

    /// <summary>
    /// The accessible object of a TifTreeView: its children are all nodes, in display order.
    /// </summary>
    public class TifTreeViewAccessibleObject : Control.ControlAccessibleObject
    {
        private readonly TreeView m_TreeView;

        public TifTreeViewAccessibleObject(TreeView treeView) : base(treeView)
        {
            m_TreeView = treeView;
        }

        public List<TreeNode> AllNodes
        {
            get
            {
                List<TreeNode> nodes = new List<TreeNode>();
                Collect(m_TreeView.Nodes, nodes);
                return nodes;
            }
        }

        /// <summary>
        /// Pre-order walk of collapsed and expanded nodes alike: roots A (children B, C) and D give
        /// A, B, C, D.
        /// </summary>
        private static void Collect(TreeNodeCollection collection, List<TreeNode> nodes)
        {
            foreach (TreeNode node in collection)
            {
                nodes.Add(node);
                Collect(node.Nodes, nodes);
            }
        }

        public override int GetChildCount()
        {
            // Walks the whole tree on each call, so the cost grows with the node count.
            return AllNodes.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            List<TreeNode> nodes = AllNodes;
            // An out-of-range index gives null instead of throwing.
            if (index < 0 || index >= nodes.Count)
            {
                return null;
            }
            // Only TifTreeNode entries have an accessible object here; nodes of other types count
            // as children but return null.
            TifTreeNode node = nodes[index] as TifTreeNode;
            return node != null ? node.AccessibleObject : null;
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.Outline; }
        }
    }

    /// <summary>
    /// Gives the controls of a window accessible names and descriptions, so that accessibility
    /// clients can find them.
    /// </summary>
    public static class TifLib
    {
        public static void SetAccessibleDescriptions(Control control)
        {
            if (control == null)
            {
                return;
            }
            // Names set earlier are kept; only empty ones take the control's Name.
            if (string.IsNullOrEmpty(control.AccessibleName))
            {
                control.AccessibleName = control.Name;
            }
            if (string.IsNullOrEmpty(control.AccessibleDescription) && !string.IsNullOrEmpty(control.Text))
            {
                control.AccessibleDescription = control.Text;
            }
            // Recursion reaches controls nested at any depth inside containers.
            foreach (Control child in control.Controls)
            {
                SetAccessibleDescriptions(child);
            }
        }
    }
}
