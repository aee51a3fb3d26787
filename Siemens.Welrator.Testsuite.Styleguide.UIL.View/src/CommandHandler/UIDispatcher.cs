/*
 * Routes a fixed set of command IDs to per-command handlers held in a table keyed by ID. Every
 * call is forwarded to the handler found for the command's ID. Before forwarding, the UI update
 * disables edit-type commands on read-only rulesets and on read-only Styleguide folders, and a
 * small allow-list is exempt from this. As a DLC object, Attach stores the working context and,
 * for a view context in the target manager, makes it the session's view context. PreDetach empties
 * the table, after which no command is routed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Common.TargetProvider;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Single entry point that forwards command calls to the handler registered for each command
    /// ID.
    /// </summary>
    internal class UIDispatcher : BaseCommandHandler, IDlc
    {
        /// <summary>
        /// Name of the folder property whose boolean value marks a Styleguide folder as read-only.
        /// </summary>
        private const string DisplayReadOnly = "DisplayReadOnly";
        /// <summary>
        /// Keys are exact, case-sensitive command IDs. The table is filled in the constructor and
        /// emptied in PreDetach.
        /// </summary>
        private readonly Dictionary<string, ICommandTarget> m_Container;

        // Note: "Application.EditObject" and "Testsuite.Styleguide.ExportRuleset"
        // are editing the values under context menu
        // so the EditObject command shall still work for template and FolderData.StyleguideFolder
        private readonly string[] AllowedReadOnlyCommands = new string[] { "Application.EditObject", "Testsuite.Styleguide.ExportRuleset" };

        internal UIDispatcher()
        {
            // The SPL provider and its UI provider are required, so a missing one makes both
            // construction and Clone throw.
            var productTypeProvider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.SPL);
          
            if (productTypeProvider == null)
            {
                throw new InvalidOperationException(@"Target configuration not available");
            }

            var uiDataProvider = productTypeProvider.GetUIDataProvider();

            if (uiDataProvider == null)
            {
                throw new InvalidCastException(@"Target-UI Configuration not available");
            }
            
            // Each ID gets its own handler instance; several IDs share the DisableContextMenu type
            // but not an instance.
            m_Container = new Dictionary<string, ICommandTarget>
            {
                {"Application.Styleguide.CreateRuleset", new CreateRuleset()},
                {"Application.Styleguide.RunRuleset", new RunRuleset(uiDataProvider)},
                {"Application.Styleguide.ShowBlockProperty", new ShowBlockProperty()},


                // CR 42284
                {"Common.Paste", new PasteRuleset()},
                {"Application.Print", new DisableContextMenu()},
                {"Application.PrintPreviewSem", new DisableContextMenu()},
                // CR44278 CommandExecution
                {"Library.ExportTexts", new DisableContextMenu()},
                {"Library.ImportTexts", new DisableContextMenu()},
                {"Application.GoOnline", new DisableContextMenu()},
                {"Application.GoOffline", new DisableContextMenu()},
                // CR46232 Allow to open customer or siemens rulesets only
                {"Application.EditObject", new OpenRulesetEditor()},
                // CR57999 Allow to delete ruleset from context menu
                {"Common.Delete", new DeleteRuleset()},
                {"Application.SearchReplace.OpenEditorWithSearchScopeValidation", new DisableContextMenu()},
                // CR59859 - Paste with Options
                {"Testsuite.PasteWithOptions", new PasteWithOptions()},

                // CR62622
                {"Application.Styleguide.ImportRuleset", new ImportRuleset()},
                // CR61932
                { "Testsuite.Styleguide.ExportRuleset", new ExportRuleset()},

            };
        }

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // A command is accepted only if its ID is in the table and the mapped handler also
            // accepts it.
            return m_Container.ContainsKey(command.CommandID) && m_Container[command.CommandID].IsResponsible(command);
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

            // Unlike the individual handlers, routing through here rejects an empty selection in
            // UI updates with an exception.
            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("Invalid object associated");
            }

            IBrowsable commandObject = command.CommandObjects[0] as IBrowsable;
            // The ruleset lookup is made for the first object even when that object is not an
            // IBrowsable.
            IBrowsable ruleset = RulesetBrowsableUtility.GetRulesetBrowsable(commandObject);

            if (commandObject != null)
            {
                // Commands on the allow-list skip both read-only checks and go straight to their
                // handler.
                if (!AllowedReadOnlyCommands.Contains(command.CommandID))
                {
                    // A read-only ruleset disables the command and returns true without asking the
                    // handler.
                    if (ruleset != null && ruleset.GetService<IRulesetDO>().IsReadOnly)
                    {
                        updateUi.Enabled = false;
                        return true;
                    }
                    // Folder checks apply only to the two exact Styleguide folder type names.
                    string typeName = commandObject.GetBrowsableType().TypeName;
                    
                    if (typeName == "Siemens.Welrator.Testsuite.StyleguideVirtualFolder" || typeName == "Siemens.Automation.DomainModel.FolderData.StyleguideFolder")
                    {
                        // CR55839 - Virtual Folder- READONLY Feature
                        IPropertyContainer browsProperty = commandObject.GetService<IPropertyContainer>();
                        // The property value is unboxed to bool, so the folder must expose
                        // DisplayReadOnly as a boolean.
                        bool readOnlyStatus = (bool)browsProperty[DisplayReadOnly].PropertyValue;
                        if (readOnlyStatus)
                        {
                            updateUi.Enabled = false;
                            return true;
                        }
                    }
                }
            }
            // IDs that are not in the table give false; known IDs take their enabled state and
            // result from their handler.
            return m_Container.ContainsKey(command.CommandID) && m_Container[command.CommandID].UpdateCommandUI(command, updateUi);
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // The handler is looked up without a ContainsKey check; an ID not in the table,
            // including any ID after PreDetach, throws KeyNotFoundException.
            return m_Container[command.CommandID].Execute(command);
        }

        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Undo behaviour comes from the same handler as execution, with the same lookup rule.
            return m_Container[command.CommandID].GetUndoBehavior(command);
        }

        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Descriptions are also filled by the mapped handler; the out values come from it
            // unchanged.
            m_Container[command.CommandID].GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        /// <summary>
        ///     Loads the dlc object
        /// </summary>
        /// <param name="workingContext">The working context</param>
        /// <returns>Success</returns>
        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // The working context is stored for every environment; only a view context in the
            // target manager also updates the session below.
            WorkingContext = workingContext;

            if (workingContext.WorkingContextEnvironment == WorkingContextEnvironment.TargetManager && workingContext.IsViewContext)
            {
                var instance = StyleguideManager.GetSessionInstance(workingContext);
                // Makes this context the session's view context, which other handlers read, for
                // example to resolve the command processor.
                instance.ViewWorkingContext = workingContext;
            }

            // Attach reports success whenever the context is not null.
            return true;
        }

        /// <summary>
        ///     Post loads the dlc object
        /// </summary>
        public void PostAttach()
        {
        }

        /// <summary>
        ///     Prior to unloading a dlc object, this method is called.
        /// </summary>
        public void PreDetach()
        {
            // Clearing the table makes OnIsResponsible false for every command and makes the other
            // delegating calls throw for any ID.
            m_Container.Clear();
        }

        /// <summary>
        /// Unloads a dlc object.
        /// </summary>
        public void Detach()
        {
        }

        /// <summary>
        /// Clones the dlc object
        /// </summary>
        /// <param name="workingContext">The working context</param>
        /// <returns>The cloned dlc object</returns>
        public IDlc Clone(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                // A null context is rejected before a new dispatcher, with its own provider
                // lookup, is built.
                throw new ArgumentNullException("workingContext");
            }

            // Returns a new instance with its own handler table, bound to the given working context.
            return new UIDispatcher { WorkingContext = workingContext };
        }

        /// <summary>
        /// Checks whether a context can be deleted
        /// </summary>
        public PreDetachResults CanUnload => PreDetachResults.Yes;

        /// <summary>
        /// Class name property
        /// </summary>
        public string ClassName => GetType().FullName;

        /// <summary>
        /// Set by Attach or by Clone; it stays null on an instance that was only constructed.
        /// </summary>
        public IWorkingContext WorkingContext { get; private set; }

    }
}
