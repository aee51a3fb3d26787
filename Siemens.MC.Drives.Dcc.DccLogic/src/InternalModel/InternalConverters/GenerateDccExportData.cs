/*
 * Builds a zip export of a chart container at fullPath. A fresh scratch folder is made beside the
 * target, the charts are read into a ChartContainer with that folder passed along, and XML is
 * generated into the folder. Referenced user files are then copied under UserFiles, and the
 * folder's contents are zipped to the target before the folder is deleted. Each step works in the
 * same scratch folder, so they must run in this order.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using static Siemens.MC.Drives.Dcc.DccLogic.TargetSystemResolver;
using Siemens.Welrator.ES.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
    internal static class GenerateDccExportData
    {
        internal static void Execute(IWorkingContext workingContext, IDomainObject chartContainerDomainObject, IList<IDomainObject> chartDomainObjects, string fullPath)
        {
            string tempFolder = MakeTempFolder(fullPath);

            ChartContainer chartContainer = new CfcReader().Execute(tempFolder, workingContext, chartContainerDomainObject, chartDomainObjects);

            UChartContainer uChartContainer = new UChartContainer(chartContainerDomainObject);

            ICoreObject driveObjectForCurveExportCapture = uChartContainer.DriveObject.CoreObject;
            // The export version comes from a provider built for the container's drive object and
            // depends on whether the container holds a KHPd chart.
            GenerateXml generateXml = new GenerateXml(
                HackInBLServiceProvider.Invoke(
                    workingContext,
                    () => driveObjectForCurveExportCapture)
                .CreateExportVersionProvider(uChartContainer.ContainsKHPdChart).GetExportVersion(),
                2,
                " ");
            generateXml.Execute(tempFolder, chartContainer);

            ExportFileDependencies(workingContext, tempFolder, chartContainer);

            ZipThenDeleteTemp(tempFolder, fullPath);
        }

        private static string MakeTempFolder(string fullPath)
        {
            string workingDirectory = Path.GetDirectoryName(fullPath);
            // Path.GetDirectoryName gives null for a root path, so this check stops before a
            // folder is combined from it.
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument.VerifyNotNull(workingDirectory, "workingDirectory");

            string tempFolder = Path.Combine(workingDirectory, "_dcctmp");
            // The folder name is fixed, so leftovers from an earlier run are removed to start
            // empty.
            if (Directory.Exists(tempFolder))
            {
                FileSystemUtils.SafeDirectoryDelete(tempFolder);
            }

            Directory.CreateDirectory(tempFolder);

            return tempFolder;
        }

        private static void ExportFileDependencies(IWorkingContext workingContext, string rootPath, ChartContainer chartContainer)
        {
            string projectFolder = Utilities.GetProjectDirectory(workingContext);
            string exportUserFilesRootPath = Path.Combine(rootPath, "UserFiles");
            foreach (string relativePath in chartContainer.SetOfUserFileDependencies)
            {
                // Relative paths keep their subfolders, e.g. "a/b.txt" goes from
                // project/UserFiles/a/b.txt to temp/UserFiles/a/b.txt.
                string fullSourcePath = Path.Combine(projectFolder, "UserFiles", relativePath);
                string fullTargetPath = Path.Combine(exportUserFilesRootPath, relativePath);
                Directory.CreateDirectory(Path.GetDirectoryName(fullTargetPath));
                File.Copy(fullSourcePath, fullTargetPath, true);
            }
        }

        private static void ZipThenDeleteTemp(string tempFolderPath, string fullPath)
        {
            // ZipFile.CreateFromDirectory throws if the destination exists, so an old export is
            // removed first.
            if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }

            // includeBaseDirectory false puts entries at the archive root, not under "_dcctmp".
            ZipFile.CreateFromDirectory(
                tempFolderPath, fullPath,
                CompressionLevel.Optimal,
                includeBaseDirectory: false);

            FileSystemUtils.SafeDirectoryDelete(tempFolderPath);
        }
    }
}
