/*
 * Runs a library import command. It reads the folder from the "path" parameter and resolves the
 * core object from the command's context object through its service provider. The DCB library is
 * imported into that object with Replace configuration, and the import result becomes a command
 * result.
 */
using System;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

namespace Siemens.MC.Drives.Dcc.Openness
{
    internal static class LibraryImportExecutor
    {
        public static CommandResult Execute(ICommand command)
        {
            var parameters = Utilities.GetCommandParameters(command);
            String folderPath = parameters["path"] as String;

            var driveUnitGeneric = command.ContextObject as IServiceProvider;
            var container = driveUnitGeneric.GetService(typeof(ICoreObject)) as ICoreObject;

            var esRes = DcbLibraryImporter.ImportDcbLibrary(command.WorkingContext, folderPath, container,
                LibraryImportConfiguration.Replace);

            return Utilities.CreateCommandResult(esRes, command.WorkingContext);
        }
    }
}
