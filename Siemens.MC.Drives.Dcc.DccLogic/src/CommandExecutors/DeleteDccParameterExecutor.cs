/*
 * Deletes a DCC parameter of a drive object by routing the request through the command processor.
 * DeleteParameter creates the command and packs the chart name, parameter definition, pin and
 * silent flag into named arguments. It then executes the command and throws if the result is not
 * Handled. Execute reads those same keys back and resolves the drive object as an ICoreObject
 * service of the single command object. It asks ParameterManager to delete the parameter by number
 * and marks the pin valid once the command is handled.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
	internal class DeleteDccParameterExecutor : CommandExecutorBase
	{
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
				throw new ArgumentException("CommandObject must contanin exactly one CommandObject!");
			}

			// The drive object is looked up as a service. A command object that is not a service
			// provider therefore passes a null drive object to ParameterManager.
			IServiceProvider serviceProvider = command.CommandObjects[0] as IServiceProvider;
			ICoreObject driveObject = null;
			if (serviceProvider != null)
			{
				driveObject = (serviceProvider.GetService(typeof(ICoreObject)) as ICoreObject);
			}

			// These keys must match the ones added in DeleteParameter, and the casts assume the
			// types stored there.
			string chartName = (string)command.Arguments["ChartName"];
			UBlockPin uBlockPin = (UBlockPin)command.Arguments["UBlockPin"];
			ParameterDefinition? parameterDefinition = (ParameterDefinition?)command.Arguments["Parameter"];
			bool silentSyncToSdr = (bool)command.Arguments["SilentSyncToSdr"];
			var parameterManager = new ParameterManager(command.WorkingContext, driveObject);
			// A null definition skips deletion, so the result stays whatever the command carried
			// before Execute.
			if (parameterDefinition != null)
			{
				NotificationMode notificationMode = NotificationMode.Default;
				if (silentSyncToSdr)
				{
					notificationMode = NotificationMode.Silent;
				}

				// Only the definition's parameter number identifies what is removed from the named
				// chart; the silent flag picks Silent over Default notification.
				parameterManager.DeleteDccParameter(chartName, parameterDefinition.Value.ParameterNumber, notificationMode);
				command.CommandResult = new CommandResult(CommandReturnCodes.Handled);
			}

			// The pin is marked valid only when the command ended as Handled.
			if (command.CommandResult.ReturnCode == CommandReturnCodes.Handled)
			{
				uBlockPin.IsValid = true;
			}

			return command.CommandResult;
		}

		/// <summary>
		/// Sends the deletion through the processor so that it runs via Execute. Any result other
		/// than Handled reaches the caller as an ArgumentException.
		/// </summary>
		internal static void DeleteParameter(IWorkingContext workingContext, ICoreObject driveObject, string chartName,
			ParameterDefinition? parameterDefinition, UBlockPin uBlockPin, bool silentSyncToSdr = false)
		{
			ICommandProcessor commandProcessor = Utilities.LoadCommandProcessor(workingContext);
			ICommand command = commandProcessor.CreateCommand("Siemens.MC.Drives.Dcc.DccLogic.DeleteDccParameter");
			command.WorkingContext = workingContext;
			command.CommandObjects = new List<ICoreObject>
			{
				driveObject
			};
			// Input validation is turned off for this internally built command.
			command.Arguments.Add("RequiresInputValidation", false);
			command.Arguments.Add("Parameter", parameterDefinition);
			command.Arguments.Add("ChartName", chartName);
			command.Arguments.Add("UBlockPin", uBlockPin);
			command.Arguments.Add("SilentSyncToSdr", silentSyncToSdr);
			if (commandProcessor.Execute(command).CommandResult.ReturnCode != CommandReturnCodes.Handled)
			{
				throw new ArgumentException("Cannot perform the command");
			}
		}
	}
}
