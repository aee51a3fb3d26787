// Stand-in for the engineering platform's Siemens.Automation.Basics.DataBinding (outside host).
namespace Siemens.Automation.Basics.DataBinding
{
    public partial class AutoCompleteSolutionColumn { }
    public enum AutoCompleteSolutionColumnType { Display, Main, MultilingualText, Text, Textual, Type_NameCaption }
    public partial class AutoCompletionFilterInfo { }
    public enum AutoCompletionFilterReason { AutoCompletionListFilterTextChanged, AutoCompletionListFilterToggled, ButtonPressed, Char, ComboBoxOpened, ComboBoxOpening, General, None, NormalFiltering, ShortCut, TextChanged }
    public static partial class AutoCompletionSupportFactory { }
    public partial class CreateNewBrowsableParams { }
    public partial class CustomLayoutUserControl : global::Siemens.Automation.UI.Controls.UserControl { }
    public partial class DropDownDialogEventArgs : System.EventArgs { }
    public static partial class EditableEmptyRowBrowsableFactory { }
    public enum ErrorState { ComponentError, Critical, Error, FixedValue, HardError, Info, Information, Invalid, InvalidAllowButNotSet, InvalidValue, MultiValue, NoError, NoInformation, Noerror, None, OK, Ok, Success, SystemError, UInitialized, UncertainValue, UserInputError, Valid, Warning }
    public partial class GenericPropertyContainer { }
    public partial class HelpTopicReference { }
    public partial interface IAutoCompleteSolution { }
    public partial interface IAutoCompletionDisplayInfo { }
    public partial interface IAutoCompletionSelectedSolution { }
    public partial interface IAutoCompletionSolutionProvider { }
    public partial interface IAutoCompletionSupport { }
    public partial interface IAutocompletionFilterInfo { }
    public partial interface IBarItemCollection { }
    public partial interface ICustomFacadeFactory : global::Siemens.Automation.UI.Controls.IControlFacadeExtensionFactory { }
    public partial interface IErrorInfo { }
    public partial interface IGenericPropertyAdapterProvider { }
    public partial interface IIECPLObject { }
    public partial interface IInterfaceConfirmInterfaceResultCommandHandler { }
    public partial interface IMasterCopyInitSupport { }
    public partial interface IMasterCopyInitializer { }
    public partial interface IOnlineServiceProvider { }
    public partial interface IPETypeDescriptorContext { }
    public partial interface IPreselectAutoCompletionSolution { }
    public partial interface IPromptTextServiceProvider { }
    public partial interface IPropertyAdapter { }
    public partial interface IPropertyContainer { }
    public partial interface IPropertyContainerExtender { }
    public partial interface IPropertyContainerMerger { }
    public partial interface IPropertyLocalization { }
    public partial interface IPropertyPageTab { }
    public partial interface IPropertyValidateValue { }
    public partial interface IPropertyView { }
    public partial interface IReplaceCommandObject { }
    public partial interface IScrollBarCustomizerSupport { }
    public partial interface ISelectedSolutionListener { }
    public partial class LastEmptyRowInfo { }
    public partial class LeafColumnDescription { }
    public partial class LeafRow { }
    public static partial class LibraryResourceHelper { }
    public partial class PEPropertySetValueCmdArgsCollection { }
    public partial class PETypeDescriptorContext { }
    public partial class PeTypeConverter {
        public partial class UtcTypeConverter : System.ComponentModel.TypeConverter { }
    }
    public partial class PropertyAdapterUpdateEventArgs : System.EventArgs { }
    [System.Flags]
    public enum PropertyChangedReason { All = 1 << 0, AttributeChanged = 1 << 1, Browsing = 1 << 2, EverythingChanged = 1 << 3, Force = 1 << 4, Internal = 1 << 5, PasteBehavior = 1 << 6, RefreshErrorInfo = 1 << 7, Serialization = 1 << 8, UIChanged = 1 << 9, Undefined = 1 << 10, Unspecified = 1 << 11, UpdateAll = 1 << 12, Validation = 1 << 13, VisualizationChanged = 1 << 14 }
    public partial class PropertyContainer { }
    public partial class PropertyContainerComposition { }
    public enum PropertyValueKeys { PictureDown, PictureHover, PictureNormal }
    public partial class PropertyView : global::Siemens.Automation.UI.Controls.UserControl, global::Siemens.Automation.Basics.DataBinding.IPropertyView { }
    public partial class ReadOnlyException : System.Exception { }
    public partial class ReadOnlyPropertyAdapterWrapper { }
    public partial class ReadOnlyPropertyContainerWrapper { }
    public partial class RelationOperationFlags { }
    public partial class SearchDirection { }
    public partial class SearchScope { }
    public partial class SelectEventArgs : System.EventArgs { }
    public delegate void SelectedEventHandler(object sender, global::Siemens.Automation.Basics.DataBinding.SelectEventArgs e);
    public partial class SelectedSolutionInfo { }
    public partial class SelectionDescription { }
    public static partial class SettingsServiceConstants { }
    public partial class SimpleText { }
    public partial class SingleFragmentTable { }
    public partial class SubTreeStyle { }
    public delegate void TextBoxDropDownEventHandler(object sender, global::Siemens.Automation.Basics.DataBinding.DropDownDialogEventArgs e);
    public enum TextBoxEditorStyle { FolderSelection, ReadOnlyText, ReadOnlyTextAndDropDown }
    public partial class TextBoxFacade { }
    public partial class TypeConversionException : System.Exception { }
    public partial class UITypeEditorBase : System.Drawing.Design.UITypeEditor { }
    public partial class UiMessageConsolidator { }
    public enum WindowsMessages { WM_KEYDOWN, WM_KEYUP, WM_LBUTTONDOWN, WM_MBUTTONDOWN, WM_MBUTTONUP, WM_MOUSEMOVE, WM_MOUSEWHEEL }
}
