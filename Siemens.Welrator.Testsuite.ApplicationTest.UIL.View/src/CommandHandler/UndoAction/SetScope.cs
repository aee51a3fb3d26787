using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.ScopeSelector;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using System;
using System.Collections.Generic;
using System.Globalization;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Validator;
using System.Linq;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// Command handler that shows and edits the PLC a testcase runs on, through a property adapter
    /// with auto-completion and validation.
    /// </summary>
    class SetScope : BaseCommandHandler
    {
        /// <summary>
        /// This member implements browsable of testcase.
        /// </summary>
        private readonly IBrowsable m_TestcaseBrowsable;

        /// <summary>
        /// This member implements the object model.
        /// </summary>
        private ITestcaseDO m_TestcaseDO;

        /// <summary>
        /// Indicates the target PLC.
        /// </summary>
        private IPropertyAdapter m_ScopePropertyAdapter;

        /// <summary>
        /// This member implements the target UI configuration
        /// </summary>
        private ITargetUiDataProvider m_TargetUiDataProvider;

        /// <summary>
        /// The default constructor.
        /// </summary>
        /// <param name="testcaseBrowsable">testcase browsable</param>
        /// <param name="uiProvider">UI Provider for Target to get respective ScopedPLc names </param>
        internal SetScope(IBrowsable testcaseBrowsable, ITargetUiDataProvider uiProvider)
        {
            m_TestcaseBrowsable = testcaseBrowsable ?? throw new ArgumentNullException("testcaseBrowsable");
            m_TargetUiDataProvider = uiProvider ?? throw new ArgumentNullException("Target-UI configuration not available");

            // Subscribes for the handler's lifetime, so scope changes made elsewhere are pushed
            // into the adapter.
            m_TestcaseDO = testcaseBrowsable.GetService<ITestcaseDO>();
            m_TestcaseDO.ScopeChanged += TestcaseDO_ScopeChanged;
        }

        /// <summary>
        /// This method gets executed during the execution phase of the command and
        /// contains the actual code for the realization of the command functionality.
        /// </summary>
        /// <param name="command">The command which gets executed.</param>
        /// <returns>Command result</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            // Nothing is done on execute. The scope is changed from the adapter's change event,
            // and this path always reports PartialSuccessful.
            return new CommandResult(CommandReturnCodes.PartialSuccessful);
        }

        /// <summary>
        /// This method is called during the command to execute the given command is responsible or not.
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>If True command has to process else it is not processed</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            return command.CommandID == "Testsuite.AppliationTest.ScopeSelector";
        }

        /// <summary>
        /// The method is called during context menu actions.
        /// </summary>
        /// <param name="command">The command for which the update of the UI has to be executed.</param>
        /// <param name="updateUi">The description object declares how the UI should be updated by UI components
        /// that are associated to a command ID.</param>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }
            // The candidate PLC names come from the auto-completion provider, and the validator
            // accepts only those names.
            var autoCompletionProvider = new ScopeSelectorAutoCompletionProvider(m_TestcaseBrowsable, m_TargetUiDataProvider);
            var scopedPLcNames = autoCompletionProvider.GetService<Dictionary<string, IAutoCompleteSolution>>().Keys.ToList();
            var validator = new ScopeValidator(false, scopedPLcNames);

            string scopedPLCName = GetDomainScopedPlcName();
            // A new adapter is built on every UI update, so the value, candidates and read-only
            // state match the testcase's current state. The field keeps only the latest adapter.
            m_ScopePropertyAdapter = new BasePropertyAdapter<string>("ScopeSelector", scopedPLCName, null, autoCompletionProvider, validator, m_TestcaseBrowsable, null);
            ((BasePropertyAdapter<string>)m_ScopePropertyAdapter).SetReadOnly(m_TestcaseDO.IsReadOnly);
            m_ScopePropertyAdapter.PropertyChanged += ScopePropertyAdapter_PropertyChanged;

            IPropertyContainer propertyContainer = new BasePropertyContainer(new IPropertyAdapter[] { m_ScopePropertyAdapter });

            var commandUIUpdateData = updateUi as ICommandUIUpdateData;

            // Hosts that give no property-editing update data get a disabled entry.
            if (commandUIUpdateData == null)
            {
                updateUi.Enabled = false;
                return true;
            }

            commandUIUpdateData.PropertyContainer = propertyContainer;
            commandUIUpdateData.PropertyName = "ScopeSelector";

            return updateUi.Enabled = true;
        }

        /// <summary>
        /// Property changes raised when the scope has been changed 
        /// </summary>
        /// <param name="sender">property adapter</param>
        /// <param name="e">property adapter update event argument</param>
        private void ScopePropertyAdapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            var adapter = (IPropertyAdapter)sender;
            var autoCompleteSolutionProvider = adapter.GetService<IAutoCompletionSolutionProvider>();

            // if the IAutoCompletionSolutionProvider is invalid or does not know the source scope return
            if (autoCompleteSolutionProvider.GetService<Dictionary<string, IAutoCompleteSolution>>().Count <= 0)
            {
                return;
            }

            // workflow changescopedplc
            var newScopedPlc = adapter.PropertyValue.ToString().ToLower(CultureInfo.CurrentCulture);
            // The comparison ignores case, so "PLC_1" against a current "plc_1" counts as
            // unchanged and no update runs.
            if (GetDomainScopedPlcName().ToLower(CultureInfo.CurrentCulture) == newScopedPlc)
            {
                return;
            }

            var scopeLogic = new TestcaseScopeLogic(m_TestcaseBrowsable, m_TargetUiDataProvider);
            scopeLogic.UpdateScope(newScopedPlc);
        }

        /// <summary>
        /// Updates the value of the property adapater with the new value
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">Information about the property change that has happened.</param>
        private void TestcaseDO_ScopeChanged(object sender, ScopeChangedEventArgs e)
        {
            // Changes raised from the GUI context are skipped; only changes from other contexts
            // are written back into the adapter, once OnUpdateCommandUi has created
            // m_ScopePropertyAdapter.
            if (e.Context != EventContext.Gui)
            {
                m_TestcaseDO = (ITestcaseDO)sender;
                if (m_ScopePropertyAdapter != null)
                {
                    m_ScopePropertyAdapter.PropertyValue = GetDomainScopedPlcName();
                }
            }
        }

        /// <summary>
        /// Gets the domain scoped plc name
        /// </summary>
        /// <returns>if target scope device is singular it returns the respective scoped plc name else returns empty string</returns>
        private string GetDomainScopedPlcName()
        {
            string domainDevice = string.Empty;
            // A name is returned only when exactly one scope entry exists; with zero or, say, two
            // entries the result is empty.
            if (m_TestcaseDO.ExecutionScope.Count != 1)
            {
                return string.Empty;
            }

            var scopedPlc = m_TestcaseDO.ExecutionScope.FirstOrDefault()?.TargetLink as IBrowsable;
            // An empty string is also returned when the target is not a browsable or has been
            // deleted.
            if (scopedPlc != null && !scopedPlc.IsDeleted)
            {
                domainDevice = scopedPlc.GetService<IPropertyContainer>()["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"].PropertyValue.ToString();
            }

            return domainDevice;
        }

    }
}
