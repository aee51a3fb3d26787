using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.Automation.Edd.BaseUI.Controls.SubControls
{
    /// <summary>
    /// Tree view for TriStateTreeNodes. A click on a node's state image, or the space key on the
    /// selected node, moves the node to its next state, passes it to the children and updates the
    /// parents. AfterCheck is raised for the node and each of its descendants.
    /// </summary>
    [Designer(typeof(TriStateTreeViewDesigner))]
    public class TriStateTreeView : TreeView
    {
        /// <summary>
        /// Flat look of the drop-down lists.
        /// </summary>
        public void StylePE()
        {
            this.BorderStyle = BorderStyle.None;
            this.FullRowSelect = true;
            this.HotTracking = true;
            this.ShowNodeToolTips = true;
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Button == MouseButtons.Left && this.HitTest(e.Location).Location == TreeViewHitTestLocations.StateImage)
            {
                this.ChangeState(e.Node, TreeViewAction.ByMouse);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Space && this.SelectedNode != null)
            {
                this.ChangeState(this.SelectedNode, TreeViewAction.ByKeyboard);
            }
        }

        private void ChangeState(TreeNode node, TreeViewAction action)
        {
            TriStateTreeNode triNode = node as TriStateTreeNode;
            if (triNode == null || node.StateImageIndex < 0)
            {
                return;
            }
            TreeViewCancelEventArgs args = new TreeViewCancelEventArgs(node, false, action);
            this.OnBeforeCheck(args);
            if (args.Cancel)
            {
                return;
            }
            ((IStateTreeNode)triNode).UpdateState(args);
            if (args.Cancel)
            {
                return;
            }
            if (triNode.CheckState == CheckState.Checked)
            {
                triNode.CheckDeep();
                if (triNode.HasJustCheckedSiblings())
                    triNode.CheckParent();
                else
                    triNode.IndeterminateParent();
            }
            else
            {
                triNode.UncheckDeep();
                if (triNode.HasJustUncheckedSiblings())
                    triNode.UncheckParent();
                else
                    triNode.IndeterminateParent();
            }
            this.RaiseAfterCheck(node, action);
        }

        private void RaiseAfterCheck(TreeNode node, TreeViewAction action)
        {
            this.OnAfterCheck(new TreeViewEventArgs(node, action));
            foreach (TreeNode child in node.Nodes)
            {
                this.RaiseAfterCheck(child, action);
            }
        }
    }
}
