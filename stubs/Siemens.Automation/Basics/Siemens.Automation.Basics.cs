// Stand-in for the engineering platform's Siemens.Automation.Basics (outside host).
namespace Siemens.Automation.Basics
{
    public partial class AbstractToolTipSupport : global::Siemens.Automation.Basics.Browsing.IToolTipSupport { }
    public sealed partial class AccessPasswordArguments { }
    public partial class AutoScrollEventArgs : System.EventArgs { }
    public delegate void AutoScrollEventHandler(object sender, global::Siemens.Automation.Basics.AutoScrollEventArgs e);
    public partial class AutomationException : System.Exception { }
    public partial class BeginDragEventArgs : System.EventArgs { }
    public partial class CancelPathEventArgs : System.ComponentModel.CancelEventArgs { }
    public partial class CascadingToolTip : global::Siemens.Automation.Basics.FormattedText.Model.FormattedText { }
    public partial class Cell { }
    public partial class CellIdentifier { }
        public static partial class Controls { }
    public partial class DataCorruptedException : System.Exception { }
    public partial class DefaultActionItem { }
    public sealed partial class DefineProtectionArguments { }
    public partial class DialogFrameButtonEventArgs : System.EventArgs { }
    public partial class DlcManagerException : System.Exception { }
    public partial class DlcVersion { }
    public static partial class EngineeringExceptionFactory { }
    public partial class EnvironmentException : System.Exception { }
    public partial struct FeedbackInfo { }
    public partial class FeedbackLoggedEventArgs : System.EventArgs { }
    public partial class FinishDragEventArgs : System.EventArgs { }
    public partial class GenericClipboardFormattable : global::Siemens.Automation.CommonServices.ClipboardService.IClipboardFormattable { }
    public partial interface IActionItem { }
    public partial interface IActiveView { }
    public partial interface IAutoFillSupport { }
    public partial interface IBarItem { }
    public partial interface IBulkService { }
    public partial interface ICascadedProgress : System.IDisposable { }
    public partial interface IContextMenuSupport { }
    public partial interface IDlc { }
    public partial interface IDlcManager { }
    public partial interface IDocumentationContentExtractor { }
    public partial interface IDomainServiceProcessState { }
    public partial interface IDragDropSupport { }
    public partial interface IFeedbackView { }
    public partial interface IFilteringSupport { }
    public partial interface IHierarchyFrame { }
    public partial interface IIconService { }
    public partial interface IIconTrayManager { }
    public partial interface IIconTrayNotifications { }
    public partial interface ILog { }
    public partial interface ILogCreator { }
    public partial interface ILogEntry : global::Siemens.Automation.CommonServices.IMessageCell { }
    public partial interface IMessageCellUIControl { }
    public partial interface IMultiLanguageStringProvider { }
    public partial interface IPasswordValidator { }
    public partial interface IPathNavigator { }
    public partial interface IPlatformServiceContainer { }
    public partial interface IPostTransactionExecutor { }
    public partial interface IPrintParameters { }
    public partial interface IPrintSupporter { }
    public partial interface IPropertyViewControlInfoProvider { }
    public partial interface IResolver { }
    public partial interface ISupportCreator<T> { }
    public partial interface IWindowManager { }
    public partial interface IWorkingContext { }
    public partial interface IWorkingContextProvider { }
    public partial interface IWriteableLog { }
    public static partial class ImageFactory { }
    public partial class ImageFragment { }
    public partial class ImageResource { }
    public static partial class LocalSessionInformation { }
    public partial class LogEntryData { }
    public sealed partial class ModifyProtectionArguments { }
    public partial class MultiLanguageString { }
    public partial class MultiLanguageStringTypeConverter : System.ComponentModel.TypeConverter { }
    public partial class MultilingualText { }
    public static partial class MultilingualTextFactory { }
    public partial class NameObjectCollection : System.Collections.Specialized.NameObjectCollectionBase { }
    public partial class NotificationUpdateParameters { }
    public enum NumberFormat { Decimal = 10, Hex = 16, Hexadecimal = 16 }
    public partial class ObjectScope { }
    public partial class ObjectScopePath { }
    public partial class OverlayBase { }
    public partial class PasswordReference { }
    public static partial class PlatformEnvironment { }
    public partial class PlatformOpenFileDialog : System.IDisposable { public void Dispose() { } }
    public partial class PlatformStream : System.IO.Stream { }
    public enum PreDetachResults { Accepted, Allow, AllowUnload, Allowed, CanBeSafelyUnloaded, CanDetach, CanDetachSilent, CanUnload, Deny, Detach, ForceUnload, NAVT_NoValidation, NoConflict, OK, Ok, Pass, PreDetachOK, PreDetachSuccessful, ResultOk, Succeeded, Successfull, Unload, Unloadable, Yes }
    public enum PredefinedZoomFactor { BestFit, PageHeight, PageWidth, WholePage }
    public partial class PrintParameters { }
    public partial class PrintSupporter { }
    public partial class ProgressBox { }
    public enum ProgressBoxProgressType { Marquee }
    public static partial class ProjectFolderArchitecture { }
    public static partial class ProjectStateInformation { }
    public partial class PropertyAdapterBag : System.Collections.Generic.List<global::Siemens.Automation.Basics.DataBinding.IPropertyAdapter> { }
    public static partial class PropertyViewInfoFactory { }
    public partial class RecoverableException : System.Exception { }
    public partial class ResourceElementDescription { }
    public partial class Selection { }
    public static partial class ServiceProviderHelper { }
    public partial class ShowAccessPasswordDialogParams { }
    public partial class ShowDefinePasswordDialogParams { }
    public partial class ShowPropertyViewInfoParams { }
    public partial class StyleInfo { }
    public delegate void TreeViewBeginDragEventHandler(object sender, global::Siemens.Automation.Basics.BeginDragEventArgs e);
    public enum TreeViewContextMenuCommandId { Copy }
    public delegate void TreeViewFinishDragEventHandler(object sender, global::Siemens.Automation.Basics.FinishDragEventArgs e);
    public enum TreeViewNodeType { Folder, Leaf }
    public partial class TreeViewToolTipInfoEventArgs : System.EventArgs { }
    public partial class ViewBlock { }
    public partial class WorkingContext { }
    public enum WorkingContextEnvironment { BusinessLogicContext, Bl = BusinessLogicContext, Browsing = BusinessLogicContext, Client, Online, Persistence, TargetManager, WelratorManager }
    public static partial class XmlSerializableExtensions { }
}
