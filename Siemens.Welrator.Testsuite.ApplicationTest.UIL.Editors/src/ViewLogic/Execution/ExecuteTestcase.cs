/*
 * Runs the selected application testcases against a simulated PLC and reports progress, errors and
 * results in a feedback tab and in one log file per testcase. The calls must come in order.
 * ResetTestResultTabData sets the tab and creates the logger. GetSelectedTestcase gathers the
 * testcases and publishes the application message cell that later messages nest under. Start
 * checks the preconditions of every testcase, then for each testcase initializes a runtime, starts
 * it and hands it to an interpreter. Statuses from several testcases are merged with bitwise OR,
 * cancellation travels to Start as OperationCanceledException, and the shared runtime field is
 * closed and cleared after every testcase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.Editor.Logic.Public;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Public;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.Base.BL.Definitions.CommonTag;
using Siemens.Welrator.Testsuite.Base.UIL.Internal;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.Semantics.Public;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution
{
    /// <summary>
    /// Holds one execution session; the tab, logger and application cell fields are filled by
    /// earlier calls and read by Start and its helpers.
    /// </summary>
    internal class ExecuteTestcase
    {
        #region Members
        private readonly PreconditionCheck m_PreconditionCheck;
        private readonly IWorkingContext m_ExecutionContext;
        /// <summary>
        /// Created by ResetTestResultTabData; GetSelectedTestcase and Start dereference it, so that
        /// method must run first.
        /// </summary>
        private TestResultLogger m_TestResultLogger;
        /// <summary>
        /// Feedback tab that receives summary texts and message cells; also set only by
        /// ResetTestResultTabData.
        /// </summary>
        private ITestsuiteFeedbackProvider m_TestResultTab;
        private readonly TestcaseBrowsableUtility m_TestcaseUtility;
        /// <summary>
        /// Assembly module name and type name of FeedbackWindow, used together as the lookup
        /// location for every resource-based MultilingualText built here.
        /// </summary>
        private readonly string m_ResourceAssemblyName;
        private readonly string m_ResourceLocation;
        private readonly ITargetUiDataProvider m_UITargetDataProvider;

        /// <summary>
        /// Parent cell for all testcase cells and application-level errors; published by
        /// GetSelectedTestcase, so Start should run after it.
        /// </summary>
        private IMessageCell m_ApplicationTestCell;
        /// <summary>
        /// Progress object stored by Start; passed by ref to the precondition check and the
        /// interpreter, so they may replace it.
        /// </summary>
        private IProgress m_ExecutionProgress;
        /// <summary>
        /// Runtime of the testcase currently running; InitializePlcInstance sets it and the
        /// per-testcase finally closes it and resets it to null.
        /// </summary>
        private IPlcRuntime m_PlcRuntime;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workingContext">workingContext Object</param>
        /// <param name="uIDataProvider">UI interface configuration object</param>
        internal ExecuteTestcase(IWorkingContext workingContext, ITargetUiDataProvider uIDataProvider)
        {
            // The Target-UI provider is required because both the precondition check and the PLC
            // address lookup depend on it.
            if (null == uIDataProvider)
            {
                throw new ArgumentNullException("Target-UI configuration not available");
            }
            m_UITargetDataProvider = uIDataProvider;
            m_ExecutionContext = workingContext ?? throw new ArgumentNullException("workingContext");
            m_PreconditionCheck = new PreconditionCheck(uIDataProvider);
            m_ResourceAssemblyName = typeof (FeedbackWindow).Assembly.ManifestModule.Name;
            m_ResourceLocation = typeof(FeedbackWindow).ToString();
            m_TestcaseUtility=new TestcaseBrowsableUtility();
            // Registers the simulator check's resolver on the current AppDomain's AssemblyResolve
            // event, which the runtime raises when normal probing cannot find an assembly; each
            // new instance adds it once more.
            AppDomain.CurrentDomain.AssemblyResolve += PlcSimulatorPreconditionCheck.CurrentDomainOnAssemblyResolve;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Property to check whether the license is available
        /// </summary>
        public bool IsLicenseAvailable
        {
            // License is checked through the working context's DlcManager on every read; nothing
            // is cached.
            get { return m_PreconditionCheck.IsTestsuiteLicenseAvailable(m_ExecutionContext.DlcManager); }
        }

        /// <summary>
        /// Property to check whether the PLCSIM Advanced is installed
        /// </summary>
        public bool IsPlcSimInstalled
        {
            get { return PlcSimulatorPreconditionCheck.IsPlcAdvancedSimInstalled(); }
        }

        /// <summary>
        /// Property to check whether the PLCSIM Advanced Support is enabled
        /// </summary>
        public bool IsSimulationSupportEnabled
        {
            // Evaluated through the context's DlcResolver on each access.
            get { return PlcSimulatorPreconditionCheck.SimulationEnabled(m_ExecutionContext.DlcResolver); }
        }
        
        /// <summary>
        /// Property to check whether PLCSIM Advanced Version is compatible
        /// </summary>
        public bool IsPLCSIMCompatible
        {
            get { return PlcSimulatorPreconditionCheck.IsPlcCompatibleWithSimulator();}
        }
        #endregion

        #region Methods
        /// <summary>
        /// This will reset the Testresult of previous test result usage
        /// </summary>
        /// <param name="testResultTab">TestResulTab</param>
        internal void ResetTestResultTabData(ITestsuiteFeedbackProvider testResultTab)
        {
            // The tab is stored and a new logger is built around it, replacing any logger from an
            // earlier run.
            if (testResultTab == null)
            {
                throw new ArgumentNullException("testResultTab");
            }
            m_TestResultTab = testResultTab;
            m_TestResultLogger = new TestResultLogger(testResultTab);
            // Clearing happens after the logger is created, so the tab is empty before
            // GetSelectedTestcase publishes the application cell.
            testResultTab.ClearData();
        }

        /// <summary>
        /// This will clear the previous feedback window and provide the testcase collection ready for execution
        /// </summary>
        /// <param name="selectedObjects">Selected objects</param>
        /// <param name="session">Test session object</param>
        /// <param name="status">ExecutionStatus to identify whether the testcase is valid</param>
        internal List<IBrowsable> GetSelectedTestcase(IList selectedObjects, ISessionInformation session, out TestcaseExecutionStatus status)
        {
            IBrowsable application;
            // The utility also returns the application that owns the selection through the out
            // parameter; its cell is published even if no testcase is found.
            List<IBrowsable> testcaseCollection = m_TestcaseUtility.GetTestcaseCollection(selectedObjects,session, out application);
            m_ApplicationTestCell = m_TestResultLogger.PublishApplicationTestMessageCell(application);

            // With an empty selection the run is reported as finished straight away and the caller
            // receives NoTestcase, not Valid.
            if (testcaseCollection.Count == 0)
            {
                MultilingualText summerySuccessmessage = MultilingualTextFactory.CreateResourceBased("Testcase_Execution_Finished", m_ResourceAssemblyName, m_ResourceLocation);
                m_TestResultTab.SetSummeryText(summerySuccessmessage);
                m_TestResultTab.LogMessage("Information_Text_MessageCell", null, null, new MultiLanguageString("Testcase_Execution_Finished", typeof(FeedbackWindow)));
                status = TestcaseExecutionStatus.NoTestcase;
            }
            else
            {
                status = TestcaseExecutionStatus.Valid;
            }
            return testcaseCollection;
        }

        /// <summary>
        /// Starting the execution
        /// </summary>
        /// <param name="plLogicCollection">Pl logic collection</param>
        /// <param name="session">Session object</param>
        /// <param name="executionProgress">Execution progress object</param>
        internal TestcaseExecutionStatus Start(List<ApplicationTestLogic> plLogicCollection, ISessionInformation session, ref IProgress executionProgress)
        {
            if (plLogicCollection == null)
            {
                throw new ArgumentNullException("plLogicCollection");
            }

            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (executionProgress == null)
            {
                throw new ArgumentNullException("executionProgress");
            }
            // Kept in a field because the helpers and the precondition check update it and test
            // IsCancelRequested on it.
            m_ExecutionProgress = executionProgress;

            MultilingualText startTestingMessage = MultilingualTextFactory.CreateResourceBased("Testcase_Execution_Started", m_ResourceAssemblyName, m_ResourceLocation);
            m_TestResultTab.SetSummeryText(startTestingMessage);

            TestcaseExecutionStatus status;
            // Assigned through the out parameter of StartRuntimeExecution; because out is by
            // reference, a value written before an exception escapes is still visible in the catch
            // block.
            bool exceptionHandled = false;
            try
            {
                // Either step returning false ends Start with the status it produced; the finally
                // block still disposes the progress.
                if (!PreconditionHandling(plLogicCollection, out status)) return status;
                if (!StartRuntimeExecution(plLogicCollection, out exceptionHandled, out status)) return status;
            }
            catch (RuntimeException)
            {
                // If the failure was already logged for a testcase, no second PLCSIM
                // initialization message is added.
                if (exceptionHandled) return TestcaseExecutionStatus.Aborted;
                m_TestResultTab.LogMessage("Error_Text_MessageCell", null, m_ApplicationTestCell,
                    new MultiLanguageString("Testcase_PLCSIM_Initialize_Failed", typeof (FeedbackWindow)));
                m_TestResultLogger.PublishAbortMessage(true);
                return TestcaseExecutionStatus.Aborted;
            }
            catch (OperationCanceledException)
            {
                m_TestResultLogger.PublishAbortMessage(true);
                return TestcaseExecutionStatus.Aborted;
            }
            finally
            {
                // Disposed on every exit path, including the early returns inside the try.
                executionProgress.Dispose();
            }
            // Reaching this point means Start reports Valid with the completion texts, whatever
            // per-testcase statuses were logged in their own cells.
            MultilingualText completionMessage = MultilingualTextFactory.CreateResourceBased("Information_Execution_Completed", m_ResourceAssemblyName, m_ResourceLocation);
            m_TestResultTab.SetSummeryText(completionMessage);
            m_TestResultTab.LogMessage("Information_Text_MessageCell", null, null, new MultiLanguageString("Information_Execution_Completed", typeof (FeedbackWindow)));

            return TestcaseExecutionStatus.Valid;
        }

        /// <summary>
        /// Handles the preconditions of the execution
        /// </summary>
        /// <param name="plLogicCollection">Pl logic collection</param>
        /// <param name="status">Feedback tab status</param>
        private bool PreconditionHandling(List<ApplicationTestLogic> plLogicCollection, out TestcaseExecutionStatus status)
        {
            // The &= is not short-circuiting, so every testcase is checked and reports its own
            // precondition messages even after one fails.
            bool res = true;
            status = TestcaseExecutionStatus.None;
            foreach (ApplicationTestLogic testcase in plLogicCollection)
            {
                res &= m_PreconditionCheck.HandlePrecondition(testcase, m_TestResultTab, m_ApplicationTestCell, ref m_ExecutionProgress, out TestcaseExecutionStatus currentStatus);
                // Statuses are combined as flags; with two testcases returning None and Valid the
                // result is Valid.
                status |= currentStatus;
            }
            if (!res)
            {
                MultilingualText summeryFailMessage = MultilingualTextFactory.CreateResourceBased("Testcase_PreconditionNotMet", m_ResourceAssemblyName, m_ResourceLocation);
                m_TestResultTab.SetSummeryText(summeryFailMessage);
                m_TestResultTab.LogMessage("Error_Text_MessageCell", null, null,new MultiLanguageString("Testcase_PreconditionNotMet", typeof(FeedbackWindow)));
                // On failure the progress is disposed here, before Start returns the combined
                // status.
                m_ExecutionProgress.Dispose();
            }
            return res;
        }

        /// <summary>
        /// Iterates through all the selected testcase and handles the runtime execution
        /// </summary>
        /// <param name="plLogicCollection">Pl logic collection</param>
        /// <param name="exceptionHandled">Whether exception has been handled</param>
        /// <param name="testcaseStatus">Status of the testcase</param>
        private bool StartRuntimeExecution(List<ApplicationTestLogic> plLogicCollection, out bool exceptionHandled, out TestcaseExecutionStatus testcaseStatus)
        {
            m_ExecutionProgress.Update(new UpdateParameters(){ Text = Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Editor.Progress_EstablishConnection });
            exceptionHandled = false;
            // Abort messages are published only when exactly one testcase runs; with several
            // testcases, one failure does not end the whole run.
            bool abortedMessageToShow = plLogicCollection.Count == 1;
            testcaseStatus = TestcaseExecutionStatus.Valid;
            // exceptionHandled is overwritten on each pass, so after the loop it reflects only the
            // last testcase.
            foreach (ApplicationTestLogic testcaseLogic in plLogicCollection)
            {
                StartRuntimeExecution(testcaseLogic, abortedMessageToShow, out TestcaseExecutionStatus currentStatus, out exceptionHandled);
                testcaseStatus |= currentStatus;
            }
            // False only for a single testcase whose failure was already handled; e.g. one
            // testcase with a failed Run gives true && true, so Start returns the status here.
            return !(abortedMessageToShow && exceptionHandled);
        }

        /// <summary>
        /// Handles the runtime execution of the testcase
        /// </summary>
        /// <param name="testcaseEditorLogic">Logic object of the testcase</param>
        /// <param name="abortedMessageToShow">Whether the aborted message can be added</param>
        /// <param name="testcaseStatus">Status of the testcase</param>
        /// <param name="exceptionHandled">Whether exception has been handled</param>
        private void StartRuntimeExecution(ApplicationTestLogic testcaseEditorLogic, bool abortedMessageToShow, out TestcaseExecutionStatus testcaseStatus, out bool exceptionHandled)
        {
            // Starts at None and is overwritten by InitializePlcInstance; each failure branch
            // below sets it again.
            testcaseStatus = TestcaseExecutionStatus.None;
            IBrowsable testCaseBrowsable = testcaseEditorLogic.TestcaseBrowsable;
            IList<string> dbCollection = GetDbCollection(testcaseEditorLogic);
            // The PLC is the target the testcase scope links to; its scoped name labels the
            // testcase cell.
            IBrowsable plcBrowsable = (IBrowsable)(m_TestcaseUtility.GetScopeDO(testCaseBrowsable).TargetLink);
            IMessageCell testcaseCell = m_TestResultLogger.PublishTestcaseMessageCell(m_ApplicationTestCell, testCaseBrowsable, m_TestcaseUtility.GetScopedPlcName(plcBrowsable));

            IResolver dlcResolver = m_ExecutionContext.DlcResolver;
            // One log file per testcase; every exit path below ends with PublishSummary so the
            // file gets a summary.
            LogFileHandling logfile = new LogFileHandling(testCaseBrowsable, m_ExecutionContext.DlcManager);

            // Cancellation is checked before the first, second and third slow steps; each check
            // writes the summary, marks the testcase Aborted and throws OperationCanceledException
            // for Start to catch.
            if (m_ExecutionProgress.IsCancelRequested)
            {
                logfile.PublishSummary(true);
                testcaseStatus = TestcaseExecutionStatus.Aborted;
                throw new OperationCanceledException();
            }
            try
            {
                UpdateProgress(m_ExecutionProgress, Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Editor.Progress_EstablishConnection, Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Editor.Progress_PLCSIMInitialization);

                if (m_ExecutionProgress.IsCancelRequested)
                {
                    logfile.PublishSummary(true);
                    testcaseStatus = TestcaseExecutionStatus.Aborted;
                    throw new OperationCanceledException();
                }

                // Chooses cyclic or time-based run mode from the testcase tree before the runtime
                // is initialized with it.
                RunMode executionMode = GetInitialExecutionMode(testcaseEditorLogic.LogicalRoot);

                MultilingualText exceptionMessage;
                bool isPlcInitializeSuccess = InitializePlcInstance(dlcResolver, plcBrowsable, dbCollection, executionMode, testcaseCell, abortedMessageToShow, out exceptionMessage, out testcaseStatus);
                // exceptionMessage stays empty unless InitializePlcInstance caught a
                // RuntimeException and set it to a resource text, so a non-empty text means that
                // failure was already shown in the tab.
                exceptionHandled = exceptionMessage.ToString(System.Globalization.CultureInfo.InvariantCulture).Length > 0;

                if (!isPlcInitializeSuccess)
                {
                    // Tab message and abort message were already published inside
                    // InitializePlcInstance, so only the log file is updated here.
                    if (exceptionHandled)
                    {
                        logfile.UpdateLogFile(new List<MultilingualText> { exceptionMessage });
                        logfile.PublishSummary(true);
                        return;
                    }
                    // Initialization returned an error code other than OK without throwing; the
                    // status stays Valid as set by InitializePlcInstance, and a generic
                    // initialization failure is logged.
                    m_TestResultTab.LogMessage("Error_Text_MessageCell", null, testcaseCell,
                    new MultiLanguageString("Testcase_PLCSIM_Initialize_Failed", typeof(FeedbackWindow)));
                    m_TestResultLogger.PublishAbortMessage(abortedMessageToShow);
                    MultilingualText failedPlcsimInitMessage = MultilingualTextFactory.CreateResourceBased("Testcase_PLCSIM_Initialize_Failed", m_ResourceAssemblyName, m_ResourceLocation);
                    logfile.UpdateLogFile(new List<MultilingualText> { failedPlcsimInitMessage });
                    logfile.PublishSummary(true);
                    return;
                }

                try
                {
                    UpdateProgress(m_ExecutionProgress, Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Editor.Progress_EstablishConnection, Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Editor.Progress_PLCSIMSyncPoint);

                    if (m_ExecutionProgress.IsCancelRequested)
                    {
                        logfile.PublishSummary(true);
                        testcaseStatus = TestcaseExecutionStatus.Aborted;
                        throw new OperationCanceledException();
                    }

                    // A false result from Run is turned into a RuntimeException so it shares the
                    // error path of the catch block below.
                    if (!m_PlcRuntime.Run())
                    {
                        testcaseStatus = TestcaseExecutionStatus.PlcSimulationIssue;
                        throw new RuntimeException(RuntimeOperation.StartApplication);
                    }
                }
                catch (RuntimeException execute)
                {
                    // The exception's ExceptionMessage is used as a resource key into the
                    // FeedbackWindow resources.
                    MultilingualText message = MultilingualTextFactory.CreateResourceBased(execute.ExceptionMessage, m_ResourceAssemblyName, m_ResourceLocation);
                    m_TestResultTab.LogMessage("Error_Text_MessageCell", null, testcaseCell,  message);
                    m_TestResultLogger.PublishAbortMessage(abortedMessageToShow);
                    logfile.UpdateLogFile(new List<MultilingualText> { message });
                    logfile.PublishSummary(true);
                    testcaseStatus = TestcaseExecutionStatus.PlcSimulationIssue;
                    exceptionHandled = true;
                    return;
                }
                // The interpreter receives the progress field by ref, so it shares the cancel
                // state used by the checks above.
                InterpretationHandling interpretationHandler = new InterpretationHandling(m_PlcRuntime, m_TestResultLogger,  testcaseCell, logfile,ref m_ExecutionProgress);
                bool isLogUpdated = false;
                try
                {
                    interpretationHandler.StartInterpreter(dlcResolver, testcaseEditorLogic);
                }
                catch (RuntimeException execute)
                {
                    MultilingualText message = MultilingualTextFactory.CreateResourceBased(execute.ExceptionMessage, m_ResourceAssemblyName, m_ResourceLocation);
                    m_TestResultTab.LogMessage("Error_Text_MessageCell", null, testcaseCell, message);
                    logfile.UpdateLogFile(new List<MultilingualText> { message });
                    m_TestResultLogger.PublishAbortMessage(abortedMessageToShow);
                    testcaseStatus = TestcaseExecutionStatus.PlcSimulationIssue;
                    exceptionHandled = true;
                    isLogUpdated = true;
                }
                catch (OperationCanceledException)
                {
                    // Only when the interpreter was cancelled while on this testcase is the log
                    // treated as already updated and the status set to Aborted; the exception is
                    // rethrown so Start ends the run.
                    if (Equals(testCaseBrowsable, interpretationHandler.ActiveTestcaseBrowsable))
                    {
                        isLogUpdated = true;
                        testcaseStatus = TestcaseExecutionStatus.Aborted;

                    }
                    throw;
                }
                finally
                {
                    // Runs on success, runtime failure and cancellation; isLogUpdated tells the
                    // summary whether error or abort text was recorded.
                    logfile.PublishSummary(isLogUpdated);
                    interpretationHandler.DisposeInterpreterEvent();
                }
            }
            finally
            {
                // Always runs, so each testcase gets a new runtime from the resolver and a failed
                // one is never reused.
                m_PlcRuntime?.Close();
                m_PlcRuntime = null;
            }
        }

        /// <summary>
        /// Collects the distinct, non-empty DB names used by the testcase's variables, each wrapped
        /// in double quotes; names A, A and an empty one give a list holding only "A" in quotes.
        /// </summary>
        private static IList<string> GetDbCollection(ApplicationTestLogic testcaseEditorLogic)
        {
            return testcaseEditorLogic.SemanticData.VariableCollection.Where(x => !string.IsNullOrEmpty(x.DbName)).Select(x => "\"" + x.DbName + "\"").Distinct().ToList();
        }

        private bool InitializePlcInstance(IResolver dlcResolver, IBrowsable plcBrowsable, IList<string> dbCollection, RunMode executionMode, IMessageCell testcaseCell, bool abortedMessageToShow, out MultilingualText exceptionMessage, out TestcaseExecutionStatus testcaseStatus)
        {
            // Stored before the try so the caller's finally can close the runtime even when
            // Initialize throws.
            m_PlcRuntime = dlcResolver.Get<IPlcRuntime>();

            // Empty text marks the no-exception case for the caller.
            exceptionMessage = string.Empty;

            try
            {
                NetworkDetails ipAddress = m_UITargetDataProvider.GetPlcIpAddress(plcBrowsable);
                // Success means ErrorCode.OK; any other code returns false with no message,
                // leaving the caller to log a generic failure.
                ErrorCode error = m_PlcRuntime.Initialize(plcBrowsable, executionMode, dbCollection, ipAddress);
                testcaseStatus = TestcaseExecutionStatus.Valid;
                return error == ErrorCode.OK;
            }
            catch (RuntimeException exc)
            {
                // Catch path: the error is shown under the testcase cell and an abort message is
                // published here, so the caller only writes the log file.
                MultilingualText message = MultilingualTextFactory.CreateResourceBased(exc.ExceptionMessage, m_ResourceAssemblyName, m_ResourceLocation);

                m_TestResultTab.LogMessage("Error_Text_MessageCell", null, testcaseCell, message);
                m_TestResultLogger.PublishAbortMessage(abortedMessageToShow);

                exceptionMessage = message;
                testcaseStatus = TestcaseExecutionStatus.PlcSimulationIssue;
                return false;
            }
        }

        /// <summary>
        /// Sets the main and detail text of the progress in one update.
        /// </summary>
        private void UpdateProgress(IProgress progress, string text, string detailText)
        {
            progress.Update(new UpdateParameters
            {
                Text = text,
                DetailedText = detailText
            });
        }

        /// <summary>
        /// Requires the root to have a StatementStepNode among its children and that node to have a
        /// StatementRunNode child; whitespace siblings are skipped while searching.
        /// </summary>
        private RunMode GetInitialExecutionMode(Siemens.Automation.CommonServices.TextEditor.Tree.PLINode rootNode)
        {
            var stepNode = rootNode.FirstChild;
            while (!(stepNode is StatementStepNode))
            {
                stepNode = stepNode.NextNonWhitespaceSib;
            }
            var runNode = stepNode.FirstChild;
            while (!(runNode is StatementRunNode))
            {
                runNode = runNode.NextNonWhitespaceSib;
            }
            // The first run-cycle or run-time expression under the run statement decides the mode;
            // a run statement with neither falls back to CyclicRun.
            var mode = runNode.FirstChild;
            while (mode != null)
            {
                if (mode is ExpressionRunCycleNode)
                {
                    return RunMode.CyclicRun;
                }
                if (mode is ExpressionRunTimeNode)
                {
                    return RunMode.TimeRun;
                }
                mode = mode.NextNonWhitespaceSib;
            }
            return RunMode.CyclicRun;
        }
        #endregion
    }
}
