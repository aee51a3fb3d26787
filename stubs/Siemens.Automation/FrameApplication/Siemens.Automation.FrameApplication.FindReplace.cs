// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.FindReplace (outside host).
namespace Siemens.Automation.FrameApplication.FindReplace
{
    public partial class FindReplaceDataContainerBase { }
}
