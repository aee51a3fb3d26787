/*
 * Adds the DCC part of a chart to its drive object through the command processor.
 * CreateDriveObjectDccPart puts the chart's name, GUID and root chart ID plus the silent flag into
 * a "CreateDriveObjectDccPart" command. The drive object's core object is that command's only
 * command object. Execute, reached through the processor, reads those keys back, resolves the core
 * object and calls DccChartDoPartManager.CreateDccDriveObjectPart, then returns a result carrying
 * the chart name.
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
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    internal class CreateDriveObjectDccPartExecutor : CommandExecutorBase
    {
        public static ICommand CreateDriveObjectDccPart(UChart chart, IWorkingContext workingContext, bool silentSyncToSdr = false)
        {
            ICommandProcessor commandProcessor = workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;

            ICommand createDriveObjectDccPartCommand = commandProcessor.CreateCommand("Siemens.MC.Drives.Dcc.DccLogic.CreateDriveObjectDccPart");
            createDriveObjectDccPartCommand.WorkingContext = workingContext;
            // Exactly one command object is supplied, because Execute throws ArgumentException for
            // any other count.
            createDriveObjectDccPartCommand.CommandObjects = new System.Collections.Generic.List<Automation.ObjectFrame.ICoreObject>() { chart.DriveObject.CoreObject };
            createDriveObjectDccPartCommand.Arguments.Add("ChartName", chart.Name);
            createDriveObjectDccPartCommand.Arguments.Add("Guid", chart.ChartGuid);
            // Execute unboxes this value as byte, so it must be boxed as exactly a byte for that
            // cast to succeed.
            createDriveObjectDccPartCommand.Arguments.Add("ChartId", chart.RootChartId);
            createDriveObjectDccPartCommand.Arguments.Add("SilentSyncToSdr", silentSyncToSdr);

            return commandProcessor.Execute(createDriveObjectDccPartCommand);
        }

        /// <summary>
        /// Updates command's UI.
        /// </summary>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            // The command is enabled without checking the command or its objects.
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
                // driveObject stays null when the command object does not implement
                // IServiceProvider, and DccChartDoPartManager receives that null.
                driveObject = dpServiceProvider.GetService(typeof(ICoreObject)) as ICoreObject;
            }

            DccChartDoPartManager dpm = new DccChartDoPartManager(command.WorkingContext, driveObject);

            string chartName = (string)command.Arguments["ChartName"];
            Guid guid = (Guid)command.Arguments["Guid"];
            byte chartId = (byte)command.Arguments["ChartId"];
            // A true flag maps to Silent and a false flag maps to Default.
            NotificationMode notificationMode = (bool)command.Arguments["SilentSyncToSdr"] ? NotificationMode.Silent : NotificationMode.Default;
            
            dpm.CreateDccDriveObjectPart(chartName, guid, chartId, notificationMode);

            // The chart name is attached to the result so a caller of the static helper can read
            // it from the returned command.
            command.CommandResult = new CommandResult(CommandReturnCodes.OKWithModification, chartName);
            return command.CommandResult;
        }
    }
}
