// Stand-in for the engineering platform's Siemens.Automation.Basics.Goto (outside host).
namespace Siemens.Automation.Basics.Goto
{
    public static partial class StandardLocationNavigator { }
    public partial class StandardLocationNavigatorData { }
}
