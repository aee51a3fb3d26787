// Stand-in for the engineering platform's Siemens.Automation.Plugins.ApplicationTest.Runtime.Interface (outside host).
namespace Siemens.Automation.Plugins.ApplicationTest.Runtime.Interface
{
    public static partial class ERuntimeErrorCode { }
}
