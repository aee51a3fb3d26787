// Stand-in for the engineering platform's Siemens.Automation.UI.Theming (outside host).
namespace Siemens.Automation.UI.Theming
{
    public partial class Theme { }
    public partial class ThemeFont { }
}
