/*
 * Exports and imports Excel workbooks by running a framework command and passing in the caller's
 * workbook handler. The sub-command is set to MassDataCallback.Id. The handler is stored under
 * that same key, so MassDataCallback can find it and call it with the workbook. Export reports
 * only success or failure. Import returns whatever value the command ends with, without checking
 * its return code.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DataExchange;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Common.ImportExport
{
    public class Excel
    {
        public Excel()
        {
            this.RegisterSingleton();
        }

        public bool WriteToFile(string excelFileName, Func<IWorkbook, CommandResult> handleExport, ICommandProcessor commandProcessor)
        {
            ICommand command = commandProcessor.CreateCommand("Common.ExportMassDataFrame");
            command.Arguments["SelectedFile"] = excelFileName;
            command.Arguments["SubCommand"] = MassDataCallback.Id;
            command.Arguments["OverwriteExistingFile"] = true;
            // MassDataCallback casts this argument back to Func<IWorkbook, CommandResult>, so the
            // stored object must keep that exact delegate type.
            command.Arguments[MassDataCallback.Id] = handleExport;
            // No file-error dialog appears, so a failure shows only in the returned result.
            command.Arguments["DisplayFileErrorDialogs"] = false;

            commandProcessor.Execute(command, CommandProcessingStrategy.AllowUndo);
            // True only for CommandReturnCodes.Successful. Any other code, including partial
            // outcomes, gives false.
            return command.CommandResult.ReturnCode == CommandReturnCodes.Successful;
        }

        public object ReadFromFile(string excelFileName, Func<IWorkbook, CommandResult> handleImport, ICommandProcessor commandProcessor)
        {
            ICommand command = commandProcessor.CreateCommand("Common.ImportMassDataFrame");
            command.Arguments["SelectedFile"] = excelFileName;
            command.Arguments["SubCommand"] = MassDataCallback.Id;
            command.Arguments[MassDataCallback.Id] = handleImport;
            command.Arguments["DisplayFileErrorDialogs"] = false;

            commandProcessor.Execute(command, CommandProcessingStrategy.AllowUndo);
            // ReturnValue is passed through as is. The caller must cast it and cannot tell a
            // failure from a null result.
            return command.CommandResult.ReturnValue;
        }
    }
}
