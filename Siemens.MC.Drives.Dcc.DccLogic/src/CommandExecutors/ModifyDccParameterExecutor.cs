/*
 * Changes an existing DCC parameter definition of a drive object through the command processor.
 * ModifyParameter fills a command with the new and previous definitions, chart name, pin and
 * silent flag, executes it, and throws unless the result is Handled. Execute reads those keys back
 * and resolves the drive object from the single command object's services. It asks
 * ParameterManager whether the move from the previous definition to the new one is allowed, and if
 * so performs it, passing the pin's current value. A handled result marks the pin valid.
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
	internal class ModifyDccParameterExecutor : CommandExecutorBase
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
				throw new ArgumentException("CommandObject must contain exactly one CommandObject!");
			}

			// A command object that is not a service provider leaves the drive object null.
			IServiceProvider serviceProvider = command.CommandObjects[0] as IServiceProvider;
			ICoreObject driveObject = null;
			if (serviceProvider != null)
			{
				driveObject = (serviceProvider.GetService(typeof(ICoreObject)) as ICoreObject);
			}

			// These keys must match the ones added in ModifyParameter, and the casts assume the
			// types stored there.
			string chartName = (string)command.Arguments["ChartName"];
			UBlockPin uBlockPin = (UBlockPin)command.Arguments["UBlockPin"];
			ParameterDefinition? parameterDefinition = (ParameterDefinition?)command.Arguments["Parameter"];
			ParameterDefinition? previousParameterDef = (ParameterDefinition?)command.Arguments["PreviousParameter"];
			bool silentSyncToSdr = (bool)command.Arguments["SilentSyncToSdr"];
			var parameterManager = new ParameterManager(command.WorkingContext, driveObject);
			// Both definitions are required; if either is null, nothing changes and the result
			// stays as it was before Execute.
			if (parameterDefinition != null && previousParameterDef != null)
			{
				// The pin's current value is read before any change and handed to
				// ModifyDccParameter along with both definitions.
				object sinamicsValue = ParameterHandler.GetSinamicsValue(uBlockPin);
				if (!parameterManager.CanModifyDccParameter(previousParameterDef.Value, parameterDefinition.Value))
				{
					// A rejected change gives NotHandled, which makes ModifyParameter throw.
					command.CommandResult = new CommandResult(CommandReturnCodes.NotHandled);
				}
				else
				{
					NotificationMode notificationMode = NotificationMode.Default;
					if (silentSyncToSdr)
					{
						notificationMode = NotificationMode.Silent;
					}

					parameterManager.ModifyDccParameter(chartName, previousParameterDef.Value, parameterDefinition.Value,
						sinamicsValue, notificationMode);
					command.CommandResult = new CommandResult(CommandReturnCodes.Handled);
				}
			}

			if (command.CommandResult.ReturnCode == CommandReturnCodes.Handled)
			{
				uBlockPin.IsValid = true;
			}

			return command.CommandResult;
		}

		/// <summary>
		/// previousParameterDef is non-nullable here but stored boxed in the arguments. The cast to
		/// a nullable definition in Execute still reads it as having a value.
		/// </summary>
		internal static void ModifyParameter(IWorkingContext workingContext, ICoreObject driveObject,
			ParameterDefinition? actualParamDef, ParameterDefinition previousParameterDef, string chartName,
			UBlockPin uBlockPin, bool silentSyncToSdr = false)
		{
			ICommandProcessor commandProcessor = Utilities.LoadCommandProcessor(workingContext);
			ICommand command = commandProcessor.CreateCommand("Siemens.MC.Drives.Dcc.DccLogic.ModifyDccParameter");
			command.WorkingContext = workingContext;
			command.CommandObjects = new List<ICoreObject>
			{
				driveObject
			};
			command.Arguments.Add("RequiresInputValidation", false);
			command.Arguments.Add("Parameter", actualParamDef);
			command.Arguments.Add("PreviousParameter", previousParameterDef);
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
