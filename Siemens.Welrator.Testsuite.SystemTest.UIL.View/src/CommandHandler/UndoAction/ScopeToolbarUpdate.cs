/*
 * Shows a system testcase's execution scope in a read-only toolbar field. The constructor takes
 * the testcase data object from the browsable, subscribes to its scope change event, and creates a
 * read-only string property adapter. Each UI update refreshes that adapter and passes it to the
 * toolbar inside a property container. Scope changes raised in an undo action context refresh it
 * immediately. The command itself stays disabled, and executing it returns Fail.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using Siemens.Automation.Basics.DataBinding;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.UndoAction
{
    internal class ScopeToolbarUpdate : BaseCommandHandler
    {
        /// <summary>
        /// Testcase data object whose ExecutionScope supplies the displayed value; the constructor
        /// subscribes to its ScopeChanged event.
        /// </summary>
        private readonly ISystemTestcaseDO m_SystemTestcaseDo;
        /// <summary>
        /// A single adapter is reused across updates, so the last value set persists between UI
        /// refreshes and events.
        /// </summary>
        private readonly IPropertyAdapter m_ScopePropertyAdapter;

        public ScopeToolbarUpdate(IBrowsable systemTestcase)
        {
            if (systemTestcase == null)
            {
                throw new ArgumentNullException("systemTestcase");
            }

            this.m_SystemTestcaseDo = systemTestcase.GetService<ISystemTestcaseDO>();
            this.m_SystemTestcaseDo.ScopeChanged += this.OnScopeChanged;

            // The adapter starts with an empty string; its name matches the PropertyName given to
            // the toolbar in OnUpdateCommandUi.
            this.m_ScopePropertyAdapter = new BasePropertyAdapter<string>(
                "ScopeSelector",
                string.Empty, null, null, null, null, null);
            ((BasePropertyAdapter<string>)this.m_ScopePropertyAdapter).SetReadOnly(true);
        }

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // A null CommandID throws instead of returning false.
            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            return command.CommandID == "Testsuite.SystemTest.UpdateScopeToolbar";
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.ContextObject == null)
            {
                throw new ArgumentException("ContextObject");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Refreshing before building the container makes the toolbar show the current scope
            // even when no undo event has arrived.
            this.UpdateScopePropertyAdapter();

            IPropertyContainer propertyContainer =
                new BasePropertyContainer(new IPropertyAdapter[] { this.m_ScopePropertyAdapter });

            // Only UI update objects that carry data receive the container; other kinds only get
            // Enabled set.
            if (updateUi is ICommandUIUpdateData commandUIUpdateData)
            {
                commandUIUpdateData.PropertyContainer = propertyContainer;
                commandUIUpdateData.PropertyName = "ScopeSelector";
            }

            // Disabled in every case, so the field only displays the scope.
            updateUi.Enabled = false;
            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            return new CommandResult(CommandReturnCodes.Fail);
        }

        private void OnScopeChanged(object sender, SystemTestScopeChangedEventArgs e)
        {
            // Changes raised outside an undo action are ignored here; the next OnUpdateCommandUi
            // call picks them up.
            if (e.Context != EventContext.UndoAction)
            {
                return;
            }

            this.UpdateScopePropertyAdapter();
        }

        private void UpdateScopePropertyAdapter()
        {
            // Takes the address of the first scope entry. It is null when ExecutionScope is null
            // or empty, or when that entry's address is null.
            var scope = this.m_SystemTestcaseDo.ExecutionScope?.FirstOrDefault()?.OpcuaAddress;

            var scopeValidator = new OpcuaServerAddressValidator();
            // A scope that passes validation is shown as is; otherwise the default scope message
            // is shown instead.
            this.m_ScopePropertyAdapter.PropertyValue = scopeValidator.Validate(scope)
                ? scope
                : StringResources.Scope.DefaultMessageForScopeDisplay;
        }
    }
}
