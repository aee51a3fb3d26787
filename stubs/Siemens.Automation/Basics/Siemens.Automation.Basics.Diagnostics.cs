// Stand-in for the engineering platform's Siemens.Automation.Basics.Diagnostics (outside host).
namespace Siemens.Automation.Basics.Diagnostics
{
    public partial class CoreAssert { }
}
