// Stand-in for the engineering platform's Siemens.Automation.Multiuser (outside host).
namespace Siemens.Automation.Multiuser
{
    public static partial class ThreadContext { }
}
