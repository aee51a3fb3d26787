using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Helper
{
    /// <summary>
    /// A list box that lets its parent's background show through.
    /// </summary>
    public class ListBoxTransparent : ListBox
    {
        public ListBoxTransparent(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
    }
}
