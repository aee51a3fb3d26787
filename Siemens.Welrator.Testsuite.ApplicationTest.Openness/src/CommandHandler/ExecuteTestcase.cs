/*
 * Runs the application test cases named in a command. It first checks the simulation
 * preconditions, then turns the command's parameter list into browsables and resolves them to test
 * cases through the session. It refreshes each test case's scope, builds one logic object per test
 * case and starts them all under one indeterminate, non-cancelable progress. Failed preconditions
 * and an unusable selection return ExecutionError results, and a failed scope refresh throws.
 * After selection starts, every exit returns OK with a result wrapper built from one shared test
 * result tab handler, so its feedback and warning and error counts make up the outcome.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.Openness.CustomException;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Workflow;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement.Tab;
using Siemens.Welrator.Testsuite.Base.UIL.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Openness;
using Siemens.Welrator.Testsuite.Openness.Model.Browsables;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExecuteTestcaseLogic = Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.ExecuteTestcase;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler
{
    /// <summary>
    /// Built by the dispatcher with the shared target data provider, which supplies the view
    /// logic's UI data and is handed to every logic resolver call.
    /// </summary>
    internal class ExecuteTestcase : BaseCommandHandler
    {
        private readonly ITargetDataProvider m_ITargetDataProvider;

        /// <summary>
        /// Keys looked up in the command's Parameters list; ExtractParameterDetails shows how
        /// entries under these keys combine.
        /// </summary>
        private const string TestcaseParameterName = "testcase";
        private const string TestcaseListParameterName = "testcaseList";
        private const string ApplicationTestFolderParameterName = "applicationTestFolder";


        public ExecuteTestcase(ITargetDataProvider uiDataProvider)
        {
            if (uiDataProvider == null)
                throw new ArgumentNullException("Target-UI configuration not available");

            m_ITargetDataProvider = uiDataProvider;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // An empty CommandObjects collection is rejected as well, although the selection
            // itself is read from the Parameters argument and not from these objects.
            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
                throw new ArgumentNullException("CommandObjects");

            // One logic object serves the precondition checks, the tab reset, test case selection
            // and the final Start, so it is created before any check.
            var executeTestCase = new ExecuteTestcaseLogic(command.WorkingContext, m_ITargetDataProvider.GetUIDataProvider());
            // The three checks run in this order, and the first that fails returns its own
            // message; nothing has been read from the parameters yet.
            if (!executeTestCase.IsPlcSimInstalled)
            {
                return new CommandResult(CommandReturnCodes.ExecutionError)
                { Exception = new UserException("Testsuite.ApplicationTest.FeedbackMessage", "Error_Text_MessageCell", "Test case(s) execution precondition not met - Required S7-PLCSIM Advanced is not installed") };
            }
            if (!executeTestCase.IsPLCSIMCompatible)
            {
                return new CommandResult(CommandReturnCodes.ExecutionError)
                { Exception = new UserException("Testsuite.ApplicationTest.FeedbackMessage", "Error_Text_MessageCell", "Please install S7-PLCSIM Advanced V5.0 to start the test case execution") };

            }
            if (!executeTestCase.IsSimulationSupportEnabled)
            {
                return new CommandResult(CommandReturnCodes.ExecutionError)
                { Exception = new SupportSimulationNotEnabledException("Test case(s) execution precondition not met -  Project property 'Support Simulation' is not enabled") };
            }

            // The view's working context is preferred when there is one; it drives the result tab
            // and logic loading, while progress and the session use the command's own context.
            var workingContext = Utilities.ViewWorkingContext ?? command.WorkingContext;

            List<IBrowsable> selectedItems = ExtractParameterDetails(command);
            // A null list, an empty list or any null element is rejected; for example, a testcase
            // value that is not an IBrowsable becomes null through the as-cast and fails here.
            if (selectedItems == null || selectedItems.Count == 0 || selectedItems.Any(x => x == null))
            {
                return new CommandResult(CommandReturnCodes.ExecutionError)
                { Exception = new UserException("Testsuite.ApplicationTest.FeedbackMessage", "Error_Text_MessageCell", "Object(s) reference not set to an instance of an object") };
            }
            ISessionInformation sessionInformation =
                ApplicationTestManager.GetSessionInstance(command.WorkingContext);

            var testResultTabUIHndler = new TestResultTabHandler(workingContext ?? command.WorkingContext);
            // Resetting before selection means the feedback and counts returned below hold only
            // this run's messages.
            executeTestCase.ResetTestResultTabData(testResultTabUIHndler);
            TestcaseExecutionStatus status;
            var testcaseBrowsableList = executeTestCase.GetSelectedTestcase(selectedItems, sessionInformation, out status);
            // A failed selection still returns OK; the failure shows in the wrapper's success
            // flag, which is false on this path, and in the feedback the selection wrote.
            if (status != TestcaseExecutionStatus.Success)
            {
                return new CommandResult(CommandReturnCodes.OK, new TestResultWrapper(testResultTabUIHndler.FeedbackContext, testResultTabUIHndler.WarningCount, testResultTabUIHndler.ErrorCount, (status == TestcaseExecutionStatus.Success)));
            }

            var refreshScopeHandler = new ScopeRefreshHandler();
            // Every scope must refresh before any test starts; the first failure throws before
            // progress is opened or any logic is built.
            foreach (var testcase in testcaseBrowsableList)
            {
                if (!refreshScopeHandler.RefreshScope(testcase, sessionInformation))
                {
                    throw new InvalidOperationException("Scope for testcase could not be refreshed");
                }
            }

            // Opened only after all scopes refreshed and handed by ref to Start; this method never
            // closes it itself.
            var progress = ProgressServiceAccess.GetFromWorkingContext(command.WorkingContext).BeginProgress(new BeginProgressParameters()
            {
                Cancelable = false,
                Caption = Editor.Progress_Caption,
                Text = Editor.Progress_ConsistencyCheck,
                ProgressType = ProgressType.Indeterminate
            });

            var logicInstanceList = new List<ApplicationTestLogic>();
            // Each test case gets its own logic instance, all bound to the same feedback context,
            // so every result lands in one tab.
            foreach (var testcase in testcaseBrowsableList)
            {
                logicInstanceList.Add(GetLogicInstance(workingContext, testcase, testResultTabUIHndler.FeedbackContext));
            }
            // Test cases for which no ApplicationTestLogic was resolved are dropped without an
            // error, so Start can receive fewer instances than test cases, or none.
            logicInstanceList.RemoveAll((x => x == null));
            status = executeTestCase.Start(logicInstanceList, sessionInformation, ref progress);

            // The return code is OK whatever the run's outcome; success travels only in the
            // wrapper's flag.
            return new CommandResult(CommandReturnCodes.OK, new TestResultWrapper(testResultTabUIHndler.FeedbackContext, testResultTabUIHndler.WarningCount, testResultTabUIHndler.ErrorCount, status == TestcaseExecutionStatus.Success));
        }

        /// <summary>
        /// Matches only its own exact command ID; an empty ID gets past the null check and simply
        /// yields false.
        /// </summary>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (command.CommandID == null)
                throw new ArgumentException("CommandID is NULL");

            return command.CommandID == "Testsuite.ApplicationTest.Openness.ExecuteTestcase";
        }

        /// <summary>
        /// Enables the command UI exactly when OnIsResponsible does; updateUi is null-checked but
        /// never written.
        /// </summary>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            return OnIsResponsible(command);
        }

        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.Disabled;
        }

        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // One resource string serves as short description, long description and tooltip.
            simpleDescription = detailedDescription = tooltipText = Editor.UndoRedo_ExecuteTestcase;
        }

        /// <summary>
        /// Loads the resolver DLC from the view context for a single lookup and unloads it right
        /// away, so it is loaded afresh for every test case. If the loaded object is not an
        /// ILogicResolver, or what it returns is not an ApplicationTestLogic, the result is null,
        /// and OnExecute later removes it.
        /// </summary>
        private ApplicationTestLogic GetLogicInstance(IWorkingContext viewContext, IBrowsable testcaseBrowsable, IFeedbackContext testResultfeedbackContext)
        {
            if (testcaseBrowsable == null)
                throw new ArgumentNullException("testcaseBrowsable");

            ILogicResolver logicResolver = viewContext.DlcManager.Load("Testsuite.ApplicationTest.LogicResolverSupport") as ILogicResolver;
            var logicObj = logicResolver?.GetLogicResolverInstances(testcaseBrowsable, testResultfeedbackContext, m_ITargetDataProvider) as ApplicationTestLogic;
            viewContext.DlcManager.Unload((IDlc)logicResolver);
            return logicObj;
        }
        /// <summary>
        /// Walks the Parameters argument in order; it must be a List&lt;KeyValuePair&lt;string,
        /// object&gt;&gt; or the cast throws. A testcase value is appended, a testcaseList value
        /// replaces everything gathered so far (a null array makes the result null), and an
        /// applicationTestFolder value adds the folder the utility returns for it. For example,
        /// entries testcase A, testcaseList [B, C] and applicationTestFolder F yield B, C and the
        /// folder returned for F.
        /// </summary>
        private List<IBrowsable> ExtractParameterDetails(ICommand command)
        {
            List<IBrowsable> testCaseList = new List<IBrowsable>();
            IList requestParams = (IList)command.Arguments["Parameters"];
            foreach (var entry in ((List<KeyValuePair<string, object>>)requestParams))
            {
                if (entry.Key.Equals(TestcaseParameterName))
                {
                    if (entry.Value != null)
                        testCaseList.Add(entry.Value as IBrowsable);
                }

                if (entry.Key.Equals(TestcaseListParameterName))
                    testCaseList = ((IBrowsable[])entry.Value)?.Select(s => s).ToList();


                if (entry.Key.Equals(ApplicationTestFolderParameterName) && entry.Value != null)
                {
                    var testcaseUtility = new TestcaseBrowsableUtility();
                    testCaseList.Add(testcaseUtility.GetApplicationTestFolder((IBrowsable)entry.Value));
                }
            }
            return testCaseList;
        }
    }
}
