// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.ViewManager (outside host).
namespace Siemens.Automation.FrameApplication.ViewManager
{
    public partial class AbstractTextViewDlc<T> { }
    public partial class AbstractViewDlc<T> { }
}
