using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.CommonServices;
using Siemens.Automation.AdvancedProtection.Interfaces;
using Siemens.Automation.AdvancedProtection;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.Dcs.Common.Tracing.Managed.API;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Handles commands that belong to the View family.
    /// </summary>
    internal sealed class ViewCommands : FunctionChartsCommandTarget
    {
        #region private constructor

        /// <summary>
        /// Prevents instantiation from outside.
        /// </summary>
        private ViewCommands()
        {
        }

        #endregion

        #region CommandTarget Members

        /// <inheritdoc />
        public override bool IsResponsible(ICommand command)
        {
            // Accepts every command; the CommandID switches below decide which ones are actually
            // handled.
            return true;
        }

        #endregion

        #region FunctionChartsCommandTarget Members

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Updating this function would be quite a bit of work and we've decided that we can just live with the high complexity.")]
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // Returns true only for the two IDs handled here; any other ID returns false and
            // leaves the UI state untouched.
            switch (command.CommandID)
            {
                case "FunctionCharts.ToggleOnline":
                    ToggleOnline_Update(command, updateUi);
                    return true;
                
                case "FunctionCharts.ManageAccessProtection":
                    updateUi.Enabled = ManageAccessProtection_Enabled(command);
                    return true;
                
                default:
                    return false;
            }
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Updating this function would be quite a bit of work and we've decided that we can just live with the high complexity.")]
        protected override CommandResult ExecuteProtected(ICommand command)
        {
            switch (command.CommandID)
            {
                case "FunctionCharts.ToggleOnline":
                    return ToggleOnline_Execute(command);
                
                case "FunctionCharts.ManageAccessProtection":
                    return ManageAccessProtection_Execute(command);
                
                default:
                    // Unknown command IDs are reported as Disabled rather than as a failure.
                    return new CommandResult(CommandReturnCodes.Disabled);
            }
        }
        #endregion

        #region ToggleOnline

        /// <summary>
        /// Update the UI of the command.
        /// </summary>
        /// <param name="command">The command to update.</param>
        /// <param name="updateUI">UI to update.</param>
        private void ToggleOnline_Update(ICommand command, ICommandUIUpdate updateUI)
        {
            // Initialize the default state.
            updateUI.Enabled = false;
            // Defaults are set first, so every early return below leaves the command disabled and
            // unchecked.
            updateUI.Checked = false;

            // Load the object on which we will [try to] execute the command.
            object commandObject = ToggleOnline_GetCommandObject(command);
            // With no command object, context object or selection, there is nothing to toggle.
            if (commandObject == null)
                return;
            TargetBroker broker = TargetBroker.Load(WorkingContext);

            // Load the corresponding target.
            OnlineTargetProxy proxy = broker.GetOnlineTargetProxy(commandObject);
            // If the object has no online target, the command stays disabled.
            if (proxy == null)
                return;

            // If the target is offline, then the command shouldn't be Checked regardless of whether we can actually "Go Online".
            if (proxy.GetConnectionState() == ConnectionState.Unconnected)
            {
                // If a direct connection is possible, the command is enabled but unchecked.
                // Otherwise the enabled state comes from the Application.GoOnline command for the
                // same object, because Execute runs that command first.
                if (proxy.CanGoOnline())
                    updateUI.Enabled = true;
                else
                {
                    ICommandProcessor commandProcessor = Tools.LoadCommandProcessor(WorkingContext);
                    ICommand subCommand = commandProcessor.CreateCommand("Application.GoOnline", new object[] { commandObject });
                    commandProcessor.UpdateUI(updateUI, subCommand);
                }

                return;
            }

            // The target is already online, the command should be Checked.
            updateUI.Enabled = true;
            // Executing in this state disconnects the target.
            updateUI.Checked = true;
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <returns>Command result.</returns>
        private CommandResult ToggleOnline_Execute(ICommand command)
        {
            // Load the object on which we will execute the command.
            object commandObject = ToggleOnline_GetCommandObject(command);
            if (commandObject == null)
                return new CommandResult(CommandReturnCodes.Disabled);
            TargetBroker broker = TargetBroker.Load(WorkingContext);

            // Load the corresponding target.
            OnlineTargetProxy proxy = broker.GetOnlineTargetProxy(commandObject);
            // With no target, the command does nothing and still reports OK.
            if (proxy != null)
            {
                if (proxy.GetConnectionState() == ConnectionState.Unconnected)
                {
                    // If we cannot go online directly, let the application command do the work first.
                    if (!proxy.CanGoOnline())
                    {
                        ICommandProcessor commandProcessor = Tools.LoadCommandProcessor(WorkingContext);
                        ICommand subCommand = commandProcessor.CreateCommand("Application.GoOnline", new object[] { commandObject });
                        commandProcessor.Execute(subCommand);
                        // Any result other than OK from GoOnline is returned as it is, and Connect
                        // is not attempted.
                        if (subCommand.CommandResult.ReturnCode != CommandReturnCodes.OK)
                            return subCommand.CommandResult;
                    }

                    // This is reached when the proxy could go online directly, or after GoOnline
                    // returned OK.
                    proxy.Connect();
                }
                else
                {
                    proxy.Disconnect();
                }
            }

            // Return [default] success.
            return new CommandResult(CommandReturnCodes.OK);
        }

        /// <summary>
        /// Grabs the command object for a toggle online-related command.
        /// </summary>
        /// <param name="command">The command trying to <em>Connect</em>.</param>
        /// <returns>The object that <paramref name="command"/> wants to connect to.</returns>
        private object ToggleOnline_GetCommandObject(ICommand command)
        {
            // First, try CommandObjects.
            if (command.CommandObjects != null && command.CommandObjects.Count > 0)
                return command.CommandObjects[0];

            // Of course, also use the context object if available.
            if (command.ContextObject != null)
                return command.ContextObject;

            // As last resort fall back to the selection, if possible.
            ISelectionProvider provider = Tools.LoadDlc<ISelectionProvider>(command.WorkingContext, "Siemens.Automation.CommonServices.SelectionProvider");
            // Only the primary selection is used. It may itself be null, which callers treat as
            // having no object.
            if (provider != null && provider.DomainSelection != null)
                return provider.DomainSelection.PrimarySelection;

            // If nothing found, we just give up.
            return null;
        }

        #endregion ToggleOnline

        #region Protection dialogs

        /// <summary>
        /// Is the command enabled?
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>True if enabled.</returns>
        private bool ManageAccessProtection_Enabled(ICommand command)
        {
            // If there isn't a command object, for some reason, disable the command.
            if (command.CommandObjects == null
                || command.CommandObjects.Count < 1)
                return false;

            // Go through the available command objects and see if they all support the
            // IAccessProtection interface. If not, then the command should be disabled.
            foreach (object theObject in command.CommandObjects)
            {
                // Every object must provide IAccessProtection and allow protection to be set. One
                // object failing disables the command for the whole selection.
                IAccessProtection accessProtection = Tools.GetService<IAccessProtection>(theObject);

                if (accessProtection == null || !accessProtection.CanSetProtection().IsOK)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Executes the Manage Access Protection command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>The result of the command.</returns>
        private CommandResult ManageAccessProtection_Execute(ICommand command)
        {
            // If there isn't a command object, for some reason, disable the command.
            if (command.CommandObjects == null
                || command.CommandObjects.Count < 1)
                return new CommandResult(CommandReturnCodes.Disabled);

            // The undo text is set before the objects are checked, so it is set even when the
            // command then fails.
            SetUndoText(command, UndoText.GetString("UndoAccessProtection"));

            // Array indices match CommandObjects, so the dialog receives the items in selection
            // order.
            IAccessProtection[] accessProtections = new IAccessProtection[command.CommandObjects.Count];

            for (int i = 0; i < accessProtections.Length; i++)
            {
                accessProtections[i] = Tools.GetService<IAccessProtection>(command.CommandObjects[i]);

                // If any one object is not protectible, then the command must be stopped.
                // This also implies that the protection manager dialog will only be shown if
                // all selected hierarchy items can be protection enabled.
                if (accessProtections[i] == null)
                {
                    // Returns Failed, not Disabled, unlike the empty-selection case above.
                    return new CommandResult(CommandReturnCodes.Failed);
                }
            }

            ProtectionDialogs protection = new ProtectionDialogs(WorkingContext);
            // The dialog's result becomes the command's result: true gives OK and false gives
            // Failed.
            bool returnValue = protection.Manage(accessProtections);

            return new CommandResult(returnValue ? CommandReturnCodes.OK : CommandReturnCodes.Failed);
        }

        #endregion
    }
}
