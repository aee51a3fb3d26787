namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
    using Siemens.Welrator.Testsuite.Common.Resources.Constants;
    using Siemens.Welrator.Testsuite.Openness;
    using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
    using Siemens.Welrator.Testsuite.ApplicationTest.Openness.Constants;
    using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
    using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
    using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;

    /// <summary>
    /// This class handles the creation of testcase from mastercopy.
    /// </summary>
    class CreateTestcaseFromMastercopy : BaseCommandHandler
    {
        #region Private Variables

        /// <summary>
        /// The source masterCopy.
        /// </summary>
        private const string m_SourceMaster = "sourceMastercopy";

        /// <summary>
        /// The parts.
        /// </summary>
        private const string m_VisibleParts = "VisibleParts";

        #endregion

        /// <summary>
        /// Handling the in classes, processing the given command.
        /// </summary>
        /// <param name="command">The Command to be processed.</param>
        /// <returns>true if the command was processed by the actual class otherwise false.</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            // Only the create-from-master-copy command is handled. A null CommandID is rejected
            // above rather than treated as no match.
            return command.CommandID == OpennessCommandId.CreateTestcaseFromMasterCopy;
        }

        /// <summary>
        /// Updates the ui.
        /// </summary>
        /// <param name="command">The Command to be processed.</param>
        /// <param name="updateUi">The update ui.</param>
        /// <returns>true if the command was processed by the actual class otherwise false.</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // The assignment both sets the enabled state and returns it, so the command is enabled
            // exactly when this handler is responsible.
            return updateUi.Enabled = command.CommandID == OpennessCommandId.CreateTestcaseFromMasterCopy;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns> The command result.</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.Arguments == null)
            {
                throw new ArgumentException("Arguments");
            }

            // Arguments must hold a "Parameters" entry of this list type; a non-null value of
            // another type throws InvalidCastException.
            List<KeyValuePair<string, object>> parameters = (List<KeyValuePair<string, object>>)command.Arguments["Parameters"];
            var selectedTestcase = parameters.FirstOrDefault();

            // Only the first parameter is inspected. Its key must contain "sourceMastercopy" as a
            // substring, otherwise the command returns Failure.
            if (selectedTestcase.Key.Contains(m_SourceMaster))
            {
                selectedTestcase = parameters.FirstOrDefault();
                // A null master copy value leaves the collection null through the
                // null-conditional, which is reported below as the null-parameter error.
                IBrowsableCollection coreObjectCollection = ((IBrowsable)selectedTestcase.Value)?.GetRelatedObjects(new string[] { m_VisibleParts }, null, null, null, BrowsableCollectionBehavior.DefaultBehavior);
                if (coreObjectCollection == null)
                {
                    CommandResult commandResult = new CommandResult(CommandReturnCodes.Failure);
                    commandResult.Exception = new UserException("Testsuite.ApplicationTest.FeedbackMessage", "Error_Text_MessageCell", new MultilingualText[] { ErrorMessage.CreateFrom_NullParam });
                    return commandResult;
                }

                // All objects are checked before any is pasted, so one incompatible object stops
                // the command with nothing created.
                if (!CheckIfObjectsAreCompatible(coreObjectCollection))
                {
                    CommandResult commandResult = new CommandResult(CommandReturnCodes.NonCompatibleError);
                    commandResult.Exception = new UserException("Testsuite.ApplicationTest.FeedbackMessage", "Error_Text_MessageCell", new MultilingualText[] { ErrorMessage.CreateFrom_NonCompatibleError });
                    return commandResult;
                }

                List<IBrowsable> newlyAddedTestcases = new List<IBrowsable>();
                foreach (IBrowsable testcase in coreObjectCollection)
                {
                    IBrowsable newlyCreatedTestcase = null;
                    // Objects are pasted one at a time. A failure stops the loop with
                    // NonCompatibleError, and test cases already created are not removed here.
                    if (!ExecuteWorkflow(command, testcase, out newlyCreatedTestcase))
                    {
                        return new CommandResult(CommandReturnCodes.NonCompatibleError, null);
                    }

                    newlyAddedTestcases.Add(newlyCreatedTestcase);
                }

                // Only the first created test case is returned. With an empty parts collection
                // this is null while the result still reports Success.
                return new CommandResult(CommandReturnCodes.Success, newlyAddedTestcases.FirstOrDefault());
            }

            return new CommandResult(CommandReturnCodes.Failure);
        }

        /// <summary>
        /// Check if both versions are compatible for instructions copy.
        /// </summary>
        /// <param name="coreObjectCollection">The core object collection.</param>
        /// <returns>
        /// True or false indicating if objects are compatible.
        /// </returns>
        private bool CheckIfObjectsAreCompatible(IBrowsableCollection coreObjectCollection)
        {
            DataExtractor dataExtractor = new DataExtractor();
            foreach (IBrowsable coreObject in coreObjectCollection)
            {
                // Each object's subtype must equal the application test context name, ignoring
                // case. An empty collection counts as compatible.
                if (!string.Equals(dataExtractor.GetSubType(coreObject), ApplicationContext.SiclApplicationTest.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Executes the work flow.
        /// </summary>
        /// <param name="command">The command data.</param>
        /// <param name="testcase">The object core data .</param>
        /// <param name="newlyAddedBrowsable">The newly added object.</param>
        /// <returns>True or false indicating whether workflow is executed.</returns>
        private bool ExecuteWorkflow(ICommand command, IBrowsable testcase, out IBrowsable newlyAddedBrowsable)
        {
            newlyAddedBrowsable = null;

            // get the application test folder
            TestcaseBrowsableUtility utility = new TestcaseBrowsableUtility();
            // The first command object is the paste target. It is replaced by its application test
            // folder when one is found; otherwise it is used as given.
            var browsableInterface = command.CommandObjects[0] as IBrowsable;
            var applicationTestFolder = utility.GetApplicationTestFolder(browsableInterface);
            browsableInterface = applicationTestFolder != null ? applicationTestFolder : browsableInterface;

            // get the application test parent folder
            Dictionary<string, object> param;
            // InitializeParentFolder also supplies the parameter dictionary that the paste
            // workflow receives, extended below.
            IBrowsable folderToOpen = utility.InitializeParentFolder(browsableInterface, out param);

            IPlatformWrapper platFormWrapper = new PlatformWrapper(folderToOpen);

            // Create manager and populate it
            IWorkingContextProvider workerProvider = folderToOpen.GetService<IWorkingContextProvider>();
            ISessionInformation manager = ApplicationTestManager.GetSessionInstance(command.WorkingContext);
            // The session manager is pointed at the target folder's working context before the
            // workflow is taken from it.
            manager.WorkingContextProvider = workerProvider;
            utility.GetTestcaseCollection(manager, folderToOpen);

            // Get proper workflow and execute it
            IWorkflow workflow = manager.WorkflowManager.GetWorkflow("Common.Paste");

            TestsuiteInformation information = new TestsuiteInformation();
            // The paste command uses an empty Id. The undo text comes from the Undo_CopyTestcase
            // resource in the assembly of the Pnv type.
            information.CommandId = "Testsuite.Paste";
            information.Id = string.Empty;
            information.UndoDescription = new UndoDescription
            {
                ResourceId = "Undo_CopyTestcase",
                ResourceAssembly = typeof(Pnv).Assembly.ManifestModule.Name,
                TypeName = typeof(Pnv).FullName,
                SupportedValues = new object[0]
            };

            // Dictionary.Add throws if InitializeParentFolder has already placed any of these
            // keys.
            param.Add("CoreObjectData", testcase);
            // Name is null when the object has no property container or no name attribute.
            param.Add("Name", testcase.GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?.PropertyValue.ToString());
            param.Add("PasteScopeAllowed", false);

            // For copy paste inside test suite, the information object is needed as WorkflowParameter.Information then copy paste operation need the test suite control to copy paste.
            information.Data = param;

            // Execute workflow for paste testcases...
            var resultData = workflow.Execute(platFormWrapper, new List<TestsuiteInformation> { information }, false);

            // Finally paste testcases to screen
            if (resultData.Status == Status.Success)
            {
                // The results are added to the application test folder's collection, which yields
                // the new browsables.
                IBrowsable virtualFolder = utility.GetApplicationTestFolder(browsableInterface);
                TestcaseCollection dataCollection = utility.GetTestcaseCollection(manager, virtualFolder);

                // On success the workflow result must be a List of ITestcaseDO; a non-null value
                // of another type throws InvalidCastException.
                List<ITestcaseDO> resultDoList = (List<ITestcaseDO>)resultData.Result;
                List<IBrowsable> newlyAddedTestcases = dataCollection.Add(resultDoList, virtualFolder, false);

                // Currently copy paste of testcase happens one by one, so list wil havr only a single value.
                newlyAddedBrowsable = newlyAddedTestcases.FirstOrDefault();

                return true;
            }

            // Any status other than Success returns false and leaves the out value null.
            return false;
        }
    }
}
