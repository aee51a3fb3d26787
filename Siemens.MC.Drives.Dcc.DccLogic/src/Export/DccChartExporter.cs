namespace Siemens.MC.Drives.Dcc.DccLogic.Export
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Automation.Basics;
    using Automation.CommonServices;
    using Automation.UI.Controls;
    using BusinessLogic;
    using Common;
    using Common.Navigation;
    using Common.Progress;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Dcc.Common.Utilities;
    using InternalModel.InternalConverters;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.MC.Drives.Dcc.Common.Progress;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

    /// <summary>
    /// Provides the exporting functionality for DCC charts.
    /// </summary>
    public static class DccChartExporter
    {
        /// <summary>
        /// Starts the DCC chart export with a given interface pointer (<paramref name="chartContainer"/>).
        /// </summary>
        /// <param name="workingContext">The required working context.</param>
        /// <param name="fullPath">A fully qualified path and filename generated with the file save dialog.</param>
        /// <param name="chartContainer">The DCC chart container interface pointer which must not be null.</param>
        /// <param name="exportOptions">Control the output (e.g. silent).</param>
        /// <returns>A result object containing information if and why the operation was successful or not.</returns>
        public static SinamicsResult Export(IWorkingContext workingContext, string fullPath, IChartContainer chartContainer, ExportOptions exportOptions = ExportOptions.None)
        {
            // A null container, or one that does not peel to UChart, gives OperationNotSupported
            // without any message to the user.
            var chartContainerDomainObject = chartContainer.PeelAs<UChartContainer>()?.DomainObject;
            if (chartContainerDomainObject == null)
            {
                return SinamicsResult.OperationNotSupported;
            }

            // The variable is typed as IEnumerable<object> so that overload resolution picks the
            // command-object overload. That overload maps the container through NavigationHelper
            // before the path checks run.
            IEnumerable<object> dummyList = new List<IDomainObject>() { chartContainerDomainObject };
            return Export(workingContext, fullPath, dummyList, exportOptions);
        }

        /// <summary>
        /// Export the <paramref name="charts"/> to the given file <paramref name="fullPath"/>.
        /// </summary>
        /// <param name="workingContext">The required working context.</param>
        /// <param name="fullPath">The full path including directory and file name.</param>
        /// <param name="charts">The charts which will be exported.</param>
        /// <param name="exportOptions">Control the output (e.g. silent).</param>
        /// <returns>A result object containing information if and why the operation was successful or not.</returns>
        public static SinamicsResult Export(IWorkingContext workingContext, string fullPath, IEnumerable<IChart> charts, ExportOptions exportOptions = ExportOptions.None)
        {
            // Convert single charts to a general interface
            IEnumerable<object> commandObjects = charts.Select(
                chart => ((UChart)chart).Program);

            // Export charts
            return Export(workingContext, fullPath, commandObjects, exportOptions);
        }

        /// <summary>
        /// Export the <paramref name="inputObjects"/> to the given file <paramref name="fullPath"/>.
        /// </summary>
        /// <param name="workingContext">The required working context.</param>
        /// <param name="fullPath">The full path including directory and file name.</param>
        /// <param name="inputObjects">The DomainObjects which will be exported.</param>
        /// <param name="exportOptions">Control the output (e.g. silent).</param>
        /// <returns>A result object containing information if and why the operation was successful or not.</returns>
        public static SinamicsResult Export(IWorkingContext workingContext, string fullPath, IEnumerable<IDomainObject> inputObjects, ExportOptions exportOptions = ExportOptions.None)
        {
            // Evaluate and check for further things
            bool silent = exportOptions.HasFlag(ExportOptions.Silent);

            // Path.GetDirectoryName throws ArgumentException or PathTooLongException for malformed
            // paths. Both derive from SystemException and end up as Export_Error_Info.
            string directory = null;
            try
            {
                directory = Path.GetDirectoryName(fullPath);
            }
            catch (SystemException)
            {
                return new SinamicsResult(SinamicsResultCode.Export_Error_Info);
            }

            // A bare file name such as "export.xml" yields "", and a root such as "C:\" yields
            // null. Both are rejected here without a message box, even when not silent.
            if (string.IsNullOrEmpty(directory))
            {
                return new SinamicsResult(SinamicsResultCode.Export_Error_Info);
            }

            // The message box is the only feedback on this path. The result code is not passed to
            // FeedbackMessageHandler.
            if (!FileSystemUtils.IsDirectoryWritable(directory))
            {
                if (!silent)
                {
                    ShowDirNotWritableMessageBox();
                }

                return new SinamicsResult(SinamicsResultCode.Export_Error_Info);
            }

            // export the files
            GetResourceOrChartDomainObjectsFromCommand(
                inputObjects,
                out var resourceObject,
                out var chartObjects);
            return new SinamicsResult(Export(workingContext, fullPath, resourceObject, chartObjects, exportOptions));
        }

        /// <summary>
        /// Export the <paramref name="commandObjects"/> to the given file <paramref name="fullPath"/>.
        /// </summary>
        /// <param name="workingContext">The required working context.</param>
        /// <param name="fullPath">The full path including directory and file name.</param>
        /// <param name="commandObjects">The objects which will be exported.</param>
        /// <param name="exportOptions">Control the output (e.g. silent).</param>
        /// <returns>A result object containing information if and why the operation was successful or not.</returns>
        public static SinamicsResult Export(IWorkingContext workingContext, string fullPath, IEnumerable<object> commandObjects, ExportOptions exportOptions = ExportOptions.None)
        {
            // Convert input objects to a general interface
            // Remark: All input objects should be a valid RootChart or a specific Resource
            IEnumerable<IDomainObject> inputObjects = commandObjects
                .Select(commandObj => NavigationHelper.TryMapCommandObjectToResourceOrRootChart(commandObj))
                .Where(obj => obj != null);

            // Export the chart[s]/resource
            return Export(
                workingContext,
                fullPath,
                inputObjects,
                exportOptions);
        }

        /// <summary>
        /// Export the given chart[s] and resource to XML file.
        /// </summary>
        /// <param name="workingContext">The required working context.</param>
        /// <param name="fullPath">The full path including directory and file name.</param>
        /// <param name="chartContainerDomainObject">Optional chart container</param>
        /// <param name="chartDomainObjects">Chart(s) which are to be converted.</param>
        /// <param name="exportOptions">Control the output (e.g. silent).</param>
        /// <returns>A result object containing information if and why the operation was successful or not.</returns>
        internal static SinamicsResultCode Export(
            IWorkingContext workingContext,
            string fullPath,
            IDomainObject chartContainerDomainObject,
            IList<IDomainObject> chartDomainObjects,
            ExportOptions exportOptions)
        {
            // This flag is set by the calling thread and polled by the delayed continuation. It is
            // the only signal that ends the progress loop.
            var exportReady = false;

            // Only output a progress dialog for REAL exports (which take longer than 2 seconds)
            // Don't output a progress dialog when silent flag was chosen (e.g. for modeless exports during save)
            var dccProgressBoxFactory = new DccProgressBoxFactory(exportOptions.HasFlag(ExportOptions.Silent));
            IDccProgressFeedback progressBox = null;
            // The continuation runs on a thread pool thread after 2000 ms. Exports that finish
            // sooner never create a progress box. When the silent option is set, the factory is
            // built with silent = true.
            System.Threading.Tasks.Task.Delay(2000).ContinueWith(x =>
            {
                if (!exportReady)
                {
                    progressBox = dccProgressBoxFactory.CreateDccProgressBox(DccProgressBoxType.ExportDccChart, fullPath);
                    progressBox.Show();

                    // Wait for the result here
                    while (!exportReady)
                    {
                        // Polls every 200 ms. The box stays open until exportReady is set, so its
                        // lifetime follows the export and not a fixed timeout.
                        System.Threading.Thread.Sleep(200);
                        progressBox.Update();
                    }

                    progressBox.Close();
                    // Clearing the reference tells the failure path below that the box has closed.
                    progressBox = null;
                }
            });

            var resultCode = TryGenerateDccExportData(workingContext, fullPath, chartContainerDomainObject, chartDomainObjects);
            exportReady = true;

            // On success the method returns without showing any dialog.
            if (resultCode != SinamicsResultCode.Ok)
            {
                // wait until progress bar is closed before showing the feedback dialog
                while (progressBox != null)
                {
                    System.Threading.Thread.Sleep(200);
                }

                // We are using this method to be consistent with the other FeedbackMessageHandler.ShowSingleMessage() calls
                // however, for export operations, this message is likely to be visible even if the operation was in silent mode
                FeedbackMessageHandler.ShowSingleMessage(workingContext, resultCode);
            }

            return resultCode;
        }

        /// <summary>
        /// Export the charts and resource to XML file according to given file path.
        /// </summary>
        /// <param name="workingContext">The required working context.</param>
        /// <param name="fullPath">Full path to XML file which is to be created.</param>
        /// <param name="chartContainerDomainObject">Optional chart container</param>
        /// <param name="chartDomainObjects">Chart(s) which are to be converted.</param>
        internal static SinamicsResultCode TryGenerateDccExportData(IWorkingContext workingContext, string fullPath, IDomainObject chartContainerDomainObject, IList<IDomainObject> chartDomainObjects)
        {
            // Ok is returned only when GenerateDccExportData.Execute returns without throwing.
            var result = SinamicsResultCode.Ok;

            try
            {
                GenerateDccExportData.Execute(
                    workingContext,
                    chartContainerDomainObject,
                    chartDomainObjects,
                    fullPath);
            }
            catch (XmlExportException e)
            {
                // MessageId is parsed as a SinamicsResultCode name. A null or unknown name gives
                // Export_Error_Info. Enum.TryParse also accepts numeric text, so "7" parses even
                // when no member has that value.
                if (!Enum.TryParse(e.MessageId, out result))
                {
                    result = SinamicsResultCode.Export_Error_Info;
                }
            }
            catch (Exception e) when (ExceptionHandlerForSQ.IsException(e))
            {
                DummyFunctionForSQ.EmptyExceptionSink(e);
                result = SinamicsResultCode.Export_Error_Info;
            }

            return result;
        }

        /// <summary>
        /// Show a MessageBox which informs the user that the given directory does not exist or is not writable.
        /// </summary>
        private static void ShowDirNotWritableMessageBox()
        {
            MessageBox.Show(
                ExportResource.Export_Error,
                ExportResource.Export_Error_ChosenDirectoryNotWritable,
                ExportResource.Export_Error_Title,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Get the DomainObjects that are to be converted from the Command object.
        /// If the <paramref name="inputObjects"/> contain a resource, we remove all chart objects.
        /// </summary>
        /// <param name="inputObjects">The input objects that contain either some charts or a resource.</param>
        /// <param name="resourceDomainObject">The domain object of the corresponding resource.</param>
        /// <param name="chartDomainObjects">The domain objects of the selected charts.</param>
        private static void GetResourceOrChartDomainObjectsFromCommand(
            IEnumerable<IDomainObject> inputObjects,
            out IDomainObject resourceDomainObject,
            out IList<IDomainObject> chartDomainObjects)
        {
            // With empty input, the resource stays null and the chart list stays empty.
            resourceDomainObject = null;
            chartDomainObjects = new List<IDomainObject>();
            foreach (var inputObj in inputObjects)
            {
                // The first resource wins. Charts collected before it are discarded, and objects
                // after it are not examined.
                if (inputObj.GetObjectType().Id == DomainObjectIds.Resource.Type)
                {
                    resourceDomainObject = inputObj;
                    chartDomainObjects.Clear();
                    return;
                }

                // The resource is taken from the first chart only. Later charts are added without
                // checking that they share it.
                if (resourceDomainObject == null)
                {
                    resourceDomainObject = new UChart(inputObj).ResourceObject;
                }

                chartDomainObjects.Add(inputObj);
            }
        }
    }
}
