// Stand-in for the engineering platform's Siemens.Automation.UI.Controls (outside host).
namespace Siemens.Automation.UI.Controls
{
    public partial class AutoCompletionSessionInfo { }
    public partial class AutoFillOutEventArgs : System.EventArgs { }
    public partial class Button { }
    public partial class CheckBox { }
    public partial class ColorPickerTypeConverter { }
    public partial class ColorPickerTypeEditor { }
    public partial class ComboBox { }
    public enum ComboBoxDropDownListWidth { Auto, AutoSize, BoxAndContentWidthEqually }
    public partial class ComboBoxFacade { }
    public partial class ContextMenuEventArgs : System.EventArgs { }
    public delegate void ContextMenuEventHandler(object sender, global::Siemens.Automation.UI.Controls.ContextMenuEventArgs e);
    public static partial class ContextMenuHelper { }
    public partial class ControlRollOutTipSupport { }
    public partial class DialogWindow { }
    public partial class ErrorProvider { }
    public partial class Form { }
    public partial interface IAutoCompletionSessionInfoSupport { }
    public partial interface IContextMenu { }
    public partial interface IControlFacade { }
    public partial interface IControlFacadeExtensionFactory { }
    public partial interface IControlRollOutTipSupport { }
    public partial interface ILinkClick { }
    public partial interface IToolTipNotifications<T> { }
    public partial interface IZoomControlSupport { }
    public partial class IconicButton { }
    public static partial class IconicButtonLayout { }
    public partial class Label { }
    public enum LabelLine { Double, MultiLine, Single, SingleLine, Top }
    public enum LabelStyle { Level0, Normal }
    public partial class LinkClickedEventArgs : System.EventArgs { }
    public partial class ListBox { }
    public static partial class MessageBox { }
    public partial class MessageBoxArguments { }
    public enum MessageBoxButtons { OK, OKCancel, YesNo }
    public enum MessageBoxDialogResult { OK, Yes }
    public enum MessageBoxIcon { Information, Question, Warning }
    public partial class MessageResult { }
    public partial class Palette { }
    public delegate void PaletteOnCollapsedChangedEventHandler(object sender, System.EventArgs e);
    public partial class Panel { }
    public partial class RadioButton { }
    public enum RendererStyles { Default, Wizard }
    public partial class RolloutInfo { }
    public enum SchemaType { Default, Design, Windows8 }
    public partial class SessionInfo { }
    public static partial class ShowIcon { }
    public partial class TextBox { }
    public partial class ToolTipInfo { }
    public partial class ToolTipInfoEventArgs : System.EventArgs { }
    public enum ToolTipReason { Initial, ToolTipMouseFocus, Windows }
    public partial class TreeNode { }
    public partial class TreeNodeCollection { }
    public partial class TreeView { }
    public partial class UserControl { }
}
