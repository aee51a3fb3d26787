// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.ObjectSelector (outside host).
namespace Siemens.Automation.FrameApplication.ObjectSelector
{
    public partial interface IObjectSelectorControl { }
    public partial interface IObjectSelectorSessionState { }
    public static partial class ObjectSelectorControlFactory { }
}
