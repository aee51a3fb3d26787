/*
 * Routes each application test command ID to its own handler object and forwards responsibility,
 * UI update, execution, undo behaviour and description calls to it. Each instance builds its table
 * in the constructor and passes the target data provider from the repository to the handlers that
 * need it. PreDetach empties the table, after which this instance recognises no command. Execution
 * runs a license check for a fixed subset of IDs before forwarding. As a DLC, an instance gets its
 * working context through Attach, or through Clone on a new instance.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.Openness.Exception;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler
{
    internal class OpennessDispatcher : BaseCommandHandler, IDlc
    {
        #region Fields
        /// <summary>
        /// Command IDs that need a valid license before they run; IDs not listed run without any
        /// check.
        /// </summary>
        private readonly List<string> m_APIListToLicenseCheck;
        /// <summary>
        /// Maps command ID to handler; a key must also pass that handler's own OnIsResponsible,
        /// otherwise the command is never claimed.
        /// </summary>
        private readonly Dictionary<string, ICommandTarget> m_Container;

        #endregion

        #region Constructor

        internal OpennessDispatcher()
        {
            // The same data provider instance is shared by SetScope and ExecuteTestcase; without
            // it the dispatcher cannot be built at all.
            var m_DataProvider =
            TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.ApplicationTest);

            if (m_DataProvider == null)
            {
                throw new ArgumentNullException("Target configuration not available");
            }

            m_Container = new Dictionary<string, ICommandTarget>
            {
                {"Testsuite.ApplicationTest.Openness.ImportTestcase", new ImportTestcase()},
                {"Testsuite.ApplicationTest.Openness.ExportTestcase", new ExportTestcase()},
                {"Testsuite.ApplicationTest.Openness.CreateTestcaseFromMasterCopy", new CreateTestcaseFromMastercopy()},
                {"Testsuite.ApplicationTest.Openness.SetScope", new SetScope(m_DataProvider) },
                {"Testsuite.ApplicationTest.Openness.GetScope", new GetScope() },
                {"Testsuite.ApplicationTest.Openness.ExecuteTestcase", new ExecuteTestcase(m_DataProvider) },
                {"Common.Delete", new DeleteTestcase() },
                {"Common.SetProperty" , new SetTestcaseProperties() },
                {"Testsuite.ApplicationTest.Openness.ShowInEditor", new ShowInEditor() }

            };

            m_APIListToLicenseCheck = new List<string>
            {
                "Testsuite.ApplicationTest.Openness.ShowInEditor",
                "Testsuite.ApplicationTest.Openness.ImportTestcase",
                "Testsuite.ApplicationTest.Openness.ExportTestcase",
                "Testsuite.ApplicationTest.Openness.ExecuteTestcase"
            };
        }

        #endregion Constructor

        #region Base Command Handler maethods

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (String.IsNullOrEmpty(command.CommandID))
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Both must hold: the ID is in the table and the handler itself accepts the command,
            // so a handler can still decline.
            return m_Container.ContainsKey(command.CommandID) &&
                   m_Container[command.CommandID].IsResponsible(command);
        }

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

            if (String.IsNullOrEmpty(command.CommandID))
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Enabled is written for unknown IDs too, where it becomes false, and the same flag is
            // returned.
            updateUi.Enabled = m_Container.ContainsKey(command.CommandID) &&
                   m_Container[command.CommandID].UpdateCommandUI(command, updateUi);

            return updateUi.Enabled;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (String.IsNullOrEmpty(command.CommandID))
            {
                throw new ArgumentException("CommandID is NULL");
            }
            // The license check comes before dispatch; if it fails, its result is returned and the
            // handler never runs.
            CommandResult licenseCheckResult = LicenseCheck(command);
            if (licenseCheckResult.ReturnCode != CommandReturnCodes.OK)
                return licenseCheckResult;

            // Indexes without ContainsKey, so an ID outside the table throws KeyNotFoundException;
            // this relies on OnIsResponsible having returned true first.
            return m_Container[command.CommandID].Execute(command);
        }

        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (String.IsNullOrEmpty(command.CommandID))
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Same direct lookup as OnExecute, with the same KeyNotFoundException for an unknown
            // ID, and likewise in OnGetDescription.
            return m_Container[command.CommandID].GetUndoBehavior(command);
        }

        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (String.IsNullOrEmpty(command.CommandID))
            {
                throw new ArgumentException("CommandID is NULL");
            }

            m_Container[command.CommandID].GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        #endregion Base Command Handler maethods

        #region IDlc implementation

        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // Attach only records the context; the handler table was already built by the
            // constructor.
            WorkingContext = workingContext;

            return true;
        }

        public void PostAttach()
        {
        }

        public void PreDetach()
        {
            // Clearing the table makes responsibility and UI checks return false and the direct
            // lookups throw, for this instance only.
            m_Container.Clear();
        }

        public void Detach()
        {
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // Returns a new instance bound to the new context, with its own handler table.
            OpennessDispatcher clone = new OpennessDispatcher();
            clone.WorkingContext = workingContext;
            return clone;
        }

        public PreDetachResults CanUnload
        {
            // Always reports that unloading may go ahead.
            get { return PreDetachResults.Succeeded; }
        }

        public string ClassName
        {
            get { return GetType().FullName; }
        }

        public IWorkingContext WorkingContext
        {
            get;
            private set;
        }

        #endregion IDlc implementation

        private CommandResult LicenseCheck(ICommand command)
        {
            if (String.IsNullOrEmpty(command.CommandID))
            {
                throw new ArgumentException("CommandID is NULL");
            }
            // The command's own context is required because the license checker is loaded from it.
            if (command.WorkingContext == null)
            {
                throw new ArgumentException("WorkingContext");
            }

            if (m_APIListToLicenseCheck.Contains(command.CommandID))
            {
                // Loaded afresh on each check; the cast throws InvalidCastException if the loaded
                // DLC is not an ILicenseChecker.
                var licenseChecker = (ILicenseChecker)command.WorkingContext.DlcManager.Load("Testsuite.LicenseChecker");
                if (!licenseChecker.HasValidLicense_WithoutFeedback())
                {
                    // The check gives no feedback of its own; the license error is carried in this
                    // returned result instead.
                    return new ShowException().LicenseNotFoundException();
                }
            }
            return new CommandResult(CommandReturnCodes.OK);
        }
    }
}
