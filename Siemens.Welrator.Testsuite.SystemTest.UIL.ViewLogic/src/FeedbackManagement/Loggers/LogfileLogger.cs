/*
 * Turns the interpreter's execution-log events into a tree of entries in a testcase log file: a
 * "Systemtest" root, one testcase entry under it, step entries under the testcase and statement
 * entries under each step. Every handler writes through the shared m_TestsuiteLogger and the three
 * cached parent entries, so the testcase-name event has to arrive first. Until then the logger is
 * null and each `?.Log` call writes nothing. When the logger reports a full file, the cached
 * parents are rebuilt from the last logged entry's ancestor chain so that later entries still
 * attach to a visible parent. Dispose detaches every handler.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement.Loggers
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.FeedbackService;
    using Siemens.Automation.CommonServices.PersistentLogging;
    using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Base.Services;
    using Siemens.Welrator.Testsuite.Base.Services.Public;
    using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
    using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.CustomEventArgs;
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.data;
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Enum;
    using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    internal class LogfileLogger : IDisposable
    {
        /// <summary>
        /// Module name of the assembly that holds FeedbackWindow. It is the resource source for the
        /// localized "Systemtest" root text, and FeedbackWindow's type name is used as the resource
        /// base name.
        /// </summary>
        private string m_FeedbackResourceAssembly = typeof(FeedbackWindow).Assembly.ManifestModule.Name;
        private IDlcManager m_DlcManager;
        private IExecutionLogsNotifier m_ExecutionLogsNotifier;
        private ITestsuiteLogger m_TestsuiteLogger;
        private IBrowsable m_TestcaseBrowsable;
        private string m_TestcaseName;
        /// <summary>
        /// Cached parent entries for the current tree level. Handlers read them as parents, and
        /// M_TestsuiteLogger_OnLogFileFull replaces them after a file reset.
        /// </summary>
        private ILogEntry m_SystemTestEntry;
        private ILogEntry m_TestcaseEntry;
        private ILogEntry m_StepEntry;
        private LoggingUtility m_LoggingUtility;
        private bool _disposed;
        /// <summary>
        /// Only Dispose takes this lock. The logging handlers do not use it.
        /// </summary>
        private object m_lock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="LogfileLogger"/> class.
        /// </summary>
        /// <param name="executionLogsNotifier">Notifier for events received from interpreter</param>
        public LogfileLogger(IExecutionLogsNotifier executionLogsNotifier, IDlcManager dlcManager)
        {
            // Both arguments are required, because the handlers below dereference them without
            // further checks.
            m_ExecutionLogsNotifier = executionLogsNotifier ?? throw new ArgumentNullException(nameof(executionLogsNotifier));
            m_DlcManager = dlcManager ?? throw new ArgumentNullException(nameof(dlcManager));
            m_TestcaseEntry = null;
            m_StepEntry = null;
            m_LoggingUtility = new LoggingUtility();
            // The subscriptions stay active until Dispose. Events that arrive before the first
            // testcase name are dropped silently, because m_TestsuiteLogger is still null.
            m_ExecutionLogsNotifier.PublishTestcaseName += LogTestcaseName;
            m_ExecutionLogsNotifier.PublishStepResult += LogStepResults;
            m_ExecutionLogsNotifier.PublishMessage += LogMessage;
            m_ExecutionLogsNotifier.PublishMessageToFile += LogExecutionSummary;
            m_ExecutionLogsNotifier.PublishCloseLoggerRequest += CloseLogger;
        }

        /// <summary>
        /// Used to log the Testcase name in the file that is used by FeedbackWindow
        /// </summary>        
        private void LogTestcaseName(object sender, TestcaseInfoEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Each testcase-name event starts a fresh TestsuiteLogger for that testcase. The step
            // and testcase parents are cleared first so that entries from the previous testcase
            // can never become parents in the new file.
            this.m_TestcaseBrowsable = e.Testcase;
            this.m_TestcaseName = this.m_TestcaseBrowsable.GetService<IDomainObject>().Name;
            m_TestcaseEntry = null;
            m_StepEntry = null;
            m_TestsuiteLogger = new TestsuiteLogger(m_TestcaseName, m_DlcManager);
            m_TestsuiteLogger.OnLogFileFull += M_TestsuiteLogger_OnLogFileFull;

            var systemTestText = MultilingualTextFactory.CreateResourceBased("Systemtest", m_FeedbackResourceAssembly, typeof(FeedbackWindow).ToString());
            // A null parent makes this the root of the tree. The testcase entry below is attached
            // to it, with a navigator that opens the testcase in the editor.
            m_SystemTestEntry = m_TestsuiteLogger?.Log(null, NotificationType.Information, systemTestText, null, null);

            var locationNavigator = LocationNavigatorUtility.GetLocationNavigator(
                m_TestcaseBrowsable, "Application.EditObject", null, string.Empty);
            m_TestcaseEntry = m_TestsuiteLogger?.Log(m_SystemTestEntry, NotificationType.Information, m_TestcaseName, null, locationNavigator);
        }

        /// <summary>
        /// Used to log step and statement results after execution.
        /// Status Messages are handled here.
        /// </summary>       
        private void LogStepResults(object sender, StepResultEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            var stepResult = e.StepResult;
            // A new LoggingUtility is created for each call instead of using m_LoggingUtility.
            var loggingUtility = new LoggingUtility();
            var statusMlText = loggingUtility.GetStepStatusMlText(stepResult);
            // The navigator targets the step's own line, so selecting the step entry jumps to that
            // line in the testcase.
            var stepLocationNavigator = LocationNavigatorUtility.GetLocationNavigator(this.m_TestcaseBrowsable, "Application.EditObject", new NameObjectCollection
                {
                    {
                        "Goto.LineNumber",
                        stepResult.StepNode.LineNumber
                    }
                }, string.Empty);

            // The text is the step name followed by its localized status, for example "Login: "
            // plus the status text. M_TestsuiteLogger_OnLogFileFull later checks the end of this
            // rendered text against FeedbackWindow.Status_Pass.
            var statusMessageText = MultilingualTextFactory.CreateText(stepResult.StepName + ": ") + statusMlText;
            // The step entry is stored so that this loop and the file-reset handler can use it as
            // a parent. If no logger exists yet, it becomes null.
            m_StepEntry = m_TestsuiteLogger?.Log(m_TestcaseEntry, NotificationType.Information, statusMessageText, null, stepLocationNavigator);

            foreach (var result in stepResult.StatementResults)
            {
                var statementMessageText = loggingUtility.GetMultiLingualStatementMessage(result);
                // Statements for which no message text is produced are skipped and get no entry at
                // all.
                if (statementMessageText != null)
                {
                    var itemLocationNavigator = LocationNavigatorUtility.GetLocationNavigator(
                        this.m_TestcaseBrowsable, "Application.EditObject", new NameObjectCollection()
                        {
                            {
                                "Goto.LineNumber",
                                result.Node.LineNumber
                            }
                        }, MultilingualTextFactory.CreateText(result.MemberName));

                    // Each statement entry is typed from its own status, so a failed statement
                    // shows as an error even when it sits under a step entry of type Information.
                    NotificationType type = GetNotificationType(result.StatementExecutionStatus);
                    var messageText = MultilingualTextFactory.CreateText(result.MemberName + ": ") + statementMessageText;
                    m_TestsuiteLogger?.Log(m_StepEntry, type, messageText, null, itemLocationNavigator);
                }
            }
        }

        /// <summary>
        /// Used to Map a statement execution status to NotificationType in FeedbackService
        /// </summary>
        private NotificationType GetNotificationType(StatementExecutionStatus status)
        {
            // Only Pass maps to Information. Every other statement status, including any value
            // added later, is reported as Error.
            if (status == StatementExecutionStatus.Pass)
            {
                return NotificationType.Information;
            }

            return NotificationType.Error;
        }

        /// <summary>
        /// Used to log the error or status messages on the allowed parent 
        /// </summary>
        private void LogMessage(object sender, MessageEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            NotificationType notificationType = GetNotificationType(e.LogMessageType);
            // The parent is chosen from the event and not from the current step. A DoNotPrint
            // parent yields null, which is the same parent value used for the root entry.
            ILogEntry cell = GetParentCell(e.MessageCellParent);
            ILocationNavigator locationNavigator = null;

            // A navigator is created only when the message refers to a node. Its caption is the
            // node's line number as text, for example "42".
            if (e.Node != null)
            {
                locationNavigator = LocationNavigatorUtility.GetLocationNavigator(m_TestcaseBrowsable, "Application.EditObject", new NameObjectCollection()
                    {
                        {
                            "Goto.LineNumber",
                            e.Node.LineNumber
                        }
                }, MultilingualTextFactory.CreateText(e.Node.LineNumber.ToString()));
            }

            // The shared m_LoggingUtility is used here, so this handler relies on Dispose not
            // having run yet.
            var messageText = m_LoggingUtility.CreateMultilingualText(e.Message, e.AdditionalParameters);
            m_TestsuiteLogger?.Log(cell, notificationType, messageText, null, locationNavigator);
        }

        /// <summary>
        /// Used to log the execution summary messages on the allowed parent
        /// </summary>
        private void LogExecutionSummary(object sender, MessageEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // This handler takes the same path as LogMessage. It is wired to PublishMessageToFile
            // instead of PublishMessage.
            NotificationType notificationType = GetNotificationType(e.LogMessageType);
            ILogEntry cell = GetParentCell(e.MessageCellParent);
            ILocationNavigator locationNavigator = null;

            if (e.Node != null)
            {
                locationNavigator = LocationNavigatorUtility.GetLocationNavigator(m_TestcaseBrowsable, "Application.EditObject", new NameObjectCollection()
                    {
                        {
                            "Goto.LineNumber",
                            e.Node.LineNumber
                        }
                }, MultilingualTextFactory.CreateText(e.Node.LineNumber.ToString()));
            }

            var messageText = m_LoggingUtility.CreateMultilingualText(e.Message, e.AdditionalParameters);
            m_TestsuiteLogger?.Log(cell, notificationType, messageText, null, locationNavigator);
        }

        /// <summary>
        /// Closes the current logger.
        /// </summary>
        private void CloseLogger(object sender, EventArgs e)
        {
            // The logger is closed but still referenced, and the handlers stay subscribed until
            // Dispose.
            m_TestsuiteLogger?.Close();
        }

        /// <summary>
        /// Called (by TestsuiteLogger) if the log file is too big and therefore has to be deleted. 
        /// Re-logs the last entry to ensure that the users knows that the log was deleted and that the execution is still ongoing.
        /// </summary>
        private void M_TestsuiteLogger_OnLogFileFull(object sender)
        {
            // The chain is walked from the newest entry up to the root, so the stack ends with the
            // root on top. For a statement under a step under a testcase under the system test
            // entry, the pops return the system test, testcase and step entries, and the statement
            // itself is not logged again.
            Stack<KeyValuePair<string, ILocationNavigator>> entriesToRelog = new Stack<KeyValuePair<string, ILocationNavigator>>();
            // The cast requires the sender to be a TestsuiteLogger. Any other sender throws
            // InvalidCastException.
            TestsuiteLogger logger = (TestsuiteLogger)sender;
            var currentLogEntry = logger.LastLoggedEntry;

            while (currentLogEntry != null)
            {
                // The text is captured as a plain string in the current UI culture, so the
                // re-logged entries are no longer multilingual.
                entriesToRelog.Push(new KeyValuePair<string, ILocationNavigator>(currentLogEntry.Text.ToString(CultureInfo.CurrentUICulture), currentLogEntry.LocationNavigator));
                currentLogEntry = currentLogEntry.ParentMessage;
            }

            // The chain may hold a single root entry; Pop on an empty Stack throws
            // InvalidOperationException, so the count is checked before each further Pop.
            var item = entriesToRelog.Pop();
            // The new root replaces m_SystemTestEntry, so messages sent to the system test cell
            // land in the fresh file.
            var newSystemTestEntry = logger.Log(null, NotificationType.FileReset, item.Key, null, item.Value);
            this.m_SystemTestEntry = newSystemTestEntry;

            if (entriesToRelog.Count < 1)
            {
                return;
            }

            item = entriesToRelog.Pop();
            // Entries from this point on are logged with NotificationType.FileReset, which marks
            // them as repeated.
            this.m_TestcaseEntry = logger.Log(newSystemTestEntry, NotificationType.FileReset, item.Key, null, item.Value);

            if (entriesToRelog.Count < 1)
            {
                return;
            }

            item = entriesToRelog.Pop();
            // A step whose rendered text ends with the pass status is not logged again.
            if (item.Key.EndsWith(FeedbackWindow.Status_Pass))
            {
                // a passed step is not repeated: its further statement entries go under the re-logged testcase entry
                this.m_StepEntry = this.m_TestcaseEntry;
                return;
            }

            // A step that has not passed is logged again under the new testcase entry and becomes
            // the parent for its remaining statement results.
            this.m_StepEntry = logger.Log(this.m_TestcaseEntry, NotificationType.FileReset, item.Key, null, item.Value);
        }

        /// <summary>
        /// Used to Map Message Type in interpreter to NotificationType in FeedbackService
        /// </summary>
        private NotificationType GetNotificationType(MessageType messageType)
        {
            // ExecutionSummary and Error both map to Error. Any unmapped message type becomes
            // None.
            switch (messageType)
            {
                case MessageType.Message:
                    return NotificationType.Information;
                case MessageType.Warning:
                    return NotificationType.Warning;
                case MessageType.ExecutionSummary:
                    return NotificationType.Error;
                case MessageType.Error:
                    return NotificationType.Error;
                case MessageType.FileReset:
                    return NotificationType.FileReset;
                default:
                    return NotificationType.None;
            }
        }

        /// <summary>
        /// Used to Map Message Cell Parent in interpreter to MessageCell in FeedbackService
        /// </summary>
        private ILogEntry GetParentCell(MessageCellParentType parentType)
        {
            // Only the testcase and system test cells have cached entries. DoNotPrint and every
            // other value return null.
            switch (parentType)
            {
                case MessageCellParentType.DoNotPrint:
                    return null;
                case MessageCellParentType.TestcaseMessageCell:
                    return m_TestcaseEntry;
                case MessageCellParentType.SystemTestMessageCell:
                    return m_SystemTestEntry;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Disposes managed and unmanaged resources of this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because all cleanup has already run in Dispose(true).
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes managed and unmanaged resources of this instance.
        /// </summary>
        /// <param name="disposing">True when managed resources should be disposed; false when only unmanaged resources should be released.</param>
        protected virtual void Dispose(bool disposing)
        {
            // A second call returns at once, so the handlers are detached only once.
            if (this._disposed)
            {
                return;
            }

            // _disposed is set only on this branch, so a Dispose(false) call does not block a
            // later Dispose(true).
            if (disposing)
            {
                // Dispose managed resources
                lock (m_lock)
                {
                    if (m_TestsuiteLogger != null)
                    {
                        // The handler is detached so the logger stops calling
                        // M_TestsuiteLogger_OnLogFileFull on this instance.
                        m_TestsuiteLogger.OnLogFileFull -= M_TestsuiteLogger_OnLogFileFull;
                        m_TestsuiteLogger = null;
                    }

                    m_SystemTestEntry = null;
                    m_TestcaseEntry = null;
                    m_StepEntry = null;
                    m_FeedbackResourceAssembly = null;
                    m_LoggingUtility = null;

                    // Detaching is required because a handler that ran after this point would use
                    // fields that are now null, such as m_LoggingUtility in LogMessage.
                    m_ExecutionLogsNotifier.PublishTestcaseName -= LogTestcaseName;
                    m_ExecutionLogsNotifier.PublishStepResult -= LogStepResults;
                    m_ExecutionLogsNotifier.PublishMessage -= LogMessage;
                    m_ExecutionLogsNotifier.PublishMessageToFile -= LogExecutionSummary;
                    m_ExecutionLogsNotifier.PublishCloseLoggerRequest -= CloseLogger;
                }

                this._disposed = true;
            }
        }
    }
}
