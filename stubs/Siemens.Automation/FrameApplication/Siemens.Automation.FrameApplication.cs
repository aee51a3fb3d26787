// Stand-in for the engineering platform's Siemens.Automation.FrameApplication (outside host).
namespace Siemens.Automation.FrameApplication
{
    public enum EditorState { Editing, Normal, Offline, OfflineLocked, Online, ReadOnly, Undefined }
    public partial class FrameApplicationException : System.Exception { }
    public partial interface ICommandUIUpdateData { }
    public partial interface IEditorFrame { }
    public partial interface IEditorFrameGroup { }
    public partial interface IEditorPageFrame { }
    public partial interface IFrame { }
    public partial interface IFrameCreator { }
    public partial interface IMenuService { }
    public partial interface ITaskCardService { }
    public partial interface IView { }
    public partial interface IViewDomainLogic { }
    public partial interface IViewFrame { }
    public partial interface IViewManager { }
    public static partial class ViewUpdateOptions { }
}
