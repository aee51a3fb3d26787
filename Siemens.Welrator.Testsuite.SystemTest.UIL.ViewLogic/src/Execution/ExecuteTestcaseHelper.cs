using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Renrebex.Testsuite.Runtime;
using Siemens.Renrebex.Testsuite.Runtime.Interfaces;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution.Dependency;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution
{
    /// <summary>
    /// Checks the license, collects the selected test cases, runs the offline preconditions for all
    /// of them, then interprets each test case against one shared OpcuaRuntime.
    /// </summary>
    internal class ExecuteTestcaseHelper
    {
        #region private Members

        private readonly IWorkingContext m_ExecutionContext;    //ExecutionContext
        private readonly IPreconditionCheck m_PreconditionCheck;    // Check if precondition Met or not
        private readonly TestcaseBrowsableUtility m_TestcaseUtility = new TestcaseBrowsableUtility();    //TestcaseUtility;

        #endregion private Members

        #region Constructor

        public ExecuteTestcaseHelper(IWorkingContext workingContext, IPreconditionCheck preconditionCheck)
        {
            m_ExecutionContext = workingContext ?? throw new ArgumentNullException(nameof(workingContext));
            m_PreconditionCheck = preconditionCheck ?? throw new ArgumentNullException(nameof(preconditionCheck));
        }

        #endregion Constructor

        /// <summary>
        /// Check for the license availability and return boolean
        /// </summary>
        /// <returns>true if license is available else false</returns>
        public bool IsLicenseAvailable()
        {
            // A missing or wrongly typed checker throws NotSupportedException. A false result
            // comes only from HasValidLicense.
            if (!(m_ExecutionContext.DlcManager.Load("Testsuite.LicenseChecker") is ILicenseChecker
                licenseChecker))
            {
                throw new NotSupportedException("License checker cannot be null");
            }

            return licenseChecker.HasValidLicense();
        }

        /// <summary>
        ///  Get selected testcase from the collection
        /// </summary>
        /// <param name="selectedObjects">Collection of logical</param>
        /// <param name="session">Session Object to look for the browsable collection if the
        /// selected objects are <see cref="IFolderComponent" /></param>
        /// <param name="publisher">Execution log publisher to publish error if test case is not
        /// found</param>
        /// <returns>returns collection of test case to be executed</returns>
        internal List<IBrowsable> GetSelectedTestcase(IList selectedObjects, ISessionInformation session,
                                                        IExecutionLogsPublisher publisher)
        {
            // When nothing is selected, a title and a finished summary are still logged so the
            // result window shows a completed run, and the empty list is returned. The publisher
            // is used only in that case.
            var selectedTestcases = m_TestcaseUtility.GetTestcaseCollection(selectedObjects, session, out _);
            if (!selectedTestcases.Any())
            {
                publisher.LogSystemTestTitle();
                publisher.LogTestResultFeedbackSummary("Testcase_Execution_Finished");
                publisher.LogMessage("Testcase_Execution_Finished", MessageType.Information, MessageCellParentType.None);
            }
            return selectedTestcases;
        }

        /// <summary>
        ///  Execute the test case using interpreter
        /// </summary>
        /// <param name="systemTestLogicCollection">Collection of logical object to be executed</param>
        /// <param name="session">Session Object to look for the browsable collection</param>
        /// <param name="executionProgress">Progress of the execution</param>
        /// <param name="publisher">Publisher for execution logs</param>
        /// <param name="breakEarly">flag to tell if execution should break at first failure</param>
        /// <returns>returns the status of the execution</returns>
        internal ExecutionStatus ExecuteTestcase(IEnumerable<ISystemTestLogic> systemTestLogicCollection,
                                                ISessionInformation session, IProgress executionProgress,
                                                IExecutionLogsPublisher publisher, bool breakEarly = false)
        {
            if (systemTestLogicCollection == null)
            {
                throw new ArgumentNullException(nameof(systemTestLogicCollection));
            }

            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (executionProgress == null)
            {
                throw new ArgumentNullException(nameof(executionProgress));
            }

            //Publish the Tiltle of the testcase.
            publisher.LogSystemTestTitle();
            publisher.LogTestResultFeedbackSummary("Testcase_Execution_Started");
            //Create OPCUA Runtime.
            using var opcuaRuntime = new OpcuaRuntime();

            try
            {
                //Handle offline preondition
                publisher.LogTestResultFeedbackSummary("Testcase_Execution_InProgress");
                //Preconditions
                var precondResult = PreconditionHandling(systemTestLogicCollection, executionProgress, session, publisher, breakEarly);
                // A precondition status other than Success is returned as is; the finally block
                // still disposes the progress.
                if (precondResult != ExecutionStatus.Success)
                {
                    return precondResult;
                }
                // Only a Success status keeps this true. For example, statuses Success, Fail,
                // Success leave it false from the second test case onward.
                var executionResult = true;
                //Execute the testcases.
                foreach (var systemTestLogic in systemTestLogicCollection)
                {
                    //Publish testcase name to test results.
                    var scopeName = systemTestLogic.TestcaseBrowsable.GetService<IDomainObject>()?.Name;
                    publisher.LogTestcaseName(systemTestLogic.TestcaseBrowsable);

                    //Create new interpreter.
                    var interpreter = new TestcaseInterpreter(systemTestLogic.SemanticData,
                                                                publisher,
                                                                opcuaRuntime, systemTestLogic.SelectedScope);

                    var status = interpreter.Interpret(systemTestLogic.LogicalRoot, scopeName,
                                                        executionProgress);
                    executionResult &= status == ExecutionStatus.Success;
                    // With breakEarly, a Fail or Error is returned at once, before that test
                    // case's file summary and CloseLogger. Other non-Success statuses let the loop
                    // continue.
                    if (breakEarly && (status == ExecutionStatus.Fail || status == ExecutionStatus.Error))
                    {
                        return status;
                    }

                    // Cancellation is checked only after each Interpret returns. The catch below
                    // turns it into an Aborted summary and the Cancelled status.
                    if (executionProgress.IsCancelRequested)
                    {
                        throw new OperationCanceledException();
                    }

                    //Log execution summary to log file.
                    LogExecutionSummaryToFile(publisher, executionResult);
                    //Close the opened log file.
                    publisher.CloseLogger();
                }

                //Log execution summary to test results.
                LogExecutionSummaryToTestResult(publisher, executionResult);
            }
            catch (OperationCanceledException)
            {
                publisher.LogTestResultFeedbackSummary("Testcase_Execution_Aborted");
                publisher.LogMessage("Testcase_Execution_Aborted", MessageType.Error, MessageCellParentType.None);
                publisher.CloseLogger();
                return ExecutionStatus.Cancelled;
            }
            finally
            {
                // Runs on every exit path, including early returns, so callers must not use
                // executionProgress afterwards.
                executionProgress.Dispose();
            }

            // Success means the run completed. Failed test cases show up only in the
            // FinishedWithError summary, not in this return value.
            return ExecutionStatus.Success;
        }

        private ExecutionStatus PreconditionHandling(IEnumerable<ISystemTestLogic> systemTestLogicCollection, IProgress executionProgress,
                                                     ISessionInformation session, IExecutionLogsPublisher publisher, bool breakEarly = false)
        {
            // Without breakEarly, every test case is checked even after a failure, so the display
            // covers all of them.
            var offlinePrecondition = true;
            var resultCollection = new List<ICollection<IOpcuaFolderReaderResult>>();
            var testcaseList = new List<IBrowsable>();
            foreach (var systemTestLogic in systemTestLogicCollection)
            {
                //Handle Precondition checks.
                var (status, serverValidationResult) = m_PreconditionCheck.HandleOfflinePrecondition(systemTestLogic, executionProgress, session, publisher, breakEarly);
                // An early return here skips DisplayResult, so no server interface result is
                // shown.
                if (breakEarly && status == ExecutionStatus.PreconditionNotMet)
                {
                    return ExecutionStatus.PreconditionNotMet;
                }

                offlinePrecondition &= status == ExecutionStatus.Success;
                //If tods file check failed then get the nodes which are not found in tods file.
                resultCollection.Add(serverValidationResult);
                testcaseList.Add(systemTestLogic.TestcaseBrowsable);
            }
            //Display the nodes which are not found in tods file.
            var loadInterfaceResult = new DisplayLoadServerInterfaceResult();
            loadInterfaceResult.DisplayResult(resultCollection, testcaseList);

            //Execute the testcases only if offline precondition are met.
            if (!offlinePrecondition)
            {
                publisher.LogTestResultFeedbackSummary("Testcase_PreconditionNotMet");
                publisher.LogMessage("Testcase_PreconditionNotMet", MessageType.Error, MessageCellParentType.None);
                publisher.CloseLogger();
            }

            // If a cancel was also requested, the caller logs Aborted after the PreconditionNotMet
            // message.
            if (executionProgress.IsCancelRequested)
            {
                throw new OperationCanceledException();
            }

            if (!offlinePrecondition)
            {
                // Unmet preconditions return Cancelled, not PreconditionNotMet, and
                // ExecuteTestcase passes that status on unchanged.
                return ExecutionStatus.Cancelled;
            }

            return ExecutionStatus.Success;
        }

        /// <summary>
        /// To Log Execution Summary to the test result
        /// </summary>
        /// <param name="publisher">Publisher for result view</param>
        /// <param name="interpretationStatus">status for execution</param>
        private static void LogExecutionSummaryToTestResult(IExecutionLogsPublisher publisher, bool interpretationStatus)
        {
            // Both outcomes are logged as Information, including FinishedWithError.
            if (interpretationStatus)
            {
                publisher.LogTestResultFeedbackSummary("Testcase_Execution_Finished");
                publisher.LogToWindow("Testcase_Execution_Finished", MessageType.Information, MessageCellParentType.None);
            }
            else
            {
                publisher.LogTestResultFeedbackSummary("Testcase_Execution_FinishedWithError");
                publisher.LogToWindow("Testcase_Execution_FinishedWithError", MessageType.Information, MessageCellParentType.None);
            }
        }

        /// <summary>
        /// To Log Execution Summary to created log file
        /// </summary>
        /// <param name="publisher">Publisher for result view</param>
        /// <param name="interpretationStatus">status for execution</param>
        private static void LogExecutionSummaryToFile(IExecutionLogsPublisher publisher, bool interpretationStatus)
        {
            if (interpretationStatus)
            {
                publisher.LogToFile("Testcase_Execution_Finished", MessageType.Information, MessageCellParentType.None);
            }
            else
            {
                publisher.LogToFile("Testcase_Execution_FinishedWithError", MessageType.Information, MessageCellParentType.None);
            }
        }
    }
}
