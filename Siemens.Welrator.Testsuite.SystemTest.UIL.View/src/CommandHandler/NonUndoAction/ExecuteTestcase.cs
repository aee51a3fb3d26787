/*
 * Runs the test cases selected in a command. After a license check it collects the selected test
 * cases, opens a cancelable progress, resolves a system-test logic for each test case and hands
 * them all to the helper for execution. Logics already in the session are reused. For the others a
 * view is created, its domain object id is remembered in m_BrowsableIdsForDisposingView, and those
 * views are disposed once execution returns. A test-result logger and a logfile logger share one
 * publisher for the run and are disposed on every return after they are created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution.Dependency;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement.Loggers;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.NonUndoAction
{
    /// <summary>
    /// Implements the command "ExecuteTestcase"
    /// </summary>
    internal class ExecuteTestcase : BaseCommandHandler
    {
        #region Fields

        //unwanted view instance
        private ICollection<string> m_BrowsableIdsForDisposingView = new List<string>();
		/// <summary>
		/// Handed to the logic resolver whenever a test case has no logic in the session and a view
		/// must be created for it; the constructor rejects null.
		/// </summary>
		private readonly ISemanticDataProvider m_SemanticDataProvider;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ExecuteTestcase(ISemanticDataProvider semanticDataProvider)
        {
            m_SemanticDataProvider = semanticDataProvider ?? throw new ArgumentNullException(nameof(semanticDataProvider));
        }
        #endregion

        #region BaseCommandHandler Members (override)

        /// <summary>
        /// Checks whether this command is responsible for the given command object.
        /// </summary>
        /// <param name="command"></param>
        /// <exception cref="ArgumentNullException">command == null</exception>
        /// <exception cref="ArgumentException">command.CommandID == null</exception>
        /// <returns>True if responsible, else False</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID + is null");
            }

            // Exact string comparison, so any other non-null ID means this handler is not
            // responsible.
            return command.CommandID == "Testsuite.SystemTest.ExecuteTestcase";
        }

        /// <summary>
        /// Updates the commands UI
        /// </summary>
        /// <param name="command">The command object</param>
        /// <param name="updateUi">UIUpdate object</param>
        /// <exception cref="ArgumentNullException">If command is null</exception>
        /// <exception cref="ArgumentNullException">If updateUI is null</exception>
        /// <returns>True if commands UI could be updated</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // Enable this command
            updateUi.Enabled = true;
            return true;
        }

        /// <summary>
        /// Returns the behavior of this command class if the command will be executed.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // Command is not undo-able
            return TargetUndoBehavior.None;
        }

        /// <summary>
        /// Description for Undo-/Redo-/History-List
        /// </summary>
        /// <param name="command"></param>
        /// <param name="simpleDescription"></param>
        /// <param name="detailedDescription"></param>
        /// <param name="tooltipText"></param>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // All three texts for the undo/redo and history lists are the same resource string.
            simpleDescription = detailedDescription = tooltipText =
                StringResources.Editor.UndoRedo_ExecuteTestcase;
        }

        /// <summary>
        /// Performs the command action
        /// </summary>
        /// <param name="command">ICommand</param>
        /// <exception cref="ArgumentNullException">command == null</exception>
        /// <exception cref="ArgumentException">command.CommandObjects == null</exception>
        /// <returns>Command result</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects + is null");
            }

            var preconditionCheck = new PreconditionCheck();
            // The helper does the license check, the selection lookup and the run itself; it gets
            // the working context and a fresh precondition checker for this execution.
            var executeTestcaseHelper = new ExecuteTestcaseHelper(command.WorkingContext, preconditionCheck);
            var commandResult = new CommandResult(CommandReturnCodes.Ok);
            // Without a license the command ends with Ok before any logger, progress or view is
            // created.
            if (!executeTestcaseHelper.IsLicenseAvailable())
            {
                return commandResult;
            }

            var sessionInformation = SessionManager.GetSessionMangerInstance.GetSessionInstance(command.WorkingContext);
            var workingContext = command.WorkingContext as WorkingContext;
            // The same publisher is given to both loggers, to the selection lookup and to the run.
            var publisher = new ExecutionLogsPublisher();
            var testResultLoggin = new TestResultLogger(publisher, workingContext);
            var logfileLogger = new LogfileLogger(publisher, workingContext.DlcManager);
            var testCases = executeTestcaseHelper.GetSelectedTestcase(command.CommandObjects, sessionInformation, publisher);
            // An empty selection ends with Ok, but the loggers already exist and must be disposed
            // first.
            if (!testCases.Any())
            {
                testResultLoggin.Dispose();
                logfileLogger.Dispose();
                return commandResult;
            }
            IProgress commandProgressService;
            try
            {
                // Opened before any view is created, so a failure here leaves nothing to clean up
                // but the loggers.
                commandProgressService = BeginAndGetExecutionProgress(command);
            }
            catch (DlcManagerException)
            {
                testResultLoggin.Dispose();
                logfileLogger.Dispose();
                // Only a DlcManagerException from opening the progress becomes Failed; other
                // exceptions propagate.
                return new CommandResult(CommandReturnCodes.Failed);
            }
            // This call records the views it creates in m_BrowsableIdsForDisposingView, so it must
            // run before the disposal check below.
            IEnumerable<ISystemTestLogic> logics = GetSystemTestLogicCollection(command, testCases);
            executeTestcaseHelper.ExecuteTestcase(logics, sessionInformation, commandProgressService, publisher, false);
            // Runs only after execution returns, so the temporary views stay alive during the run;
            // views of logics already in the session were never recorded and remain.
            if (m_BrowsableIdsForDisposingView.Any())
            {
                var logicResolver = GetLogicalResolver(command);
                logicResolver.DisposeViews(m_BrowsableIdsForDisposingView);
                // Cleared so that the next execution on this handler instance starts with an empty
                // list.
                m_BrowsableIdsForDisposingView.Clear();
            }
            testResultLoggin.Dispose();
            logfileLogger.Dispose();
            // No outcome of the run is checked here; a completed pass always returns Ok.
            return commandResult;
        }

        private IProgress BeginAndGetExecutionProgress(ICommand command)
        {
            // The progress is cancelable and starts with the consistency-check text; OnExecute
            // passes it on to the helper for the run.
            return ProgressServiceAccess.GetFromWorkingContext(command.WorkingContext)
                                        .BeginProgress(new BeginProgressParameters
                                        {
                                            Cancelable = true,
                                            Caption = StringResources.Editor.Progress_Caption,
                                            Text = StringResources.Editor.Progress_ConsistencyCheck,
                                            ProgressType = ProgressType.NormalTimerHidden
                                        });
        }

        /// <summary>
        /// The method gets ISystemTestLogic instance.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="testcases"></param>
        /// <returns></returns>
        private IEnumerable<ISystemTestLogic> GetSystemTestLogicCollection(ICommand command, List<IBrowsable> testcases)
        {
            var logicResolver = GetLogicalResolver(command);
            // Needed only for its DefaultContext, which each newly created view receives; a
            // missing service throws NotSupportedException before any view exists.
            var feedbackService = command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService;
            if (feedbackService == null)
            {
                throw new NotSupportedException("Feedback service cannot be null");
            }

            // Replaced with a fresh list on each call, so it holds only ids of views created for
            // this run.
            m_BrowsableIdsForDisposingView = new List<string>();
            var logics = new List<ISystemTestLogic>();
            foreach (var testcase in testcases)
            {
                // A logic already present in the session is reused, and its view is not recorded
                // for disposal.
                var logic = logicResolver.GetLogicInstancesIfExistsInSession(testcase) as ISystemTestLogic;
                if (logic == null)
                {
                    // Otherwise a view is created to obtain the logic; the as cast gives null if
                    // the result is not an ISystemTestLogic.
                    logic = logicResolver.GetLogicInstancesByCreatingView(testcase, feedbackService.DefaultContext, m_SemanticDataProvider) as ISystemTestLogic;
                    var id = testcase.GetService<Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal.IDomainObject>().Id;
                    // The id is recorded even if the created logic is null, so that view is still
                    // disposed after the run.
                    m_BrowsableIdsForDisposingView.Add(id);
                }
                logics.Add(logic);
            }
            // Nulls from either path are dropped, so the helper receives only usable logics; three
            // test cases with one unresolved give two logics.
            logics.RemoveAll(x => x == null);
            return logics;
        }

        private ILogicResolver GetLogicalResolver(ICommand command)
        {
            // Loaded on each call; used here to find or create logics and in OnExecute to dispose
            // the temporary views.
            if (!(command.WorkingContext.DlcManager.Load("Testsuite.SystemTest.LogicResolverSupport") is ILogicResolver logicResolver))
            {
                throw new NotSupportedException("Logic resolver cannot be null");
            }

            return logicResolver;
        }
        #endregion
    }
}
