// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Logic.Smart (outside host).
namespace Siemens.Automation.ObjectFrame.Logic.Smart
{
    public static partial class Logic { }
}
