/*
 * Mirrors test-execution events into the test result view as a tree of message cells. The
 * constructor loads the view logic, resets its active message list and subscribes eight handlers
 * to the notifier. Each handler turns event data into a multilanguage message and logs it under a
 * parent cell. Cells made by earlier events are kept in fields and become parents for later ones:
 * the system test title cell holds test case cells, and these hold step cells and their statement
 * cells. For that nesting the notifier has to raise the title event first, then the test case
 * name, then step results. Dispose detaches every handler again.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.Goto;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.FeedbackView;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.CustomEventArgs;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement.Loggers
{
    internal class TestResultLogger : IDisposable
    {
        #region private members
        /// <summary>
        /// Filled on first access through TestResultViewLogic; it stays null if the loaded object
        /// is not an ITestResultViewLogic.
        /// </summary>
        private ITestResultViewLogic m_TestResultViewLogic;    // View logic of the Feedback View (no explicit open of FeedbackView when not needed)
        private ITestResultViewLogic TestResultViewLogic
        {
            get
            {
                // The ??= loads the view logic once and caches it; when the cast fails the field
                // stays null, so the load is tried again on the next access.
                return m_TestResultViewLogic ??= m_WorkingContext.DlcManager.Load("Testsuite.TestResultView") as ITestResultViewLogic;
            }
        }

        private readonly IExecutionLogsNotifier m_ExecutionLogsNotifier;   // Interpreter to register event handlers
        /// <summary>
        /// Root cell of the tree; it is the parent of test case cells and of messages sent with
        /// MessageCellParentType.SystemTest.
        /// </summary>
        private IMessageCell m_SystemTestCell;                             // The container to build the hierarchical message view
        /// <summary>
        /// Cell of the current test case, replaced on each test case name event; step results,
        /// offline check errors and messages sent with MessageCellParentType.TestCase hang under
        /// it.
        /// </summary>
        private IMessageCell m_TestcaseCell;
        private ILocationNavigator m_SystemTestNavigator;                  // Double click navigator of the container test case
        private ILocationNavigator m_TestcaseNavigator;                    // Double click navigator of the actual test case
        private IFeedbackContext m_FeedbackContext;                        // The feedback context of the feedbackview
        /// <summary>
        /// The constructor already assigns m_FeedbackContext, so the lazy branch below only runs if
        /// that assignment produced null.
        /// </summary>
        public IFeedbackContext FeedbackContext
        {
            get
            {
                if (m_FeedbackContext != null)
                {
                    return m_FeedbackContext;
                }

                m_FeedbackContext = TestResultViewLogic.FeedbackContext;
                // Sets the same add-to-list flag the constructor sets, so a context fetched here
                // behaves like the one set up at construction.
                m_FeedbackContext.SetShallAddToMessageList(true);
                return m_FeedbackContext;
            }
        }

        private WorkingContext m_WorkingContext;                           // Working context
        /// <summary>
        /// Null until the first test case name event; navigators built before that event get a null
        /// test case.
        /// </summary>
        private IBrowsable m_TestcaseBrowsable;                            // Actual Test case
        private LoggingUtility m_LoggingUtility;

        /// <summary>
        /// Reads the count from the first entry of the active message list only; with a null or
        /// empty list the result is 0.
        /// </summary>
        public int ErrorCount
        {
            get
            {
                var errorCount = 0;
                var feedbackContext = FeedbackContext;
                if (feedbackContext?.ActiveMessageList != null && feedbackContext.ActiveMessageList.Count > 0)
                {
                    errorCount = feedbackContext.ActiveMessageList[0].ErrorCount;
                }

                return errorCount;
            }
        }

        /// <summary>
        /// Same lookup as ErrorCount, reading WarningCount of the first active message list entry,
        /// 0 when there is none.
        /// </summary>
        public int WarningCount
        {
            get
            {
                var warningCount = 0;
                var feedbackContext = FeedbackContext;
                if (feedbackContext?.ActiveMessageList != null && feedbackContext.ActiveMessageList.Count > 0)
                {
                    warningCount = feedbackContext.ActiveMessageList[0].WarningCount;
                }

                return warningCount;
            }
        }

        /// <summary>
        /// Taken only in Dispose while the fields are cleared and the handlers detached.
        /// </summary>
        private readonly object m_lock = new object();
        #endregion

        #region Constructor

        internal TestResultLogger(IExecutionLogsNotifier executionLogsNotifier, WorkingContext workingContext)
        {
            m_ExecutionLogsNotifier = executionLogsNotifier ?? throw new ArgumentNullException(nameof(executionLogsNotifier));
            m_WorkingContext = workingContext ?? throw new ArgumentNullException(nameof(workingContext));

            // Order matters: the context is fetched, the view is activated with false, and the
            // message list is reset before the add flag is set, so counts start from an empty
            // list.
            m_FeedbackContext = TestResultViewLogic.FeedbackContext;
            TestResultViewLogic.Activate(false);
            m_FeedbackContext.InitActiveMessageList();
            m_FeedbackContext.SetShallAddToMessageList(true);

            m_LoggingUtility = new LoggingUtility();
            m_TestcaseBrowsable = null;
            m_SystemTestCell = null;
            m_TestcaseCell = null;

            // Every handler attached here is detached in Dispose; until then the notifier keeps a
            // reference to this logger.
            m_ExecutionLogsNotifier.PublishSystemTestTile += LogSystemTestcaseTitle;
            m_ExecutionLogsNotifier.PublishTestcaseName += LogTestcaseName;
            m_ExecutionLogsNotifier.PublishStepResult += LogStepResults;
            m_ExecutionLogsNotifier.PublishMessage += LogMessage;
            m_ExecutionLogsNotifier.PublishMessageToWindow += LogToTestResultOnly;
            m_ExecutionLogsNotifier.PublishTestResultFeedbackSummary += SetTestResultHeader;
            m_ExecutionLogsNotifier.PublishOfflineChecksFailure += LogofflineChecksFailure;
            m_ExecutionLogsNotifier.PublishClearMessagesRequest += ClearLoggedMessages;
        }
        #endregion

        #region private methods

        /// <summary>
        /// This function is used to Set a Header text
        /// </summary>
        /// <param name="sender">TestResult Logger</param>
        /// <param name="e">Message Event Argument Containing Message</param>
        private void SetTestResultHeader(object sender, MessageEventArgs e)
        {
            // A null argument throws instead of silently skipping the header update.
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // The message key is turned into a multilanguage string with no extra parameters and
            // becomes the view's summary text.
            var headerMlString = m_LoggingUtility.CreateMultiLanguageString(e.Message, null);
            TestResultViewLogic.SummaryText = headerMlString;
        }

        /// <summary>
        /// This function is used to log the start of System Test Execution to Test Result Window
        /// </summary>
        /// <param name="sender">System Test Editor Logic</param>
        /// <param name="e">SystemTest Logic</param>
        private void LogSystemTestcaseTitle(object sender, EventArgs e)
        {
            // Builds a navigator for Application.EditObject with no command objects and logs a
            // root cell with a null parent. Each call replaces m_SystemTestCell, so later test
            // case cells nest under the newest title.
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Create Multilingual text for the Goto
            var mlText = MultilingualTextFactory.CreateResourceBased("Systemtest",
                                                                        typeof(StringResources.FeedbackWindow).Assembly.ManifestModule.Name,
                                                                        typeof(StringResources.FeedbackWindow).ToString());
            // CreateNavigator
            m_SystemTestNavigator = StandardLocationNavigator.Create(new StandardLocationNavigatorData
            {
                CommandId = "Application.EditObject",
                CommandObjects = null,
                CommandArguments = null,
                LocationText = mlText
            });
            // cell for the system test execution
            m_SystemTestCell = m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage",
                                                            "Text_MessageCell",
                                                            DisplayStrategy.Normal,
                                                            new MessageCellParameters(m_SystemTestNavigator,
                                                            string.Empty,
                                                            false,
                                                            string.Empty),
                                                            null,
                                                            parent: null);
        }

        /// <summary>
        ///  Logging the test case name to test result window
        /// </summary>
        /// <param name="sender">System Test Execution</param>
        /// <param name="e">Name of the testcase to be executed</param>
        private void LogTestcaseName(object sender, TestcaseInfoEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // A test case is required here because it becomes the target of every navigator built
            // by later step and message events.
            if (e.Testcase == null)
            {
                throw new ArgumentNullException(nameof(e.Testcase));
            }

            m_TestcaseBrowsable = e.Testcase;

            // create navigator
            var caseName = m_TestcaseBrowsable.GetService<IDomainObject>()?.Name;
            // The navigator opens the test case with Application.EditObject; its label is the
            // domain object name, which is null when the browsable has no IDomainObject service.
            m_TestcaseNavigator = LocationNavigatorUtility.GetLocationNavigator(m_TestcaseBrowsable, "Application.EditObject", null, caseName);
            // Nested under m_SystemTestCell; if no title event came first, that field is null and
            // the test case cell gets a null parent like the title cell.
            m_TestcaseCell = m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage",
                                                        "Text_MessageCell",
                                                        DisplayStrategy.Normal,
                                                        new MessageCellParameters(m_TestcaseNavigator, string.Empty, false, string.Empty),
                                                        null,
                                                        parent: m_SystemTestCell);
        }

        /// <summary>
        /// This function is used to log messages to test result window
        /// </summary>
        /// <param name="sender">TestResult Logger</param>
        /// <param name="e">Message Event Argument Containing Message</param>
        private void LogMessage(object sender, MessageEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Get type of cell
            var cell = GetMesageCellString(e.LogMessageType);
            // None gives a null parent, TestCase the current test case cell, SystemTest the title
            // cell; any other value also gives null.
            var cellParent = GetParentCell(e.MessageCellParent);
            ErrorLocationNavigator errorNavigator = null;
            // A navigator is made only when the event names a node, so plain messages have no
            // double-click target.
            if (e.Node != null)
            {
                errorNavigator = new ErrorLocationNavigator(m_TestcaseBrowsable, e.Node);
            }

            // Unlike the header, this message carries the event's additional parameters into the
            // multilanguage string.
            var mlString = m_LoggingUtility.CreateMultiLanguageString(e.Message, e.AdditionalParameters);
            m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", cell, DisplayStrategy.Normal, new MessageCellParameters(errorNavigator, string.Empty, false, mlString), null, cellParent);
        }

        /// <summary>
        /// Builds and logs the cell exactly as LogMessage does; it is wired to
        /// PublishMessageToWindow instead of PublishMessage.
        /// </summary>
        private void LogToTestResultOnly(object sender, MessageEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Get type of cell
            var cell = GetMesageCellString(e.LogMessageType);
            var cellParent = GetParentCell(e.MessageCellParent);
            ErrorLocationNavigator errorNavigator = null;
            if (e.Node != null)
            {
                errorNavigator = new ErrorLocationNavigator(m_TestcaseBrowsable, e.Node);
            }

            var mlString = m_LoggingUtility.CreateMultiLanguageString(e.Message, e.AdditionalParameters);
            m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", cell, DisplayStrategy.Normal, new MessageCellParameters(errorNavigator, string.Empty, false, mlString), null, cellParent);
        }

        /// <summary>
        /// This function is used to Log Testsuite execution Status: Pass/Fail/Error/Warning
        /// </summary>
        /// <param name="sender">TestResult Logger</param>
        /// <param name="e">Message Event Argument Containing Message</param>
        private void LogStepResults(object sender, StepResultEventArgs e)
        {
            // Logs one cell per step under m_TestcaseCell and then one child cell per statement
            // result under that step cell; a step with three statements yields four cells.
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Instance to get Test Step Status Message
            var logUtilEntry = new LoggingUtility();

            // Get the Multilanguage string based on the parent and Current status
            var stepStatusMessage = logUtilEntry.GetStepStatusMlString(e.StepResult);

            // Get the test Step name and error navigator
            var errorNavigator = new ErrorLocationNavigator(m_TestcaseBrowsable, e.StepResult.StepNode,
                                                            e.StepResult.StepName);
            //// Logging the Test Step Result
            var parentCell = m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage",
                                                    "Text_MessageCell",
                                                    DisplayStrategy.Normal,
                                                    new MessageCellParameters(errorNavigator, string.Empty, false, stepStatusMessage),
                                                    null,
                                                    parent: m_TestcaseCell);

            //// Log if there are any Child to Parent Test Step Result
            foreach (var statement in e.StepResult.StatementResults)
            {
                //// Get statement Message
                var statementStatusMessage = logUtilEntry.GetMultiLanguageStatementMessage(statement);
                // Each statement gets its own navigator to its node and member name, so
                // double-clicking leads to that statement rather than to the step.
                var statementErrorNavigator = new ErrorLocationNavigator(m_TestcaseBrowsable, statement.Node,
                                                                statement.MemberName);
                // The cell type follows the statement status, so failed statements are shown as
                // errors under a step cell that always uses the plain text type.
                var cell = GetMessgeCell(statement.StatementExecutionStatus);
                m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage",
                                        cell, DisplayStrategy.Normal,
                                        new MessageCellParameters(statementErrorNavigator,
                                                                string.Empty,
                                                                false,
                                                                statementStatusMessage),
                                        null,
                                        parent: parentCell);
            }
        }

        // Clear all the logged messages
        private void ClearLoggedMessages(object sender, EventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Resets the active message list, which also resets what ErrorCount and WarningCount
            // read; the cell fields are left as they are.
            m_FeedbackContext.InitActiveMessageList();
        }

        /// <summary>
        /// Logs offline check failures as error cells under the current test case cell.
        /// </summary>
        private void LogofflineChecksFailure(object sender, OfflineErrorEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Each test definition error becomes its own error cell with a navigator to its error
            // node.
            if (e.TestDefinitionError.Any())
            {
                foreach (var errorMessage in e.TestDefinitionError)
                {
                    var errorNavigator = new ErrorLocationNavigator(m_TestcaseBrowsable, errorMessage.ErrorNode);
                    var mlString = m_LoggingUtility.GetMessageFromErrorNode(errorMessage);
                    m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", "Error_Text_MessageCell", DisplayStrategy.Normal,
                                    new MessageCellParameters(errorNavigator, string.Empty, false, mlString), null, m_TestcaseCell);
                }
            }
            // A scope error that is not blank adds one more error cell, without a navigator
            // because it has no node.
            if (!string.IsNullOrWhiteSpace(e.ScopeError))
            {
                var mlString = m_LoggingUtility.CreateMultiLanguageString(e.ScopeError, null);
                m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", "Error_Text_MessageCell", DisplayStrategy.Normal,
                                new MessageCellParameters(null, string.Empty, false, mlString), null, m_TestcaseCell);
            }
        }

        /// <summary>
        /// Maps a message type to a cell type name; an unlisted type yields an empty string, which
        /// is passed on to Log as the cell type.
        /// </summary>
        private string GetMesageCellString(MessageType messageType)
        {
            switch (messageType)
            {
                case MessageType.Information:
                    return "Information_Text_MessageCell";

                case MessageType.Warning:
                    return "Warning_Text_MessageCell";

                case MessageType.Error:
                    return "Error_Text_MessageCell";

                case MessageType.Text:
                    return "Text_MessageCell";

                case MessageType.Exception:
                    return "ErrorException_Text_MessageCell";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps the parent type requested by a message to one of the stored cells; a cell that has
        /// not been logged yet is returned as null.
        /// </summary>
        private IMessageCell GetParentCell(MessageCellParentType cellParentType)
        {
            switch (cellParentType)
            {
                case MessageCellParentType.None:
                    return null;

                case MessageCellParentType.TestCase:
                    return m_TestcaseCell;

                case MessageCellParentType.SystemTest:
                    return m_SystemTestCell;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps a statement status to a cell type: Success and unlisted values give the plain text
        /// cell, Fail the error cell, and the five remaining listed statuses the exception cell, so
        /// TypeMismatch yields ErrorException_Text_MessageCell.
        /// </summary>
        private string GetMessgeCell(StatementExecutionStatus status)
        {
            switch (status)
            {
                case StatementExecutionStatus.Success:
                    return "Text_MessageCell";

                case StatementExecutionStatus.Fail:
                    return "Error_Text_MessageCell";

                case StatementExecutionStatus.NotSupportedSchema:
                    return "ErrorException_Text_MessageCell";

                case StatementExecutionStatus.NoDataFound:
                    return "ErrorException_Text_MessageCell";

                case StatementExecutionStatus.TypeMismatch:
                    return "ErrorException_Text_MessageCell";

                case StatementExecutionStatus.InvalidData:
                    return "ErrorException_Text_MessageCell";

                case StatementExecutionStatus.SystemError:
                    return "ErrorException_Text_MessageCell";

                default:
                    return "Text_MessageCell";
            }
        }

        #endregion private methods

        #region Dispose

        public void Dispose()
        {
            // The disposing path does all the work, so suppressing finalization leaves nothing
            // undone.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Set only on the disposing path, so a second Dispose call returns at once.
        /// </summary>
        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!_disposed)
            {
                // If disposing equals true, dispose all managed resources.
                if (disposing)
                {
                    // Clearing the fields and detaching the handlers happen together under the
                    // lock.
                    lock (m_lock)
                    {
                        m_SystemTestCell = null;
                        m_TestcaseCell = null;
                        // After this no handler may run, since every one that uses the logging
                        // utility is detached just below.
                        m_LoggingUtility = null;
                        m_ExecutionLogsNotifier.PublishTestResultFeedbackSummary -= SetTestResultHeader;
                        m_ExecutionLogsNotifier.PublishSystemTestTile -= LogSystemTestcaseTitle;
                        m_ExecutionLogsNotifier.PublishTestcaseName -= LogTestcaseName;

                        m_ExecutionLogsNotifier.PublishClearMessagesRequest -= ClearLoggedMessages;

                        m_ExecutionLogsNotifier.PublishMessage -= LogMessage;
                        m_ExecutionLogsNotifier.PublishStepResult -= LogStepResults;
                        m_ExecutionLogsNotifier.PublishOfflineChecksFailure -= LogofflineChecksFailure;
                        m_ExecutionLogsNotifier.PublishMessageToWindow -= LogToTestResultOnly;
                    }

                    // Note disposing has been done.
                    _disposed = true;
                }
            }
        }
        #endregion Dispose
    }
}
