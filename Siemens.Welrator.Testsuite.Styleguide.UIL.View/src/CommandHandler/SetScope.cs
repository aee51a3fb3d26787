using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ObjectSelector;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Supplies a scope-selector property editor through the command UI update. Execution itself
    /// only reports success.
    /// </summary>
    internal class SetScope : BaseCommandHandler
    {
        // CR60123
        #region member
      private IWorkingContext m_WorkingContext;
        private IPropertyAdapter m_ScopePropertyAdapter;

        // %FCT-CSFT% 1320256(m_RulesetBrowsable is checked in HandleTypeEditorUpdateUi to know if it changed or not,
        //  as the ruleset is the same throughout the workflow)
        private IRulesetDO m_RulesetDo;
        // CR61009
        private IObjectSelectorSessionState m_ObjectSelectorSessionState;

        // CR60040
        private readonly ITargetUiDataProvider m_UiProvider;
        #endregion

        // CR60040
        public SetScope(ITargetUiDataProvider uiProvider)
         {
             m_UiProvider = uiProvider ?? throw new ArgumentNullException(@"Target-UI configuration not available");
         }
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

    		return "Testsuite.Ruleset.DisplayScope".Equals(command.CommandID, StringComparison.Ordinal);
        }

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

            // CR60123
            m_WorkingContext = command.WorkingContext;
            // The working context must be stored before this call, because the scope adapter is
            // built from m_WorkingContext.
            HandleTypeEditorUpdateUi(updateUi, command);

            updateUi.Enabled = OnIsResponsible(command);

            return true;
        }

        // CR60123
        #region private methods
        /// <summary>
        /// The type of the property editor has been changed.
        /// </summary>
        /// <param name="updateUi">Command update user interface which provides access to the property editor object.</param>
        private void HandleTypeEditorUpdateUi(ICommandUIUpdate updateUi, ICommand command)
        {
            // The ruleset comes from ContextObject, not from CommandObjects. m_RulesetDo is
            // replaced only when the ruleset Id differs from the cached one.
            var ruleSetBrowsable = RulesetBrowsableUtility.GetRulesetBrowsable(command.ContextObject as IBrowsable);

            // %FCT-CSFT% 1320256: Use the Is IDomainObject instead of Attributes["Name"] as the ruleset name property is same for invariant and variant
            if (m_RulesetDo == null || ruleSetBrowsable.GetService<IRulesetDO>().Id != m_RulesetDo.Id)
            {
                // %FCT-CSFT% 1320256: get rulesetDo object from brpwsable only when needed.
                m_RulesetDo = ruleSetBrowsable.GetService<IRulesetDO>();
            }


            var commandUiUpdateData = updateUi as ICommandUIUpdateData;
            // A new adapter and container are built on every UI update. The ruleset's read-only
            // flag is passed on so that the selector follows it. GetSessionState runs before
            // m_ScopePropertyAdapter is replaced, so it reads the previous adapter.
            m_ScopePropertyAdapter = new ScopeSelectorPropertyAdapter("ScopeSelector", m_WorkingContext, null, null, ruleSetBrowsable,
                GetSessionState(), m_RulesetDo.IsReadOnly, m_UiProvider);
            IPropertyContainer propertyContainer = new ScopeSelectorPropertyContainer(new[]
                                                                                                        {
                                                                                                            m_ScopePropertyAdapter
                                                                                                        }
                );

            // When updateUi does not implement ICommandUIUpdateData, the adapter is built but
            // never handed to the editor.
            if (commandUiUpdateData != null)
            {
                commandUiUpdateData.PropertyContainer = propertyContainer;
                // Note: The property name has to match the one of the adapter's name. Otherwise the
                // CanUpdateCommandUI will fail. This in turn will result into an NullObjectException since no 
                // property container has been set here
                commandUiUpdateData.PropertyName = "ScopeSelector";
            }
        }

        #region overrides

        protected override CommandResult OnExecute(ICommand command)
        {
            return new CommandResult(CommandReturnCodes.CommandFinishedSuccessful);
        }
        #endregion
        /// <summary>
        /// The first call creates a new selector state. Later calls take the state from the adapter
        /// of the previous UI update, so the selection carries across updates.
        /// </summary>
        private IObjectSelectorSessionState GetSessionState()
        {
            if (m_ObjectSelectorSessionState == null)
            {
                m_ObjectSelectorSessionState = new ScopeSelectorSessionState();
                return m_ObjectSelectorSessionState;
            }
            m_ObjectSelectorSessionState = (IObjectSelectorSessionState)((IServiceProvider)m_ScopePropertyAdapter).GetService(typeof(IObjectSelectorSessionState));
            return m_ObjectSelectorSessionState;
        }
        #endregion
    }
}
