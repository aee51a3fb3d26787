/*
 * Removes the DCC part of a named chart from a drive object as a command.
 * DeleteDriveObjectChartPart builds a "DeleteDriveObjectDccPart" command with the drive object's
 * core object as its single command object and the chart name and silent flag as arguments. It
 * then runs the command and discards what comes back. Execute checks the command, resolves the
 * core object, and calls DccChartDoPartManager.DeleteDccDriveObjectPart with Default or Silent
 * notification.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.UI.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    internal class DeleteDriveObjectDccPartExecutor : CommandExecutorBase
    {
        public static void DeleteDriveObjectChartPart(IWorkingContext workingContext, UDriveObject driveObject, string chartName, bool silentSyncToSdr)
        {
            ICommandProcessor commandProcessor = workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
            // Only the chart name identifies the part to delete; unlike the create command, no
            // GUID or chart ID is passed.
            ICommand createDriveObjectDccPartCommand = commandProcessor.CreateCommand("Siemens.MC.Drives.Dcc.DccLogic.DeleteDriveObjectDccPart");
            createDriveObjectDccPartCommand.WorkingContext = workingContext;
            createDriveObjectDccPartCommand.CommandObjects = new System.Collections.Generic.List<Automation.ObjectFrame.ICoreObject>() { driveObject.CoreObject };
            createDriveObjectDccPartCommand.Arguments.Add("ChartName", chartName);
            createDriveObjectDccPartCommand.Arguments.Add("SilentSyncToSdr", silentSyncToSdr);

            // The executed command is not returned, so callers cannot inspect its result.
            commandProcessor.Execute(createDriveObjectDccPartCommand);
        }

        /// <summary>
        /// Updates command's UI.
        /// </summary>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            // The command is enabled regardless of the selected objects.
            updateUI.Enabled = true;

            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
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

            IServiceProvider dpServiceProvider = command.CommandObjects[0] as IServiceProvider;

            ICoreObject driveObject = null;
            if (dpServiceProvider != null)
            {
                driveObject = dpServiceProvider.GetService(typeof(ICoreObject)) as ICoreObject;
            }

            string chartName = (string)command.Arguments["ChartName"];
            bool silentSyncToSdr = (bool)command.Arguments["SilentSyncToSdr"];
            // Silent is chosen only when the argument is true; otherwise the mode stays Default.
            NotificationMode notificationMode = NotificationMode.Default;
            if (silentSyncToSdr)
            {
                notificationMode = NotificationMode.Silent;
            }

            DccChartDoPartManager dpm = new DccChartDoPartManager(command.WorkingContext, driveObject);

            dpm.DeleteDccDriveObjectPart(chartName, notificationMode);

            // OKWithModification is reported whenever DeleteDccDriveObjectPart returns without
            // throwing.
            command.CommandResult = new CommandResult(CommandReturnCodes.OKWithModification);
            return command.CommandResult;
        }
    }
}
