using System.Windows.Forms;

namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// A folder node for a folder that does not exist yet (shown with the new-folder image).
    /// </summary>
    public class TreeNodeDirectoryVirtual : TreeNode
    {
        public TreeNodeDirectoryVirtual()
        {
            ImageIndex = 3;
            SelectedImageIndex = 3;
        }
    }
}
