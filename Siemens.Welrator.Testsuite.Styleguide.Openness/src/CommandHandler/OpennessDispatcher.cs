/*
 * Routes platform commands to a fixed set of rule set and scope handlers keyed by command ID,
 * after loading the SPL target and UI configuration that the constructor needs to build them. Each
 * command callback checks its input, looks up the handler registered for the command's ID and
 * forwards the call, so the dictionary built in the constructor is state that every callback
 * shares. Execution first runs a license check for four of the IDs and stops with a license
 * failure result when no valid license is found. As a DLC it records its working context on Attach
 * or Clone and empties the handler map in PreDetach, after which no command is accepted.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.DataExchange.Common;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
    using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
    using Siemens.Welrator.Testsuite.Common.TargetProvider;
    using Siemens.Welrator.Testsuite.Common.Licensing;
    using Siemens.Welrator.Testsuite.Openness.Exception;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Acts both as the command handler the platform calls and as a loadable DLC, so one instance
    /// holds the handler map together with its working context.
    /// </summary>
    internal class OpennessDispatcher : BaseCommandHandler, IDlc
    {
        /// <summary>
        /// Container to manage different calling sequences
        /// </summary>
        private Dictionary<string, ICommandTarget> m_Container;

        /// <summary>
        /// Constant API-List To check License
        /// </summary>
        private readonly List<string> m_APIListToLicenseCheck;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpennessDispatcher"/> class.
        /// Constructor initializes different CommandTargets
        /// </summary>
        internal OpennessDispatcher()
        {
            // The SPL product's data provider supplies the UI provider that SetScope and
            // RunRuleset require, so none of the handlers is created without it.
            ITargetDataProvider targetInformation = TargetRepository.GetTargetRepoInstance.GetDataProvider(Siemens.Welrator.Testsuite.Common.Services.TargetProvider.ProductSupport.SPL);

            if (targetInformation == null)
            {
                throw new InvalidOperationException("Target configuration not available");
            }

            ITargetUiDataProvider uiProvider = targetInformation.GetUIDataProvider();
          
            if (uiProvider == null)
            {
                throw new InvalidCastException("Targer-UI Configuration not available");
            }

            // Keys are full command IDs. Two keys use the shared "Common." prefix, so generic
            // delete and property commands also come here, and the handler's own IsResponsible
            // still decides for those.
            m_Container = new Dictionary<string, ICommandTarget>
            {
                { "Testsuite.Styleguide.Openness.SetScope", new SetScope(uiProvider) },
                { "Testsuite.Styleguide.Openness.GetScope", new GetScope() },
                { "Testsuite.Styleguide.Openness.CopyScope", new CopyScope() },
                { "Testsuite.Styleguide.Openness.RunRuleset", new RunRuleset(uiProvider) },
                { "Testsuite.Styleguide.Openness.ExportRuleset", new ExportRuleset() },
                { "Testsuite.Styleguide.Openness.ImportRuleset", new ImportRuleset() },
                { "Testsuite.Styleguide.Openness.CreateFrom", new CreateRulesetFromMastercopy() },
                { "Common.Delete", new DeleteRuleset() },
                { "Common.SetProperty", new SetRulesetProperties() },               
                { "Testsuite.Styleguide.Openness.ShowInEditor", new ShowInEditor() },
            };

            // Only these four IDs trigger the license lookup in LicenseCheck. For example,
            // "Testsuite.Styleguide.Openness.GetScope" executes without it.
            m_APIListToLicenseCheck = new List<string> { "Testsuite.Styleguide.Openness.ShowInEditor", "Testsuite.Styleguide.Openness.ImportRuleset", "Testsuite.Styleguide.Openness.ExportRuleset", "Testsuite.Styleguide.Openness.RunRuleset" };
        }

        /// <inheritdoc/>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (string.IsNullOrEmpty(command.CommandID))
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // An unregistered ID returns false without calling any handler. A registered ID still
            // needs the handler's own IsResponsible to agree.
            return  m_Container.ContainsKey(command.CommandID) && m_Container[command.CommandID].IsResponsible(command);
        }

        /// <inheritdoc/>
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

            if (string.IsNullOrEmpty(command.CommandID))
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // The assignment both sets Enabled and returns it. An unknown ID disables the UI
            // entry, and otherwise the handler's UpdateCommandUI result decides.
            return updateUi.Enabled = m_Container.ContainsKey(command.CommandID) && m_Container[command.CommandID].UpdateCommandUI(command, updateUi);
        }

        /// <inheritdoc/>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // License Check
            CommandResult result = LicenseCheck(command);
            // Any code other than Succeeded, such as the license failure result, is handed back
            // unchanged and the handler is never run.
            if (result.ReturnCode != CommandReturnCodes.Succeeded)
            {
                return result;
            }

            // The indexer needs an ID present in the map and throws KeyNotFoundException
            // otherwise, so this relies on OnIsResponsible having accepted the ID. The empty-ID
            // check happens inside LicenseCheck before this line.
            return m_Container[command.CommandID].Execute(command);
        }

        /// <inheritdoc/>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (string.IsNullOrEmpty(command.CommandID))
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Like OnExecute, this assumes the ID was accepted earlier, since there is no
            // ContainsKey guard here.
            return m_Container[command.CommandID].GetUndoBehavior(command);
        }

        /// <inheritdoc/>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (string.IsNullOrEmpty(command.CommandID))
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // All three out values come from the registered handler.
            m_Container[command.CommandID].GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        #region IDLC Interface Overrides

        /// <inheritdoc/>
        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // The context is stored before the environment check, so it is kept for every
            // environment.
            this.WorkingContext = workingContext;

            if (workingContext.WorkingContextEnvironment == WorkingContextEnvironment.Client)
            {
                bool isViewContext = workingContext.IsViewContext;
            }

            // Attach reports success for any non-null context.
            return true;
        }

        /// <inheritdoc/>
        public void PostAttach()
        {
        }

        /// <inheritdoc/>
        public void PreDetach()
        {
            // After clearing, OnIsResponsible returns false for every command, and OnExecute finds
            // no handler.
            m_Container.Clear();
        }

        /// <inheritdoc/>
        public void Detach()
        {
        }

        /// <inheritdoc/>
        public IDlc Clone(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // Clone returns a new instance bound to the new context, with its own set of handlers.
            OpennessDispatcher clone = new OpennessDispatcher();
            // The clone's constructor repeats the target lookup, so it can throw the same
            // configuration exceptions. It builds its own handler map rather than sharing this
            // one.
            clone.WorkingContext = workingContext;
            return clone;
        }

        /// <inheritdoc/>
        public PreDetachResults CanUnload
        {
            // Unloading is never refused.
            get { return PreDetachResults.Successfull; }
        }

        /// <inheritdoc/>
        public string ClassName
        {
            // Reports the runtime type, so a subclass would report its own name.
            get { return this.GetType().FullName; }
        }

        /// <inheritdoc/>
        public IWorkingContext WorkingContext
        {
            get;
            private set;
        }

        #endregion
        #region Helper Methods

        /// <summary>
        /// License Check
        /// </summary>
        /// <param name="command">Executing command</param>
        /// <returns>License Check - CommandNotExecuted else Succeeded</returns>
        private CommandResult LicenseCheck(ICommand command)
        {
            if (string.IsNullOrEmpty(command.CommandID))
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // The working context is needed to reach the DlcManager that loads the license checker
            // below.
            if (command.WorkingContext == null)
            {
                throw new ArgumentException("WorkingContext");
            }

            // The && short-circuits, so the license checker DLC is loaded and cast only for IDs in
            // the license list. The check uses the variant without user feedback.
            if (m_APIListToLicenseCheck.Contains(command.CommandID) && !((ILicenseChecker)command.WorkingContext.DlcManager.Load("Testsuite.LicenseChecker")).HasValidLicense_WithoutFeedback())
            {
                // ShowException builds the failure CommandResult that OnExecute returns as it is.
                return new ShowException().LicenseNotFoundException();
            }

            // Commands outside the list, and listed ones with a valid license, pass with
            // Succeeded.
            return new CommandResult(CommandReturnCodes.Succeeded);
        }

        #endregion
    }
}
