// Stand-in for the engineering platform's Siemens.Automation.CommonServices (outside host).
namespace Siemens.Automation.CommonServices
{
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true)]
    public partial class AddinHandlerAttribute : System.Attribute {
        public global::Siemens.Automation.CommonServices.AddinTypes AddinType { get; set; }
        public global::Siemens.Automation.Basics.Browsing.Features AuthorizationId { get; set; }
    }
    public enum AddinTypes { Handler }
    public partial class CommandCancelEventArgs : System.ComponentModel.CancelEventArgs { }
    public partial class CommandEventArgs : System.EventArgs { }
    public delegate void CommandEventHandler(object sender, System.EventArgs e);
    public partial class CommandHelper { }
    public enum CommandProcessingStrategy { AllowUndo, HandlersOnly, Recursive }
    public enum CommandReceiverFlags { LogicLayer, ModelLayer }
    public partial class CommandResult { }
    // Names that say the same outcome share one value (targets return one spelling, callers compare with another).
    [System.Flags]
    public enum CommandReturnCodes : long
    {
        None = 0,
        Success = 1L << 0, Ok = Success, OK = Success, Okay = Success, SUCCESS = Success, Succeeded = Success, Successful = Success, Successfully = Success,
        CmdReturnSuccess = Success, CommandSucceeded = Success, CommandFinishedSuccessful = Success, RetCode_OK = Success, NoError = Success,
        Failed = 1L << 1, Fail = Failed, Failure = Failed, Unsuccessful = Failed, Unsuccessfully = Failed, NoSuccess = Failed, NotOK = Failed,
        OperationNotSucessful = Failed, GeneralFailure = Failed, Error = Failed, ERROR = Failed, ExecutionError = Failed, ExecutionFailed = Failed,
        CommandFinishedWithErrors = Failed, UnknownError = Failed,
        Cancel = 1L << 2, Canceled = Cancel, Cancelled = Cancel, CancelCommand = Cancel, UserCancel = Cancel, UserCanceled = Cancel, Aborted = Cancel,
        Handled = 1L << 3, HANDLED = Handled,
        NotHandled = 1L << 4, Unhandled = NotHandled,
        // 052's export reads NotExecuted for the pass its path validator answers as OK; no caller tells the two apart
        NotExecuted = Success, NOT_EXECUTED = NotExecuted,
        Disabled = 1L << 6, Disable = Disabled,
        NotSupported = 1L << 7, Unsupported = NotSupported,
        AccessDenied = 1L << 8, Blank = 1L << 9, CannotBeProcessed = 1L << 10, CommandExecuted = 1L << 11, CommandResultContinue = 1L << 12,
        CommandResultDispatch = 1L << 13, Consumed = 1L << 14, DataFormatError = 1L << 15, Default = 1L << 16, Deferred = 1L << 17, Done = 1L << 18,
        ErrorHandlingIgnored = 1L << 19, Exception = 1L << 20, Executed = 1L << 21, Fatal = 1L << 22, Ignored = 1L << 23, Invalid = 1L << 24,
        InvalidConfiguration = 1L << 25, Modified = 1L << 26, NoAction = 1L << 27, NoMoreFreeParamId = 1L << 28, NonCompatibleError = 1L << 29,
        NotExecutedError = 1L << 30, NotInitialized = 1L << 31, NotModified = 1L << 32, NotProcessed = 1L << 33, NotSupportedExecutionFailed = 1L << 34,
        NothingDone = 1L << 35, OKWithModification = Success, ObjectNotSelected = 1L << 37, ParameterLoadFailed = 1L << 38, PartialSuccessful = 1L << 39,
        Passed = 1L << 40, Processed = 1L << 41, RecoverableError = 1L << 42, SecurityError = 1L << 43, Unchanged = 1L << 44, Undefined = 1L << 45,
        Unknown = 1L << 46, UnrecoverableError = 1L << 47, Warning = 1L << 48,
        OutOfBand = Success | Failed | Cancel
    }
    [System.Flags]
    public enum DisplayStrategy { Activate = 1 << 0, BrowserCategory = 1 << 31, AddAndAutoRelease = 1 << 1, AddAndWaitUntilReleased = 1 << 2, AddToMessageList = 1 << 3, AppandCountAndMerge = 1 << 4, AsynchronousMessageCell = 1 << 5, Dialog = 1 << 6, DisplayInErrorWindow = 1 << 7, DisplayOnStatusBar = 1 << 8, General = 1 << 9, Info = 1 << 10, Lazy = 1 << 11, Message = 1 << 12, MessageBox = 1 << 13, MessageBoxOnly = 1 << 14, MessageListView = 1 << 15, Messagebox = 1 << 16, Modal = 1 << 17, MsgBoxIfActive = 1 << 18, MsgBoxWithOptionalXf3 = 1 << 19, Normal = 1 << 20, OpenFlyout = 1 << 21, Popup = 1 << 22, ShowAlways = 1 << 23, SynchronousConfirmationDialog = 1 << 24, Text = 1 << 25, UserAdvice = 1 << 26, VisualizeInWorkingView = 1 << 27, WriteWithoutBringToFront = 1 << 28, YesNoCancel = 1 << 29, Yes_No = 1 << 30 }
    [System.Flags]
    public enum FeedbackDisplayFlags { Dialog = 1 << 0, ExclusiveDialog = 1 << 1, Log = 1 << 2, Show = 1 << 3, ShowDirect = 1 << 4, ShowMessageBoxOnly = 1 << 5, Xf3 = 1 << 6 }
    public static partial class GenericBrowserCacheFactoryExtensions { }
    public partial interface ICommand { }
    public partial interface ICommandData { }
    public partial interface ICommandHandler { }
    public partial interface ICommandProcessor { }
    public partial interface ICommandRouter { }
    public partial interface ICommandTarget { }
    public partial interface ICommandUIUpdate { }
    public partial interface IEnvironmentChangeProvider { }
    public partial interface IFeedbackContext { }
    public partial interface IFeedbackService { }
    public partial interface IGenericBrowser { }
    public partial interface IGenericBrowserBrowsingExtension { }
    public partial interface IGenericBrowserInternals { }
    public partial interface ILocalSelectionProvider { }
    public partial interface ILocationNavigator { }
    public partial interface IMessageCell { }
    public partial interface IMessageCellUI { }
    public partial interface IMessageList : System.Collections.Generic.IEnumerable<global::Siemens.Automation.CommonServices.IMessageCell> { }
    public partial interface IMessagePathFactory { }
    public partial interface ISelectionAspects { }
    public partial interface ISelectionProvider { }
    public partial interface IWorkbook { }
    public partial class LocalSelectionProvider { }
    public partial class MessageCellParameters { }
    public partial class MessageCellUIDlc { }
    public enum MessageClass { EXC_Breakpoint, EXC_FatalError, EXC_NotCompilable, EXC_ProcessingError, Error, Exception, Hint, Information, Notification, Reminder, Success, UserInfo, WARN_Warning, Warning }
    public enum Operation { Copy, Cut, CutCopy, Delete, MemberUpdate, Move, MoveCut, OpDrag }
    public enum TargetUndoBehavior { AddCommandToUndoRedo, AllObjectsInUndoPath, AllTargetUndoEntriesRemoved, AttributeChange, AutoBegin, BeforeExecution, BreakUndo, CanUndo, ChildrenUndoable, ContextDependent, CreateTransaction, Disabled, DoUndo, Execute, Ignore, Ignored, Implemented, Log, MergeWithPrevious, ModifiesTarget, ModifiesTargetAndUndo, Native, NoUndo, NonUndoable, None, NotReversible, NotSupported, NotUndoable, NowaySupported, Offer, Ok, OnChain, RequireStructureRefresh, Required, SupportsOwnUndo, SupportsUndo, TUB_UndoNotSupported, TargetCommandAddsNoChange, TargetNoUndo, TargetUndo, Transactional, UndoAndDeactivateActualWacs, UndoIsNotPossible, UndoNone, UndoWithOutExecute, Undoable, UndoableCommand, Unknown, Unsupported, UseCustomTransaction }
    public enum UploadExtensionStep { PostParameterUpload, PostUpload, PreUpload }
    public partial class UserException : global::Siemens.Automation.Basics.RecoverableException { }
    public partial class UserExceptionBase : global::Siemens.Automation.Basics.RecoverableException { }
}

namespace TiaHmiPlcIndependentBase
{
    // 044 Optimizer_Main imports this namespace of the platform; none of its types is named there.
    internal static class NamespaceAnchor { }
}
