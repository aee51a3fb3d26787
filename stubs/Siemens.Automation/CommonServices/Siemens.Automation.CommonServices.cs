// Stand-in for the engineering platform's Siemens.Automation.CommonServices (outside host).
namespace Siemens.Automation.CommonServices
{
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true)]
    public partial class AddinHandlerAttribute : System.Attribute {
        public global::Siemens.Automation.CommonServices.AddinTypes AddinType { get; set; }
        public global::Siemens.Automation.Basics.Browsing.Features AuthorizationId { get; set; }
    }
    public enum AddinTypes { Handler }
    public partial class CommandCancelEventArgs : System.EventArgs { }
    public partial class CommandEventArgs : System.EventArgs { }
    public delegate void CommandEventHandler(object sender, System.EventArgs e);
    public partial class CommandHelper { }
    public enum CommandProcessingStrategy { AllowUndo, HandlersOnly, Recursive }
    public enum CommandReceiverFlags { LogicLayer, ModelLayer }
    public partial class CommandResult { }
    [System.Flags]
    public enum CommandReturnCodes { Aborted = 1 << 0, AccessDenied = 1 << 1, Blank = 1 << 2, Cancel = 1 << 3, CancelCommand = 1 << 4, Canceled = 1 << 5, Cancelled = 1 << 6, CannotBeProcessed = 1 << 7, CmdReturnSuccess = 1 << 8, CommandExecuted = 1 << 9, CommandFinishedSuccessful = 1 << 10, CommandFinishedWithErrors = 1 << 11, CommandResultContinue = 1 << 12, CommandResultDispatch = 1 << 13, CommandSucceeded = 1 << 14, Consumed = 1 << 15, DataFormatError = 1 << 16, Default = 1 << 17, Deferred = 1 << 18, Disable = 1 << 19, Disabled = 1 << 20, Done = 1 << 21, ERROR = 1 << 22, Error = 1 << 23, ErrorHandlingIgnored = 1 << 24, Exception = 1 << 25, Executed = 1 << 26, ExecutionError = 1 << 27, ExecutionFailed = 1 << 28, Fail = 1 << 29, Failed = 1 << 30, Failure = 1 << 31, Fatal = 1 << 32, GeneralFailure = 1 << 33, HANDLED = 1 << 34, Handled = 1 << 35, Ignored = 1 << 36, Invalid = 1 << 37, InvalidConfiguration = 1 << 38, Modified = 1 << 39, NOT_EXECUTED = 1 << 40, NoAction = 1 << 41, NoError = 1 << 42, NoMoreFreeParamId = 1 << 43, NoSuccess = 1 << 44, NonCompatibleError = 1 << 45, None = 0, NotExecuted = 1 << 46, NotExecutedError = 1 << 47, NotHandled = 1 << 48, NotInitialized = 1 << 49, NotModified = 1 << 50, NotOK = 1 << 51, NotProcessed = 1 << 52, NotSupported = 1 << 53, NotSupportedExecutionFailed = 1 << 54, NothingDone = 1 << 55, OK = 1 << 56, OKWithModification = 1 << 57, ObjectNotSelected = 1 << 58, Ok = 1 << 59, Okay = 1 << 60, OperationNotSucessful = 1 << 61, ParameterLoadFailed = 1 << 62, PartialSuccessful = 1 << 63, Passed = 1 << 64, Processed = 1 << 65, RecoverableError = 1 << 66, RetCode_OK = 1 << 67, SUCCESS = 1 << 68, SecurityError = 1 << 69, Succeeded = 1 << 70, Success = 1 << 71, Successful = 1 << 72, Successfully = 1 << 73, Unchanged = 1 << 74, Undefined = 1 << 75, Unhandled = 1 << 76, Unknown = 1 << 77, UnknownError = 1 << 78, UnrecoverableError = 1 << 79, Unsuccessful = 1 << 80, Unsuccessfully = 1 << 81, Unsupported = 1 << 82, UserCancel = 1 << 83, UserCanceled = 1 << 84, Warning = 1 << 85 }
    [System.Flags]
    public enum DisplayStrategy { Activate = 1 << 0, AddAndAutoRelease = 1 << 1, AddAndWaitUntilReleased = 1 << 2, AddToMessageList = 1 << 3, AppandCountAndMerge = 1 << 4, AsynchronousMessageCell = 1 << 5, Dialog = 1 << 6, DisplayInErrorWindow = 1 << 7, DisplayOnStatusBar = 1 << 8, General = 1 << 9, Info = 1 << 10, Lazy = 1 << 11, Message = 1 << 12, MessageBox = 1 << 13, MessageBoxOnly = 1 << 14, MessageListView = 1 << 15, Messagebox = 1 << 16, Modal = 1 << 17, MsgBoxIfActive = 1 << 18, MsgBoxWithOptionalXf3 = 1 << 19, Normal = 1 << 20, OpenFlyout = 1 << 21, Popup = 1 << 22, ShowAlways = 1 << 23, SynchronousConfirmationDialog = 1 << 24, Text = 1 << 25, UserAdvice = 1 << 26, VisualizeInWorkingView = 1 << 27, WriteWithoutBringToFront = 1 << 28, YesNoCancel = 1 << 29, Yes_No = 1 << 30 }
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
    public partial class OperationMonitor { }
    public enum TargetUndoBehavior { AddCommandToUndoRedo, AllObjectsInUndoPath, AllTargetUndoEntriesRemoved, AttributeChange, AutoBegin, BeforeExecution, BreakUndo, CanUndo, ChildrenUndoable, ContextDependent, CreateTransaction, Disabled, DoUndo, Execute, Ignore, Ignored, Implemented, Log, MergeWithPrevious, ModifiesTarget, ModifiesTargetAndUndo, Native, NoUndo, NonUndoable, None, NotReversible, NotSupported, NotUndoable, NowaySupported, Offer, Ok, OnChain, RequireStructureRefresh, Required, SupportsOwnUndo, SupportsUndo, TUB_UndoNotSupported, TargetCommandAddsNoChange, TargetNoUndo, TargetUndo, Transactional, UndoAndDeactivateActualWacs, UndoIsNotPossible, UndoNone, UndoWithOutExecute, Undoable, UndoableCommand, Unknown, Unsupported, UseCustomTransaction }
    public partial class TiaHmiPlcIndependentBase { }
    public enum UploadExtensionStep { PostParameterUpload, PostUpload, PreUpload }
    public partial class UserException : global::Siemens.Automation.Basics.RecoverableException { }
    public partial class UserExceptionBase : global::Siemens.Automation.Basics.RecoverableException { }
}
