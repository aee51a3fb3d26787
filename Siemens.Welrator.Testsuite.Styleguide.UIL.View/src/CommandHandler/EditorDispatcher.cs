/*
 * Routes ruleset editor commands to a fixed set of sub-handlers keyed by command ID. The
 * constructor builds the dictionary once, after resolving the target UI data provider that the
 * scope handler needs. Each framework callback (responsibility, UI update, execute, undo behavior,
 * description) looks up the command ID and forwards to the matching handler. UI updates first
 * disable most commands when the selected ruleset is read-only. The lifecycle members bind a
 * working context and empty the dictionary on PreDetach, after which no command is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// This class will listen to the Command (in the context of styleguide menu)
    /// and call the appropriate handlers (sub-commands).
    /// </summary>
    internal class EditorDispatcher : BaseCommandHandler, IDlc
    {
        /// <summary>
        /// This is the container for all the editor specific sub command handlers.
        /// </summary>
        private readonly Dictionary<string, ICommandTarget> m_Container;

        /// <summary>
        /// List of commands enabled for view only rule sets
        /// </summary>
        private readonly string[] AllowedReadOnlyCommands = new string[] {"Testsuite.Ruleset.ExpandAll",
                                                                            "Testsuite.Ruleset.CollapseAll",
                                                                            "Testsuite.Ruleset.DisplayScope"};

        /// <summary>
        /// default c'tor
        /// </summary>
        internal EditorDispatcher()
        {
            // Both providers are resolved before the dictionary is built because SetScope receives
            // the UI provider. A missing provider stops construction with an exception, so no
            // dispatcher exists with a partial container.
            ITargetDataProvider dataProvider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.SPL);
            if (null == dataProvider)
            {
                throw new InvalidOperationException("Target configuration not available");
            }
            ITargetUiDataProvider uiDataProvider = dataProvider.GetUIDataProvider();
            if (null == uiDataProvider)
            {
                throw new InvalidCastException("Target-UI Configuration not available");
            }
                // Keys are compared case-sensitively by the default comparer, so each key must
                // match the ID spelling its handler checks; for example, export and import use
                // "TestSuite" while the others use "Testsuite".
                m_Container = new Dictionary<string, ICommandTarget>
                    {  {"Testsuite.Ruleset.InsertBefore", new InsertRow()},
                    {"Testsuite.Ruleset.InsertAfter", new AddRow()},
                    {"Testsuite.Ruleset.ExpandAll", new ExpandAll()},
                    {"Testsuite.Ruleset.CollapseAll", new CollapseAll()},
                    {"Common.Delete", new DeleteRule()},
                    {"Application.Rename", new RenameRuleAttributes()},
                    {"Common.Copy", new EditorGridCopy()},
                    {"Common.Paste", new EditorGridPaste()},
                    {"Testsuite.Ruleset.DisplayScope", new SetScope(uiDataProvider)},
                    {"TestSuite.Ruleset.ExportRules", new ExportRules()},
                    {"TestSuite.Ruleset.ImportRules", new ImportRules()},
                    {"Testsuite.Ruleset.AddAdditionalProperty", new AddAdditionalProperty()}
                    };
        }

        /// <summary>
        /// Responsible only when the ID is a key and the mapped handler also accepts the command.
        /// The short-circuit keeps the indexer from running for unknown IDs, which would otherwise
        /// throw KeyNotFoundException.
        /// </summary>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            return m_Container.ContainsKey(command.CommandID) && m_Container[command.CommandID].IsResponsible(command);
        }

        /// <summary>
        /// Method to update the UI 
        /// </summary>
        /// <param name="command"></param>
        /// <param name="updateUi"></param>
        /// <returns></returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            if (null == updateUi)
            {
                throw new ArgumentNullException("updateUi");
            }
            // Read-only check: the context object is reduced to its ruleset browsable, and if that
            // ruleset's IRulesetDO reports IsReadOnly, only the three view commands stay
            // available. Example: Common.Delete on a read-only ruleset is disabled and reported as
            // handled here without asking DeleteRule, while Testsuite.Ruleset.ExpandAll falls
            // through to its handler.
            IBrowsable browsable;
            browsable = command.ContextObject as IBrowsable;
            browsable = browsable.GetRulesetBrowsable();
            /// If it is Styleguide or RuleSet(individual rules), check for Readonly
            if (browsable != null && browsable.GetService<IRulesetDO>().IsReadOnly && !AllowedReadOnlyCommands.Contains(command.CommandID))
            {
                updateUi.Enabled = false;
                // Returning true marks the update as handled even though the command is disabled.
                return true;
            }
            // Unknown IDs return false without touching the UI update.
            return  m_Container.ContainsKey(command.CommandID) && m_Container[command.CommandID].UpdateCommandUI(command, updateUi);
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            // There is no key check here: an ID missing from the container makes the indexer throw
            // KeyNotFoundException, including after PreDetach has cleared it. This path therefore
            // expects IDs that OnIsResponsible accepted.
            return m_Container[command.CommandID].Execute(command);
        }

        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            // Same lookup as execution; each handler decides its own undo behavior.
            return m_Container[command.CommandID].GetUndoBehavior(command);
        }

        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            // The out parameters are filled by the handler; a missing ID throws before they are
            // assigned.
            m_Container[command.CommandID].GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        public bool Attach(Automation.Basics.IWorkingContext workingContext)
        {
            if (null == workingContext)
            {
                throw new ArgumentNullException("workingContext");
            }
            // Stores the context for later reads through WorkingContext; attaching always
            // succeeds.
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach()
        {
        }

        public void PreDetach()
        {
            // Dropping all handlers makes every later OnIsResponsible return false and every
            // indexed lookup throw.
            m_Container.Clear();
        }

        public void Detach()
        {
        }

        /// <summary>
        /// Returns this same instance rather than a new one and rebinds its WorkingContext, so the
        /// handlers in the container are shared across both contexts.
        /// </summary>
        public Automation.Basics.IDlc Clone(Automation.Basics.IWorkingContext workingContext)
        {
            if (null == workingContext)
            {
                throw new ArgumentNullException("workingContext");
            }
            WorkingContext = workingContext;
            return this;
        }

        public Automation.Basics.PreDetachResults CanUnload
        {
            get
            {
                // Unloading is never blocked.
                return Automation.Basics.PreDetachResults.CanDetach;
            }

        }

        public string ClassName
        {
            get
            {
                // Full type name, namespace included.
                return GetType().FullName;
            }
        }

        public IWorkingContext WorkingContext
        {
            get;
            private set;
        }
    }
}
