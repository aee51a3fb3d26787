// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.WindowManager (outside host).
namespace Siemens.Automation.FrameApplication.WindowManager
{
    public partial interface IViewSessionState { }
    public enum SessionReason { Desktop, Framework_EditorSwitch, Framework_FileSave, Reload, SerializeViewState, Undo, UndoRedo, ViewClose }
}
