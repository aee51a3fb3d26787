/*
 * Lets a tree node update its own state from the arguments of a cancelable TreeView event.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Siemens.Automation.Edd.BaseUI.Controls.DiagramControl;

namespace Siemens.Automation.Edd.BaseUI.Controls.SubControls
{
    public interface IStateTreeNode
    {
        void UpdateState(TreeViewCancelEventArgs e);
    }
}
