/*
 * Exposes a chart container to command-based access by wrapping its charts, libraries and import
 * results in role objects. Every operation works on the DccObject and WorkingContext held by the
 * base class. Import reads the "path" and "importOptions" command parameters, checks the file, and
 * builds an importer from a factory. It then imports against the core object of the container's
 * drive object and wraps the outcome with the assignments the importer reports. Export, new-chart
 * creation and the chart sequence use the same container, and new charts become ChartRole
 * instances with this container as parent.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Export;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.Welrator.ES.ErrorHandling;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.MC.Drives.Dcc.Common.Tools;


namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    /// <summary>
    /// Represents DCC chart container
    /// </summary>
    internal class ChartContainerRole : ChartContainerRoleBase
    {
        #region Constructor

        public ChartContainerRole(IChartContainer chartContainer, IWorkingContext workingContext, IBrowsable parentCacheInitializer = null) : 
            base(chartContainer, workingContext, parentCacheInitializer)
        {          
        }

        #endregion 

        #region DccObjectRole


        /// <summary>
        /// Gets the DCC charts
        /// </summary>
        /// <returns>List of charts</returns>
        protected override IEnumerable<IDccRole> GetCharts()
        {
            // Wrapping is deferred, so each enumeration creates fresh ChartRole instances rather
            // than reusing earlier ones.
            return DccObject.Charts.Select(chart => WrapChartInRole(chart));
        }

        /// <summary>
        /// Wraps the chart in chart role
        /// </summary>
        /// <param name="chart">Chart</param>
        /// <returns>Chart role</returns>
        protected override ChartRole WrapChartInRole(IChart chart)
        {
            // The container passes itself as parent cache initializer so the chart role can
            // resolve its parent without a lookup.
            return new ChartRole(chart, WorkingContext, this);
        }
        
        /// <summary>
        /// Executes the import command
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>Command result</returns>
        protected override CommandResult ExecuteImport(ICommand command)
        {
            // The file check runs first, so an empty or missing path throws DccImportException
            // before any importer is created.
            string path = GetAndCheckFilename(command);
            ImportConfiguration config = GetImportConfiguration(command);
            IChartImporter chartImporter = ChartImporterFactory.CreateChartImporter(WorkingContext, ImportProcess.ImportViaApi, config);
            // Filled by Import through its out parameter and handed to DccImportResultDataRole
            // together with the import result.
            Dictionary <ushort, ushort> assignments = null;
            // The importer needs the core object of the drive object that owns this container,
            // reached by peeling the drive object as UDriveObject.
            ICoreObject driveObject = DccObject.DriveObject.PeelAs<UDriveObject>().CoreObject;
            return Utilities.CreateCommandResult(chartImporter.Import(driveObject, path, out assignments), 
                WorkingContext, new DccImportResultDataRole(this, WorkingContext, assignments));
        }

        /// <summary>
        /// Gets the chart sequence
        /// </summary>
        /// <returns>List of charts</returns>
        protected override CommandResult GetChartSequence()
        {
            // Unlike GetCharts, the list is materialized here, so the collection holds the charts
            // present at the time of the call.
            BrowsableCollection result = new BrowsableCollection(
                DccObject.Charts.Select(chart => WrapChartInRole(chart)).
                ToList(), BrowsableCollectionBehavior.AttachToParent);

            // The sequence query itself reports Ok in every case.
            return Utilities.CreateCommandResult(SinamicsResult.Ok, WorkingContext, result);
        }

        /// <summary>
        /// Creates new empty chart
        /// </summary>
        /// <param name="chartRole">Chart role</param>
        /// <returns>Result of chart creation</returns>
        protected override IEsResult CreateNewChart(out RoleBase chartRole)
        {
            // Set up front so callers see null on every path that does not create a chart.
            chartRole = null;
            // Creation works only when the container implements IChildCreator<IChart>; any other
            // container yields OperationNotSupported.
            if ( DccObject is IChildCreator<IChart>)
            {
                // A failed creation result is returned unchanged, and chartRole stays null.
                IEsResult result = (DccObject as IChildCreator<IChart>).CreateChild(out IChart newchart, null) as IEsResult;
                if(!result.IsOK)
                {
                    return result;
                }
                else
                {
                    chartRole = new ChartRole(newchart, this.WorkingContext, this);
                    return SinamicsResult.Ok;
                }
            }
            return SinamicsResult.OperationNotSupported;
        }

        /// <summary>
        /// Exports chart from project to external dcc file
        /// </summary>
        /// <param name="filePath">File where the chart is going to be exported</param>
        /// <returns>Result of export</returns>
        protected override CommandResult Export(string filePath)
        {
#pragma warning disable CS0618
            IEsResult result = DccChartExporter.Export(WorkingContext, filePath, DccObject, ExportOptions.AddDccChartAsMemberOfPlc);
            return Utilities.CreateCommandResult(result, WorkingContext); ;
#pragma warning restore CS0618
        }

        /// <summary>
        /// Gets used dcc libraries
        /// </summary>
        /// <returns>Used dcc libraries</returns>
        protected override IEnumerable<IDccRole> GetUsedDcbLibraries()
        {
            // The service comes from the working context, and only the values of the returned
            // library info are used, each wrapped in a DcbLibraryRole.
            IDcbLibraryInfoProvider dcbLibInfoProvider = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadService<IDcbLibraryInfoProvider>(WorkingContext);
            ICoreObject driveObject = DccObject.DriveObject.PeelAs<UDriveObject>().CoreObject;
            return dcbLibInfoProvider.GetDcbLibrariesInfo(driveObject)
                .Values.Select((libinfo => new DcbLibraryRole(libinfo, WorkingContext))).ToList();
        }

        private string GetAndCheckFilename(ICommand command)
        {
            // The "as string" cast turns a non-string value into null, which is then rejected like
            // a missing path.
            string path = Utilities.GetCommandParameters(command)["path"] as string;
            if (string.IsNullOrEmpty(path) ||!File.Exists(path))
            {
                // The failure carries the IMPORT_FILE_NOT_FOUND code together with the rejected
                // path.
                throw new DccImportException(new SinamicsResult(SinamicsResultCode.IMPORT_FILE_NOT_FOUND, path).GetFeedbackInfo(command.WorkingContext));
            }
            return path;
        }
        private ImportConfiguration GetImportConfiguration(ICommand command)
        {
            // The direct cast requires the "importOptions" parameter to be present and to hold an
            // ImportOptions value.
            ImportOptions importOptions = (ImportOptions) Utilities.GetCommandParameters(command)["importOptions"];
            // ExecuteWarningAssigmParameterNumber is always set, and only RenameOnConflict ORs in
            // ExecuteWarningAssigmNameContent, so any other option leaves the single flag.
            ImportConfiguration config = ImportConfiguration.ExecuteWarningAssigmParameterNumber;
            if (importOptions == ImportOptions.RenameOnConflict)
            {
                config |= ImportConfiguration.ExecuteWarningAssigmNameContent;
            }

            return config;
        }
        #endregion 
    }
}
