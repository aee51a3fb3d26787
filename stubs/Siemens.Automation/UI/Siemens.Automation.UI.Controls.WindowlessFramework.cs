// Stand-in for the engineering platform's Siemens.Automation.UI.Controls.WindowlessFramework (outside host).
namespace Siemens.Automation.UI.Controls.WindowlessFramework
{
    public partial class HostElement { }
    public partial class UIElement { }
    public partial class UIElementToolTipInfoEventArgs : System.EventArgs { }
}
