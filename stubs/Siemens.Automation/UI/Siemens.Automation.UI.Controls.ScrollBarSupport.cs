// Stand-in for the engineering platform's Siemens.Automation.UI.Controls.ScrollBarSupport (outside host).
namespace Siemens.Automation.UI.Controls.ScrollBarSupport
{
    public partial class ScrollBarEventArgs : System.EventArgs { }
}
