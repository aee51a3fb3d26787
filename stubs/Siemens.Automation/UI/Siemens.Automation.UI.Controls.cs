// Stand-in for the engineering platform's Siemens.Automation.UI.Controls (outside host).
namespace Siemens.Automation.UI.Controls
{
    public partial class AutoCompletionSessionInfo { }
    public partial class AutoFillOutEventArgs : System.EventArgs { }
    public partial class Button : System.Windows.Forms.Button { }
    public partial class CheckBox : System.Windows.Forms.CheckBox { }
    public partial class ColorPickerTypeConverter : System.ComponentModel.TypeConverter { }
    public partial class ColorPickerTypeEditor : System.Drawing.Design.UITypeEditor { }
    public partial class ComboBox : System.Windows.Forms.ComboBox { }
    public enum ComboBoxDropDownListWidth { Auto, AutoSize, BoxAndContentWidthEqually }
    public partial class ComboBoxFacade { }
    public partial class ContextMenuEventArgs : System.EventArgs { }
    public delegate void ContextMenuEventHandler(object sender, global::Siemens.Automation.UI.Controls.ContextMenuEventArgs e);
    public static partial class ContextMenuHelper { }
    public partial class ControlRollOutTipSupport { }
    public partial class DialogWindow : System.Windows.Forms.Form { }
    public partial class ErrorProvider : System.Windows.Forms.ErrorProvider { }
    public partial class Form : System.Windows.Forms.Form { }
    public partial interface IAutoCompletionSessionInfoSupport { }
    public partial interface IContextMenu { }
    public partial interface IControlFacade { }
    public partial interface IControlFacadeExtensionFactory { }
    public partial interface IControlRollOutTipSupport { }
    public partial interface ILinkClick { }
    public partial interface IToolTipNotifications<T> { }
    public partial interface IZoomControlSupport { }
    public partial class IconicButton : global::Siemens.Automation.UI.Controls.Button { }
    public partial class Label : System.Windows.Forms.Label { }
    public enum LabelLine { Double, MultiLine, Single, SingleLine, Top }
    public enum LabelStyle { Level0, Normal }
    public partial class LinkClickedEventArgs : System.EventArgs { }
    public partial class ListBox : System.Windows.Forms.ListBox { }
    public static partial class MessageBox { }
    public partial class MessageBoxArguments { }
    public enum MessageBoxButtons { OK, OKCancel, YesNo, YesNoCancel }
    public enum MessageBoxDialogResult { OK, Yes, No, Cancel }
    public enum MessageBoxIcon { Information, Question, Warning, Error }
    public partial class MessageResult { }
    public partial class Palette : System.Windows.Forms.UserControl { }
    public delegate void PaletteOnCollapsedChangedEventHandler(object sender, System.EventArgs e);
    public partial class Panel : System.Windows.Forms.Panel { }
    public partial class RadioButton : System.Windows.Forms.RadioButton { }
    public enum RendererStyles { Default, Wizard }
    public partial class RolloutInfo { }
    public enum SchemaType { Default, Design, Windows8 }
    public partial class SessionInfo { }
    public partial class TextBox : System.Windows.Forms.TextBox { }
    public partial class ToolTipInfo : global::Siemens.Automation.UI.Controls.IToolTipNotifications<global::Siemens.Automation.UI.Controls.ToolTipInfoEventArgs> { }
    public partial class ToolTipInfoEventArgs : System.EventArgs { }
    public enum ToolTipReason { Initial, ToolTipMouseFocus, Windows }
    public partial class TreeNode : System.Windows.Forms.TreeNode { }
    public partial class TreeNodeCollection { }
    public partial class TreeView : System.Windows.Forms.TreeView { }
    public partial class UserControl : System.Windows.Forms.UserControl { }
}
