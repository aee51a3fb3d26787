using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic.Import
{
    /// <summary>
    /// Common class to handle all the import ruleset cases
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    ///  <include file="../../Resources/DocComments/UIL/ViewLogic/CommandHandlingLogic/Import/ImportRulesetHandler.xml" path="//class[@name='ImportRulesetHandler']/doc/summary" />
    internal abstract class ImportRulesetHandler : IDisposable
    {
        #region Fields
        private bool m_Dispose;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the session.
        /// </summary>
        /// <value>The session.</value>
        internal ISessionInformation Session { get; private set; }

        /// <summary>
        /// Gets the progress.
        /// </summary>
        /// <value>The progress.</value>
        internal ProgressWindow Progress { get; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor sets the required fields to import the ruleset.
        /// </summary>
        /// <param name="session">Session informations.</param>
        /// <param name="progress">Information about progress bar.</param>
        protected ImportRulesetHandler(ISessionInformation session, ProgressWindow progress)
        {
            // Both arguments are required. Dispose later sets Session to null, and ExecuteWorkflow
            // reads it, so imports must run before disposal.
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (progress == null)
            {
                throw new ArgumentNullException(nameof(progress));
            }
            Session = session;
            Progress = progress;
        }
        #endregion

        #region Methods
        protected abstract IWorkflowExtensionHandler GetWorkflowExtensionHandler();

        /// <summary>
        /// This method calls workflow for the ruleset import.
        /// </summary>
        /// <param name="filePath">Files path to import rulesets from the file.</param>
        /// <param name="parentBrowsable">Parent browsable of the imported ruleset.</param>
        /// <param name="extensionToBeValidated">Validates given file extension.</param>
        /// <param name="importedBrowsables">Imported browsables.</param>
        /// <returns>Returns true if the import ruleset is success otherwise false.</returns>
        ///  <include file="../../Resources/DocComments/UIL/ViewLogic/CommandHandlingLogic/Import/ImportRulesetHandler.xml" path="//class[@name='ImportRulesetHandler']/method[@name='ImportRuleset']/doc/summary" />
        ///  <include file="../../Resources/DocComments/UIL/ViewLogic/CommandHandlingLogic/Import/ImportRulesetHandler.xml" path="//class[@name='ImportRulesetHandler']/method[@name='ImportRuleset']/doc/returns" />
        public virtual bool ImportRuleset(IReadOnlyCollection<string> filePath, IBrowsable parentBrowsable, bool extensionToBeValidated, out List<IBrowsable> importedBrowsables)
        {
            importedBrowsables = new List<IBrowsable>();
            // The progress window brackets the workflow. Publish callbacks call ContinueProgress
            // on it while Execute runs.
            Progress.StartProgress();

            var workflowResult = ExecuteWorkflow(parentBrowsable, filePath, extensionToBeValidated);

            Progress.EndProgress();
            importedBrowsables = GetImportedBrowsable(workflowResult, parentBrowsable);
            // Only a Finished workflow counts as success. GetImportedBrowsable also returns an
            // empty list for any other status.
            return workflowResult.Status == Status.Success;
        }

        /// <summary>
        /// Gets the imported browsable.
        /// </summary>
        /// <param name="workflowResult">Result of workflow executation</param>
        /// <param name="parentBrowsable">Parent browsable</param>
        /// <returns>List of created rulesets IBrowsable</returns>
        private List<IBrowsable> GetImportedBrowsable(IWorkflowResult workflowResult, IBrowsable parentBrowsable)
        {
            List<IBrowsable> importedBrowsable = new List<IBrowsable>();
            if (workflowResult.Status != Status.Success)
            {
                return importedBrowsable;
            }
            // A virtual folder is resolved to its styleguide folder. If none is found, the folder
            // itself is used.
            if (parentBrowsable is IVirtualFolder)
            {
                parentBrowsable = FolderParentHelper.GetStyleguideFolder(parentBrowsable) ?? parentBrowsable;
            }
            RulesetCollection rulesetCollection = GetRulesetCollection(parentBrowsable) as RulesetCollection;
            // A collection of any other type gives an empty result.
            if (rulesetCollection is null)
            {
                return new List<IBrowsable>();
            }

            // A Finished workflow's Result must be an ImportResult. Any other type makes this cast
            // throw InvalidCastException.
            ImportResult importResult = (ImportResult)workflowResult.Result;

            List<IRulesetDO> createdRulesetDos = importResult.CreatedRulesets;
            List<string> updatedRulesetDosIds = importResult.UpdatedRulesetIds;

            // Created rulesets are added before the joins so that their browsables can be found.
            // Updated rulesets are looked up by Id only.
            rulesetCollection.Add(createdRulesetDos, parentBrowsable, false);

            // Browsables are matched to rulesets by domain object Id and kept in collection order.
            importedBrowsable.AddRange(
                rulesetCollection.Cast<IBrowsable>()
                .Join(
                    createdRulesetDos,
                    rulesetBrowsable => rulesetBrowsable.GetService<IDomainObject>().Id,
                    rulesetDo => (rulesetDo as IDomainObject).Id,
                    (rulesetBrowsable, rulesetDo) => rulesetBrowsable));

            importedBrowsable.AddRange(
                rulesetCollection.Cast<IBrowsable>()
                .Join(
                    updatedRulesetDosIds,
                    rulesetBrowsable => rulesetBrowsable.GetService<IDomainObject>().Id,
                    rulesetDoId => rulesetDoId,
                    (rulesetBrowsable, rulesetDoId) => rulesetBrowsable));

            // Distinct drops a browsable matched more than once, e.g. an Id reported as both
            // created and updated.
            return importedBrowsable.Distinct().ToList();
        }

        /// <summary>
        /// This method starts the workflow to import the ruleset.
        /// </summary>
        /// <param name="filePath">Files path to import ruleset form the file.</param>
        /// <param name="parentBrowsable">Parent browsable of ruleset.</param>
        /// <param name="extensionToBeValidated">Validates given file extension.</param>
        /// <returns>Import workflow result.</returns>
        ///  <include file="../../Resources/DocComments/UIL/ViewLogic/CommandHandlingLogic/Import/ImportRulesetHandler.xml" path="//class[@name='ImportRulesetHandler']/method[@name='ExecuteWorkflow']/doc/summary" />
        ///  <include file="../../Resources/DocComments/UIL/ViewLogic/CommandHandlingLogic/Import/ImportRulesetHandler.xml" path="//class[@name='ImportRulesetHandler']/method[@name='ExecuteWorkflow']/doc/returns" />

        private IWorkflowResult ExecuteWorkflow(IBrowsable parentBrowsable, IEnumerable<string> filePath, bool extensionToBeValidated)
        {
            var workflow = Session.WorkflowManager.GetWorkflow("ImportRuleset");
            IWorkflowExtension workflowExtension = (IWorkflowExtension)workflow;
            IWorkflowExtensionHandler workflowHandler = GetWorkflowExtensionHandler();
            // The subscription lets the subclass receive publish events while Execute runs. It is
            // removed again after Execute returns.
            workflowHandler.RegisterPublishResultEvent(workflowExtension);

            var environmentInfo = new TestsuiteInformation
            {
                Data = new Dictionary<string, object>
                {
                    { "FileName", filePath.ToArray() },
                    { "ExtensionCheckSupport", extensionToBeValidated }
                },
                UndoDescription = new UndoDescription
                {
                    ResourceId = nameof(ExportImportResource.Import_Ruleset_Undo),
                    ResourceAssembly = typeof(ExportImportResource).Assembly.ManifestModule.Name,
                    TypeName = typeof(ExportImportResource).FullName,
                    SupportedValues = new object[0],
                }
            };

            // For a virtual folder, the workflow runs on its model parent, and CreateCoreFolder
            // names the folder type. Otherwise the key is still present but holds an empty string.
            if (parentBrowsable is IVirtualFolder)
            {
                parentBrowsable = ((IVirtualFolder)parentBrowsable).ModelParent;
                environmentInfo.Data.Add("CreateCoreFolder", "Siemens.Automation.DomainModel.FolderData.StyleguideFolder");
            }
            else
            {
                environmentInfo.Data.Add("CreateCoreFolder", string.Empty);
            }

            GetRulesetCollection(parentBrowsable);

            // parentBrowsable may now be the model parent, while GetImportedBrowsable still
            // receives the caller's original browsable.
            var workflowResult = workflow.Execute(new PlatformWrapper(parentBrowsable), new List<TestsuiteInformation>() { environmentInfo }, false);

            workflowHandler.UnregisterPublishResultEvent(workflowExtension);

            return workflowResult;
        }
        /// <summary>
        /// Gets the Ruleset Collection
        /// </summary>
        /// <param name="parentBrowsable">Parent browsable</param>
        /// <returns>IBrowsable collection</returns>

        private IBrowsableCollection GetRulesetCollection(IBrowsable parentBrowsable)
        {
            var rulesetExtension = parentBrowsable.GetService<IWorkingContextProvider>().WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBaseBrowsingExtension>();
            // "AggregatedElements" selects which children the ruleset browsing extension returns
            // for parentBrowsable.
            return ((IGenericBrowserBrowsingExtension)rulesetExtension).GetAdditionalChildren(parentBrowsable, new[] { "AggregatedElements" }, null, null, null);
        }

        /// <summary>
        /// This method reset the parameters of ruleset import.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Specify to dispose all unmanaged and managed resources
        /// </summary>
        /// <param name="shouldDispose">true if you want to dispose</param>
        protected virtual void Dispose(bool shouldDispose)
        {
            // A repeated Dispose call does nothing.
            if (m_Dispose)
            {
                return;
            }
            // Only Session is released. Progress keeps its reference.
            Session = null;
            m_Dispose = true;
        }
        #endregion
    }
}
