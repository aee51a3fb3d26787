// Stand-in for the engineering platform's Siemens.Automation.CommonServices.ClipboardService (outside host).
namespace Siemens.Automation.CommonServices.ClipboardService
{
    public enum ClipboardObjectRoleFilter { MatchAll, MatchSelected }
    public enum ClipboardObjectRoles { Common, Content, DataTransport, DoBeginDrag, NONE, None, Read, Relative, Selected, Source, SourceObject }
    public delegate bool ClipboardTypeDescriptorFilterCallback(global::Siemens.Automation.CommonServices.ClipboardService.IClipboardTypeDescriptor typeDescriptor);
    public static partial class ClipboardUtility { }
    public partial interface IClipboardFormattable { }
    public partial interface IClipboardService { }
    public partial interface IClipboardSource { }
    public partial interface IClipboardTarget { }
    public partial interface IClipboardTypeDescriptor { }
    public partial interface IClipboardUtility : System.IDisposable { }
    public partial interface IFormatterCache { }
    public partial interface IIndependentFormatter { }
    public partial interface IObjectResolver { }
    public partial interface ITargetClipboardObject { }
    public partial interface ITargetClipboardObjectList : System.Collections.Generic.IEnumerable<global::Siemens.Automation.CommonServices.ClipboardService.ITargetClipboardObject> { }
    public partial interface ITextGridFormatter { }
    public partial interface IViewDescription { }
    public enum MouseButton { Left, MouseMove, Property }
    public partial class MouseWheelEventArgs : System.Windows.Forms.MouseEventArgs { }
    public enum PasteBehaviour { After, Before, Copy, Default, None, Original, PasteCommand, TextOnly }
    public partial class TextCell : Siemens.Automation.Basics.Cell { }
    public partial class ViewDescription { }
}
