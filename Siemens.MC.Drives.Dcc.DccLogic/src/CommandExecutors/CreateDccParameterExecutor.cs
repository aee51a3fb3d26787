/*
 * Creates or refreshes a DCC parameter for a block pin as a command. The static CreateParameter
 * builds a "CreateDccParameter" command, puts the chart name, pin, parameter definition and silent
 * flag into its Arguments, and runs it through the command processor. The processor then reaches
 * Execute, which reads those same keys back. Execute passes the pin's current value to
 * ParameterManager.ActualizeParameter through the private CreateParameter overload, and marks the
 * pin valid once the result reports a modification. The argument key strings must match between
 * the builder and Execute.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    internal class CreateDccParameterExecutor : CommandExecutorBase
    {
        //CommandExecutorBase
        public override CommandResult Execute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentException("Command cannot be null!");
            }
            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObject cannot be null!");
            }
            if (command.CommandObjects.Count != 1)
            {
                throw new ArgumentException("CommandObject must contanin exactly one CommandObejct!");
            }

            // The single command object is asked for its ICoreObject through IServiceProvider. If
            // it does not implement that interface, driveObject stays null and is passed to
            // ParameterManager as it is.
            IServiceProvider dpServiceProvider = command.CommandObjects[0] as IServiceProvider;

            ICoreObject driveObject = null;
            if (dpServiceProvider != null)
            {
                driveObject = dpServiceProvider.GetService(typeof(ICoreObject)) as ICoreObject;
            }

            string chartName = (string)command.Arguments["ChartName"];
            UBlockPin uBlockPin = (UBlockPin)command.Arguments["UBlockPin"];
            ParameterDefinition? parameter = (ParameterDefinition?)command.Arguments["Parameter"];
            bool silentSyncToSdr = (bool)command.Arguments["SilentSyncToSdr"];

            ParameterManager parameterManager = new ParameterManager(command.WorkingContext, driveObject);
            // With no parameter definition nothing is created, and command.CommandResult keeps
            // whatever it held on entry. That existing result is what the check below inspects and
            // what is returned.
            if (parameter.HasValue)
            {
                // The pin's current Sinamics value is read here and handed to ActualizeParameter
                // as the value for the parameter.
                object actualValue = ParameterHandler.GetSinamicsValue(uBlockPin);
                command.CommandResult = CreateParameter(parameterManager, chartName, parameter.Value, actualValue, silentSyncToSdr);
            }

            if (command.CommandResult.ReturnCode == CommandReturnCodes.OKWithModification)
            {
                // Since parameter is created in SDR the isValid flag must be "true", which is not guaranteed,
                // even after calling the ActualizeParameter method above, because of the notification mode "Silent".
                uBlockPin.IsValid = true;
            }

            return command.CommandResult;
        }

        private static CommandResult CreateParameter(ParameterManager parameterManager, string chartName, ParameterDefinition parameter, object actualValue, bool silentSyncToSdr)
        {
            // Only a true silentSyncToSdr switches the mode from Default to Silent; no other mode
            // is produced here.
            NotificationMode notificationMode = NotificationMode.Default;
            if (silentSyncToSdr)
            {
                notificationMode = NotificationMode.Silent;
            }
            parameterManager.ActualizeParameter(chartName, parameter, actualValue, notificationMode);

            // OKWithModification is returned whenever ActualizeParameter returns without throwing,
            // and that return code is what makes Execute set IsValid on the pin.
            return new CommandResult(CommandReturnCodes.OKWithModification);
        }

        internal static ICommand CreateParameter(IWorkingContext workingContext, ICoreObject driveObject, ParameterDefinition? paramDef, string chartName, UBlockPin uBlockPin, bool silentSyncToSdr = false)
        {
            ICommandProcessor commandProcessor = workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;

            ICommand createParameterCommand = commandProcessor.CreateCommand("Siemens.MC.Drives.Dcc.DccLogic.CreateDccParameter");
            createParameterCommand.WorkingContext = workingContext;
            // The core object is the sole command object, which satisfies Execute's exactly-one
            // check; Execute reads it back through IServiceProvider.
            createParameterCommand.CommandObjects = new List<ICoreObject>() { driveObject };
            createParameterCommand.Arguments.Add("RequiresInputValidation", false);
            // paramDef may be null; Execute then skips parameter creation.
            createParameterCommand.Arguments.Add("Parameter", paramDef);
            createParameterCommand.Arguments.Add("ChartName", chartName);
            createParameterCommand.Arguments.Add("UBlockPin", uBlockPin);
            createParameterCommand.Arguments.Add("SilentSyncToSdr", silentSyncToSdr);

            return commandProcessor.Execute(createParameterCommand);
        }
    }
}
