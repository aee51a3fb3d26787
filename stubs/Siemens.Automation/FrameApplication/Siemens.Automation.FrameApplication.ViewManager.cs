// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.ViewManager (outside host).
namespace Siemens.Automation.FrameApplication.ViewManager
{
    public partial class AbstractTextViewDlc<T> : global::Siemens.Automation.FrameApplication.ViewManager.AbstractViewDlc<T> { }
    public partial class AbstractViewDlc<T> : global::Siemens.Automation.Basics.IDlc, global::Siemens.Automation.FrameApplication.IView { }
}
