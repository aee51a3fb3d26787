/*
 * Runs the selected system test cases when the command with ID
 * "Testsuite.SystemTest.Openness.ExecuteTestcase" arrives. OnExecute reads test-case browsables
 * from the command's "Parameters" argument and narrows them through an ExecuteTestcaseHelper. For
 * each remaining test case it reuses the logic object already in the session or builds a view for
 * it, then runs all of them under a non-cancelable marquee progress and turns the returned
 * ExecutionStatus into a CommandResult. m_BrowsableIdsForDisposingView is filled while logic is
 * resolved, and DisposeObjects must run afterwards to close the views created for this run and to
 * dispose both loggers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.Openness.Model.Browsables;
using static Siemens.Welrator.Testsuite.Openness.Utilities;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution.Dependency;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement.Loggers;
using Siemens.Welrator.Testsuite.SystemTest.Openness.CustomExceptions;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

namespace Siemens.Welrator.Testsuite.SystemTest.Openness.CommandHandler
{
    /// <summary>
    /// The class is responsible for handling the Execute test case command
    /// </summary>
    internal class ExecuteTestcase : BaseCommandHandler
    {
        #region C'Tor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="semanticDataProvider">semantic data provider</param>
        public ExecuteTestcase(ISemanticDataProvider semanticDataProvider)
        {
            // The provider is kept for the case where a test case has no logic in the session and
            // a view has to be created for it.
            m_SemanticDataProvider = semanticDataProvider ??
                                     throw new ArgumentNullException(nameof(semanticDataProvider));
        }
        #endregion

        #region Protected Members
        /// <summary>
        /// check if Exceute testcase
        /// </summary>
        /// <param name="command"></param>
        /// <returns>true if testcase executes, else false</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // A missing CommandID raises an exception instead of returning false, so every command
            // offered to this handler needs an ID.
            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // The C# string == operator compares ordinally and case-sensitively, so only this
            // exact ID makes the handler responsible.
            return command.CommandID == "Testsuite.SystemTest.Openness.ExecuteTestcase";
        }

        /// <summary>
        /// Update the UI
        /// </summary>
        /// <param name="command">The context to be performed the command</param>
        /// <param name="updateUi">Ui element to be updated</param>
        /// <returns>true if the command is handled by this handler, else false</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // updateUi is checked but never changed; the answer comes only from the responsibility
            // check, which also throws for a null command.
            return OnIsResponsible(command);
        }

        /// <summary>
        /// Execute test case and return its status
        /// </summary>
        /// <param name="command">The context to be performed the command</param>
        /// <returns>command result</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // The test cases are read from Arguments, not from CommandObjects, but an empty
            // CommandObjects collection is still rejected, and it raises ArgumentNullException
            // just as a null one does.
            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentNullException("CommandObjects");
            }

            List<IBrowsable> testcases = ExtractParameterDetails(command);
            // A single null entry rejects the whole selection. The outcome is reported as a
            // UserCancel result carrying a feedback message rather than as a thrown exception.
            if (testcases == null || testcases.Count == 0 || testcases.Any(x => x == null))
            {
                return new CommandResult(CommandReturnCodes.UserCancel)
                {
                    Exception =
                      new UserException("Testsuite.SystemTest.FeedbackMessage", "Error_Text_MessageCell",
                        new MultilingualText("No test case(s) in the selected project to start the execution."))
                };
            }

            // Only the test result logger uses the view's working context when it is set; every
            // later step uses the command's context.
            IWorkingContext workingContext = ViewWorkingContext ?? command.WorkingContext;
            ISessionInformation sessionInformation = SessionManager.GetSessionMangerInstance.GetSessionInstance(command.WorkingContext);
            // One publisher instance is passed to both loggers, to the selection step and to the
            // execution step.
            ExecutionLogsPublisher executionLogsPublisher = new ExecutionLogsPublisher();
            // The "as" cast passes null to the logger when the context is not the concrete
            // WorkingContext type.
            TestResultLogger testResultLogger = new TestResultLogger(executionLogsPublisher, workingContext as WorkingContext);
            LogfileLogger logFileLogger = new LogfileLogger(executionLogsPublisher, command.WorkingContext?.DlcManager);
            PreconditionCheck preconditionCheck = new PreconditionCheck();
            ExecuteTestcaseHelper executionHelper = new ExecuteTestcaseHelper(command.WorkingContext, preconditionCheck);
            // The helper may return fewer browsables than it was given, down to none.
            List<IBrowsable> systemTestcases = executionHelper.GetSelectedTestcase(testcases, sessionInformation, executionLogsPublisher);
            if (systemTestcases.Count == 0)
            {
                // Nothing will run, but the loggers were already created, so they are disposed
                // before the early return.
                DisposeObjects(command, testResultLogger, logFileLogger);
                return new CommandResult(CommandReturnCodes.UserCancel)
                {
                    Exception =
                      new UserException("Testsuite.SystemTest.FeedbackMessage", "Error_Text_MessageCell",
                        new MultilingualText("No test case(s) in the selected project to start the execution."))
                };
            }
            IProgress progress = ProgressServiceAccess.GetFromWorkingContext(command.WorkingContext).BeginProgress(new BeginProgressParameters
            {
                Cancelable = false,
                Caption = StringResources.Editor.Progress_Caption,
                Text = StringResources.Editor.Progress_ConsistencyCheck,
                ProgressType = ProgressType.Marquee
            });
            // The logic objects are resolved after the progress has started; this step fills the
            // list of views to dispose.
            IEnumerable<ISystemTestLogic> systemTestLogicColl = GetSystemTestLogicCollection(command, systemTestcases);
            ExecutionStatus executionStatus = executionHelper.ExecuteTestcase(systemTestLogicColl, sessionInformation, progress, executionLogsPublisher, true);
            // The result is built before disposal because GetExecutionResult reads the feedback
            // context and the warning and error counts from the logger.
            CommandResult result = GetExecutionResult(executionStatus, testResultLogger);
            DisposeObjects(command, testResultLogger, logFileLogger);
            return result;
        }

        /// <summary>
        /// Reuses a logic object from the session when one exists; otherwise it creates a view with
        /// the feedback service's default context and records the browsable's domain-object Id so
        /// DisposeObjects can close that view. Example: three test cases, one already in the
        /// session, give three logic objects and two recorded Ids. The resolver and the feedback
        /// service are loaded by name, and either one missing raises NotSupportedException.
        /// </summary>
        private IEnumerable<ISystemTestLogic> GetSystemTestLogicCollection(ICommand command, List<IBrowsable> testcases)
        {
            ILogicResolver logicResolver = GetLogicalResolver(command);
            IFeedbackService feedbackService = command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService;
            if (feedbackService == null)
            {
                throw new NotSupportedException("Feedback service cannot be null");
            }
            // The list is replaced on each call, so only views created during this run are
            // tracked.
            m_BrowsableIdsForDisposingView = new List<string>();
            List<ISystemTestLogic> systemTestLogics = new List<ISystemTestLogic>();
            foreach (IBrowsable browsable in testcases)
            {
                ISystemTestLogic systemTestLogic = logicResolver.GetLogicInstancesIfExistsInSession(browsable) as ISystemTestLogic;
                if (systemTestLogic == null)
                {
                    systemTestLogic = logicResolver.GetLogicInstancesByCreatingView(browsable, feedbackService.DefaultContext, m_SemanticDataProvider) as ISystemTestLogic;
                    string browsableId = browsable.GetService<IDomainObject>().Id;
                    // The Id is recorded even when the created logic turns out to be null, so its
                    // view is still disposed.
                    m_BrowsableIdsForDisposingView.Add(browsableId);
                }
                systemTestLogics.Add(systemTestLogic);
            }

            // Null logic objects are dropped, so the returned count can be lower than the input
            // count.
            systemTestLogics.RemoveAll(x => x == null);
            return systemTestLogics;
        }

        /// <summary>
        /// Walks the parameter pairs in order with case-sensitive key matching. "systemtestcase"
        /// appends one browsable, "systemTestFolder" appends the folder resolved by
        /// TestcaseBrowsableUtility, and "systemtestcaseList" replaces the whole list with a copy
        /// of its array. Example: [("systemtestcase", A), ("systemtestcaseList", [B, C]),
        /// ("systemTestFolder", F)] gives [B, C, folder of F].
        /// </summary>
        private List<IBrowsable> ExtractParameterDetails(ICommand command)
        {
            List<IBrowsable> systemTestTcase = new List<IBrowsable>();
            // Any other type stored under "Parameters" raises InvalidCastException on this cast.
            List<KeyValuePair<string, object>> parameterDetails = (List<KeyValuePair<string, object>>)command.Arguments["Parameters"];
            foreach (KeyValuePair<string, object> subObjects in parameterDetails)
            {
                if (subObjects.Key.Equals("systemtestcase") && subObjects.Value != null)
                {
                    // A value that is not an IBrowsable is added as null, which OnExecute then
                    // rejects.
                    systemTestTcase?.Add(subObjects.Value as IBrowsable);
                }

                if (subObjects.Key.Equals("systemtestcaseList"))
                {
                    IBrowsable[] testcaseArray = (IBrowsable[])subObjects.Value;
                    // A null array sets the list to null; later keys then add nothing because of
                    // the null-conditional calls, and OnExecute treats the null result as no test
                    // cases.
                    systemTestTcase = testcaseArray?.Select(s => s).ToList();
                }

                if (subObjects.Key.Equals("systemTestFolder") && subObjects.Value != null)
                {
                    systemTestTcase?.Add(new TestcaseBrowsableUtility().GetSystemTestFolder((IBrowsable)subObjects.Value));
                }
            }

            return systemTestTcase;
        }
        #endregion
        #region Private Methods
        private ILogicResolver GetLogicalResolver(ICommand command)
        {
            // The resolver is loaded by name on every call rather than cached.
            ILogicResolver resolver = command.WorkingContext.DlcManager.Load("Testsuite.SystemTest.LogicResolverSupport") as ILogicResolver;
            if (resolver == null)
            {
                throw new NotSupportedException("Logic resolver cannot be null");
            }

            return resolver;
        }

        /// <summary>
        /// The three precondition failures map to UserCancel with their own messages;
        /// InvalidTargetAddress uses OpcuaServerAddressNotValidException instead of UserException.
        /// Every other status counts as Success. Example: AbortedByUser returns Success with a
        /// TestResultWrapper whose aborted flag is true.
        /// </summary>
        private CommandResult GetExecutionResult(ExecutionStatus executionStatus, TestResultLogger testResultLogger)
        {
            switch (executionStatus)
            {
                case ExecutionStatus.ServerNotRunning:
                    return new CommandResult(CommandReturnCodes.UserCancel)
                    {
                        Exception =
                          new UserException("Testsuite.SystemTest.FeedbackMessage", "Error_Text_MessageCell",
                            new MultilingualText("Test case(s) execution precondition not met – Target OPC UA server is not in RUN state."))
                    };
                  
                case ExecutionStatus.NotConnected:

                    return new CommandResult(CommandReturnCodes.UserCancel)
                    {
                        Exception =
                          new UserException("Testsuite.SystemTest.FeedbackMessage", "Error_Text_MessageCell",
                            new MultilingualText("Test case(s) execution precondition not met – Failed to connect the target OPC UA server."))
                    };

                case ExecutionStatus.InvalidTargetAddress:

                     return new CommandResult(CommandReturnCodes.UserCancel)
                    {
                        Exception =
                          new OpcuaServerAddressNotValidException("Test case(s) execution precondition not met – Please mention valid target OPC UA server address to continue the execution.")
                    };
                
                default:

                     TestResultWrapper result =
                    new TestResultWrapper(testResultLogger.FeedbackContext,
                      testResultLogger.WarningCount, testResultLogger.ErrorCount, executionStatus == ExecutionStatus.AbortedByUser);
                    return new CommandResult(CommandReturnCodes.Success, result);
            }
        }

        private void DisposeObjects(ICommand command, TestResultLogger testResultLogger, LogfileLogger logFileLogger)
        {
            // Views are disposed only when Ids were recorded, and the list is then cleared so a
            // later run on this handler does not dispose them again.
            if (m_BrowsableIdsForDisposingView.Any())
            {
                GetLogicalResolver(command).DisposeViews(m_BrowsableIdsForDisposingView);
                m_BrowsableIdsForDisposingView.Clear();
            }

            // Both loggers are disposed on every call, whether or not any views were created.
            testResultLogger.Dispose();
            logFileLogger.Dispose();
        }
        #endregion
        #region Fields
        private readonly ISemanticDataProvider m_SemanticDataProvider;
        /// <summary>
        /// The field is not readonly because each logic resolution replaces it. It starts empty so
        /// DisposeObjects works even when no logic was resolved.
        /// </summary>
        ICollection<string> m_BrowsableIdsForDisposingView = new List<string>();
        #endregion
    }
}
