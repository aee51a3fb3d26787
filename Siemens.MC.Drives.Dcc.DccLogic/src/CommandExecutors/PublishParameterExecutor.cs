using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    /// <summary>
    /// Sets/Removes a publication for a block pin in a chart.
    /// Published input pins are visible and adjustable online.(FlagList A_E)
    /// Published output pins are visible online. (FlagList A_A)
    /// </summary>
    internal class PublishParameterExecutor : NoTamperCommandExecutor
    {
        /// <summary>
        /// Holds the undo text of the last successful publish or unpublish, because
        /// TryGetDescription gets no result to read it from. ExecutorContainer caches one instance
        /// per command id, so this field carries over from one Execute call to the next.
        /// </summary>
        private Siemens.Automation.Basics.MultiLanguageString m_UndoText;

        public override CommandResult Execute(ICommand command)
        {
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument.VerifyNotNull(command, "command");
            IWorkingContext workingContext = command.WorkingContext;
            // The result starts as a copy of the incoming command result, so any path that does
            // not set ReturnCode returns the incoming code unchanged.
            CommandResult result = new CommandResult(command.CommandResult);
            // Only a single selected pin is handled. A missing or multiple selection returns
            // Undefined and changes nothing.
            if(command.CommandObjects is null || command.CommandObjects.Count != 1)
            {
                result.ReturnCode = CommandReturnCodes.Undefined;
                return result;
            }

            // The command object must be an IDomainContext. Otherwise the cast throws
            // InvalidCastException.
            UBlockPin blockPin = new UBlockPin(((IDomainContext)command.CommandObjects[0]).ModelRepresentation as IDomainObject);
            // Publications are not edited while the device is online. The user gets an error
            // message, and the result is Undefined with no modification.
            if (OnlineChangeGatekeeper.IsDeviceOnline(blockPin.VariableMember, command.WorkingContext))
            {
                FeedbackMessageHandler.ShowSingleMessage(command.WorkingContext, SinamicsResultCode.Error_OnlineEditingIsNotSupported);
                result.ReturnCode = CommandReturnCodes.Undefined;
                return result;
            }

            // The handler is bound to the drive object that owns the pin, so publish and unpublish
            // act on that drive object's parameters.
            ParameterHandler handler = ParameterHandler.GetInstance(workingContext, blockPin.DriveObject.CoreObject);

            // The command toggles the pin's state: an unpublished pin is published and a published
            // pin is unpublished.
            if(!blockPin.IsPublished)
            {
                if (handler.Publish(workingContext, blockPin, parameterNumber:null, parameterText: null))    
                {
                    result.ReturnCode = CommandReturnCodes.OKWithModification;
                    if (blockPin.IsInput)
                    {
                        m_UndoText = new Siemens.Automation.Basics.MultiLanguageString(Resources.UndoText_PublishInput, blockPin.Name);
                    }
                    else
                    {
                        m_UndoText = new Siemens.Automation.Basics.MultiLanguageString(Resources.UndoText_PublishOutput, blockPin.Name);
                    }
                }
                else
                {
                    // A refused publish reports Aborted, so no modification or undo step is
                    // recorded. m_UndoText keeps its previous value.
                    result.ReturnCode = CommandReturnCodes.Aborted;
                }
            }
            else
            {
                // A BICO interconnection on the pin is removed before unpublishing. This happens
                // whatever Unpublish then returns.
                if (blockPin.IsBico)
                {
                    blockPin.UnsetBico(workingContext);
                }
                // If Unpublish returns false, the return code stays as copied from the incoming
                // result.
                if (handler.Unpublish(workingContext, blockPin))
                {
                    result.ReturnCode = CommandReturnCodes.OKWithModification;
                    m_UndoText = new Siemens.Automation.Basics.MultiLanguageString(Resources.UndoText_Unpublish, blockPin.Name);
                }
            }
            return result;
        }

        protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI, IDomainObject domainObject)
        {
            // Returning false tells the caller this object is not a pin.
            if (!UBlockPin.IsPin(domainObject))
            {
                return false;
            }
            UBlockPin blockPin = new UBlockPin(domainObject);

            // For a pin that is neither published nor publishable, neither branch runs. updateUI
            // is left as received and true is still returned.
            if (!blockPin.IsPublished && blockPin.CanBePublished)
            {
                if(blockPin.IsInput)
                    //Publishing input
                {
                    updateUI.Enabled = true;
                    updateUI.Text = Resources.Menu_PublishInputParameter;
                }
                else
                    //Publishing output
                {
                    updateUI.Text = Resources.Menu_PublishOutputParameter;
                    updateUI.Enabled = true;
                }
            }
            else if (blockPin.IsPublished)
            {
                updateUI.Text = Resources.Menu_UnpublishParameter;
                updateUI.Enabled = true;
            }
            return true;
        }

        /// <summary>
        /// Gets the undo description for Publishing and Unpublishing.
        /// Since the executor is represented for both: Publishing input, Publishing output and Unpublishing.
        /// </summary>
        public override bool TryGetDescription(ICommand command, out Siemens.Automation.Basics.MultiLanguageString simpleDescription, out Siemens.Automation.Basics.MultiLanguageString detailedDescription, out Siemens.Automation.Basics.MultiLanguageString tooltipText)
        {
            // Set simple description only:
            simpleDescription = m_UndoText;
            // Only the simple description is supplied. The detailed description and tooltip stay
            // empty.
            detailedDescription = null;
            tooltipText = null;

            return true;
        }
    }//end of class PublishParameterExecutor

    /// <summary>
    /// The toggle-status of the "Toggle Pin Monitoring" command shall always indicate the status that applies to all editor views,
    /// not to just the DCC editors as set by our DCC-own command. It must hence be forwarded to the shared CFC environment.
    /// </summary>
    internal class ToggleOnlineExecutor : CommandExecutorBase
    {
        /// <summary>
        /// Updates the provided UI with the current toggle-status of the original DLC, i.e. which toggles the whole CFC editor-environment instead of just the DCC editor.
        /// The actual Execute() method is later on hence also fowarding the command to the original, non-DCC-specific command executor.
        /// </summary>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument.VerifyNotNull(command, nameof(command));
            // The command processor is loaded again on each call rather than kept.
            ICommandProcessor commandProcessor = Dcc.Common.Tools.Utilities.LoadCommandProcessor(command.WorkingContext);

            // try to retrieve the "toggle online" CommandProcessor and call its "UpdateUI()" method:
            ICommand fwdCommand = this.PrepareForwardableCommand(commandProcessor, command);
            // If the CFC view-commands service cannot be loaded, the UI is left as received and
            // true is still returned.
            if(fwdCommand != null)
            {
                commandProcessor.UpdateUI(updateUI, fwdCommand);
            }
            return true;
        }

        /// <summary>
        /// Forwards the DCC editor's "Toggle Pin Monitoring" command to the shared CFC environment.
        /// </summary>
        public override CommandResult Execute(ICommand command)
        {
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument.VerifyNotNull(command, nameof(command));
            
            return this.ForwardTogglePinMonitoringToCfcEditor(command);
        }

        /// <summary>
        /// Forwards the DCC editor's "Toggle Pin Monitoring" command to the shared CFC environment.
        /// </summary>
        private CommandResult ForwardTogglePinMonitoringToCfcEditor(ICommand command)
        {
            ICommandProcessor commandProcessor = Dcc.Common.Tools.Utilities.LoadCommandProcessor(command.WorkingContext);
            // try to retrieve the "toggle online" CommandProcessor and call its "Execute()" method:
            ICommand fwdCommand = this.PrepareForwardableCommand(commandProcessor, command);
            if(fwdCommand != null)
            {
                // The caller gets the CFC executor's result, not a DCC-specific one.
                return commandProcessor.Execute(fwdCommand).CommandResult;
            }
            // If nothing could be forwarded, the incoming result is returned unchanged and nothing
            // is toggled.
            return command.CommandResult;
        }
        
        /// <summary>
        /// Shared code of the UpdateCommandUI() and Execute() methods for creating the forwardable Command instanceto the original (i.e. non-DCC-specific) toggle-online executor.
        /// Note: This method will return null in case the view fails to instantiate.
        /// </summary>
        private ICommand PrepareForwardableCommand(ICommandProcessor commandProcessor, ICommand command)
        {
            // try to load the CFC's $View$Commands DLC:
            ICommandTarget toggleOnlineTarget = Dcc.Common.Tools.Utilities.LoadService<IDlc>(command.WorkingContext, DlcServiceIds.s_CfcViewCommands, true) as ICommandTarget;
            // The "as" cast yields null when the loaded service is not an ICommandTarget, which is
            // treated the same as a failed load.
            if(toggleOnlineTarget != null)
            {
                /* try to load the original, non-DCC, executor for the same command: */
                ICommand toggleOnlineCommand = commandProcessor.CreateCommand("FunctionCharts.ToggleOnline");
                // The forwarded command reuses the DCC command's objects, result, arguments and
                // context. Only the target differs, so the CFC executor sees the same input.
                toggleOnlineCommand.CommandObjects = command.CommandObjects;
                toggleOnlineCommand.CommandResult = command.CommandResult;
                toggleOnlineCommand.Arguments = command.Arguments;
                toggleOnlineCommand.ContextObject = command.ContextObject;
                toggleOnlineCommand.CommandTarget = toggleOnlineTarget;
                return toggleOnlineCommand;
            }
            return null;
        }
    }
    /// <summary>
    /// The toggle-status of the "Toggle Display Name" command shall always indicate the status that applies to all editor views,
    /// not to just the DCC editors as set by our DCC-own command. It must hence be forwarded to the shared CFC environment.
    /// </summary>
    internal class TogglePinNameOrParameterExecutor : CommandExecutorBase
    {
        /// <summary>
        /// Updates the provided UI with the current setting whether pin names or parameters are shown.
        /// </summary>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            var service = Dcc.Common.Tools.Utilities.LoadService<DccLogic.Common.IDccSettingsService>(command.WorkingContext);
            // The menu entry is checked while pin names are shown and unchecked while parameters
            // are shown.
            updateUI.Checked = service.ShowPinName;

            // The base implementation decides the remaining UI state and the return value.
            return base.UpdateCommandUI(command, updateUI);
        }

        /// <summary>
        /// Toggles between Pin and parameter
        /// </summary>
        public override CommandResult Execute(ICommand command)
        {
            var service = Dcc.Common.Tools.Utilities.LoadService<DccLogic.Common.IDccSettingsService>(command.WorkingContext);
            service.TogglePinNameOrParameter();

            // The result is always OKWithModification, since the toggle itself has no failure path
            // here.
            return new CommandResult(CommandReturnCodes.OKWithModification);
        }
    }
}
