// Stand-in for the engineering platform's Siemens.Automation.Basics (outside host).
namespace Siemens.Automation.Basics
{
    public partial class AbstractToolTipSupport { }
    public static partial class AccessPasswordArguments { }
    public partial class AutoScrollEventArgs : System.EventArgs { }
    public delegate void AutoScrollEventHandler(object sender, global::Siemens.Automation.Basics.AutoScrollEventArgs e);
    public partial class AutomationException : System.Exception { }
    public partial class BannerType { }
    public partial class BeginDragEventArgs : System.EventArgs { }
    public partial class CancelPathEventArgs : System.ComponentModel.CancelEventArgs { }
    public static partial class CaretHandler { }
    public static partial class CaretPositionRC { }
    public partial class CascadingToolTip : global::Siemens.Automation.Basics.FormattedText.Model.FormattedText { }
    public partial class Cell { }
    public partial class CellIdentifier { }
    public static partial class ConfirmationOption { }
    public static partial class Controls { }
    public partial class CopyMoveParams { }
    public partial class DataCorruptedException : System.Exception { }
    public partial class DefaultActionItem { }
    public static partial class DefineProtectionArguments { }
    public partial class DeletionParams { }
    public partial class DialogFrameButtonEventArgs : System.EventArgs { }
    public partial class DlcManagerException : System.Exception { }
    public partial class DlcVersion { }
    public enum DomainObjectTypeId { AlternativeBranch, BlockPin, Chart, ChartBlock, ChartContainer, ChartInConnection, ChartInterface, Connection, Declarations, Jump, Loop, SimultaneousBranch, Step, TextBlock, Transition }
    public partial class DrawTools { }
    public enum ECPUType { CPU_1500, CPU_1500_PRO, CPU_S7_1500R_H, CPU_Simulated }
    public partial class EditorContextMenuProvider { }
    public static partial class EngineeringExceptionFactory { }
    public partial class EnvironmentException : System.Exception { }
    public partial class FeedbackInfo { }
    public partial class FeedbackLoggedEventArgs : System.EventArgs { }
    public partial class FinishDragEventArgs : System.EventArgs { }
    public static partial class FoldingManager { }
    public partial class GenericClipboardFormattable { }
    public partial interface IActionItem { }
    public partial interface IActiveView { }
    public partial interface IAggregateResult : System.Collections.IEnumerable { }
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
    public partial interface IGridRow : global::Siemens.Automation.Basics.Browsing.IBrowsable { }
    public partial interface IHierarchyFrame { }
    public partial interface IIconService { }
    public partial interface IIconTrayManager { }
    public partial interface IIconTrayNotifications { }
    public partial interface ILog { }
    public partial interface ILogCreator { }
    public partial interface ILogEntry { }
    public partial interface IMessageCellUIControl { }
    public partial interface IMultiLanguageStringProvider { }
    public partial interface IOaInstallationInfoProvider { }
    public partial interface IOpcuaRuntime { }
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
    public static partial class ModifyProtectionArguments { }
    public partial class MultiLanguageString { }
    public partial class MultiLanguageStringTypeConverter { }
    public partial class MultilingualText { }
    public static partial class MultilingualTextFactory { }
    public partial class NameObjectCollection : System.Collections.Specialized.NameObjectCollectionBase { }
    public partial class NotificationUpdateParameters { }
    public enum NumberFormat { Decimal, Hex, Hexadecimal }
    public partial class ObjectScope { }
    public partial class ObjectScopePath { }
    public partial class ObjectSortKey { }
    public partial class OpcuaRuntime { }
    public static partial class OperationConstraints { }
    public partial class OverlayBase { }
    public partial class PasswordReference { }
    public static partial class PlatformEnvironment { }
    public partial class PlatformOpenFileDialog : System.IDisposable { public void Dispose() { } }
    public partial class PlatformStream : System.IDisposable { public void Dispose() { } }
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
    public static partial class RelOpEqNode { }
    public partial class ResourceElementDescription { }
    public static partial class RightBracketNode { }
    public partial class SelectAllCommand { }
    public partial class Selection { }
    public static partial class ServiceProviderHelper { }
    public partial class ShowAccessPasswordDialogParams { }
    public partial class ShowDefinePasswordDialogParams { }
    public partial class ShowPropertyViewInfoParams { }
    public partial class SimulationInitializationException : System.Exception { }
    public partial class StyleInfo { }
    public delegate void TreeViewBeginDragEventHandler(object sender, global::Siemens.Automation.Basics.BeginDragEventArgs e);
    public enum TreeViewContextMenuCommandId { Copy }
    public delegate void TreeViewFinishDragEventHandler(object sender, global::Siemens.Automation.Basics.FinishDragEventArgs e);
    public enum TreeViewNodeType { Folder, Leaf }
    public partial class TreeViewToolTipInfoEventArgs : System.EventArgs { }
    public partial class ViewBlock { }
    public partial class WorkingContext { }
    public enum WorkingContextEnvironment { Bl, Browsing, BusinessLogicContext, Client, Online, Persistence, TargetManager, WelratorManager }
    public static partial class XmlSerializableExtensions { }
}
