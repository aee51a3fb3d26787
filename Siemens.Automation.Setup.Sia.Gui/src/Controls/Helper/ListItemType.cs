/*
 * Names the kinds of list entries: header, row, and vertical margin title and item.
 */
using Siemens.Automation.Setup.Sia.Gui.Controls.Helper;
using System.Windows.Forms;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Helper
{
    public enum ListItemType
    {
        Header,
        Row,
        MarginTitleVertical,
        MarginItemVertical
    };
}
