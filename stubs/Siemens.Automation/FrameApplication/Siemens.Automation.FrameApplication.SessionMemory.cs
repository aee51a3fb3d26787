// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.SessionMemory (outside host).
namespace Siemens.Automation.FrameApplication.SessionMemory
{
    public static partial class SessionMemoryHelper { }
}
