/*
 * Imports a parsed chart file into a drive object in three stages: MyChartBuilder parses the file
 * at the given path, the block type catalog for the drive's resource data is loaded, and an
 * internal ChartContainer model built from the parsed blocks and connections is handed to
 * CfcGenerator. The internal model has one device with two drive objects, a single chart with a
 * fixed A4 layout and one run time group, and the standard library. Blocks are added before
 * connections because connections find their blocks by name. Block types come from the container,
 * or are added from the catalog of the standard library when first needed.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import.RunningTimeMeasurement
{
    public class RtMeasurementImporter
    {
        public static readonly string s_MeasurementExtension = ".cst";
        private readonly IWorkingContext m_WorkingContext;

        public RtMeasurementImporter(IWorkingContext workingContext)
        {
            this.m_WorkingContext = workingContext;
        }

        /// <summary>
        /// Runs parse, catalog load, model building and CFC generation in that order.
        /// </summary>
        internal SinamicsResult Import(ICoreObject driveObject, string fullPath)
        {
            MyChartBuilder myChartBuilder = new MyChartBuilder();
            MyChart chart = myChartBuilder.ParseChartFile(fullPath);

            // We load the library: this allows to find/take the Bloctypes by the import into internal model
            Utilities.LoadService<IDcbTypeCatalogProvider>(m_WorkingContext).GetCatalog(new UDriveObject(driveObject).GetResourceData(this.m_WorkingContext));

            // For a path ending in "Speed.cst" the chart is named "Speed".
            string chartName = Path.GetFileNameWithoutExtension(fullPath);

            // Internal model
            ChartContainer chartContainer = this.CreateInternalModel(chartName, chart);

            // Cfc generation
            CfcGenerator cfcGenerator = new CfcGenerator(m_WorkingContext, driveObject, ImportProcess.ClassicImport, ImportConfiguration.None);
            cfcGenerator.Execute(chartContainer);
            // No other result code is produced here, so Ok is returned whenever the steps above
            // complete without throwing.
            return new SinamicsResult(SinamicsResultCode.Ok);
        }

        private ChartContainer CreateInternalModel(string chartName, MyChart chartToBuild)
        {
            // Initialize building internal model
            InternalModelTestUtilities testUtility = new InternalModelTestUtilities();

            //Internal model creation
            ChartContainer createdChartContainer = new ChartContainer();

            // Both drive objects use number 1 and share this device. Only the one that is not the
            // control unit becomes the container's DriveObject.
            Device onlyOneDeviceObject = new Device();

            DriveObject ctrlUnitDriveObject = new DriveObject(1, onlyOneDeviceObject);
            ctrlUnitDriveObject.ChartContainer = createdChartContainer;
            ctrlUnitDriveObject.IsControlUnit = true;
            ctrlUnitDriveObject.Name = "Antriebsregelung";

            DriveObject driveObject = new DriveObject(1, onlyOneDeviceObject);
            driveObject.ChartContainer = createdChartContainer;
            driveObject.IsControlUnit = false;
            driveObject.Name = "Drive_Object";

            createdChartContainer.DriveObject = driveObject;

            // Running time group
            ChartLayout chartLayout = new ChartLayout();
            chartLayout.PageSize = Welrator.FunctionCharts.Logic.Interfaces.PageSize.A4;
            chartLayout.MarginMode = default(Welrator.FunctionCharts.Logic.Interfaces.MarginMode);
            chartLayout.MarginLines = 1; // margin size in unit "columns/rows"
            // The layout is 6 columns by 3 rows, with one margin line.
            chartLayout.Columns = 6;
            chartLayout.Rows = 3;
            chartLayout.MarginSize = 24;

            RunTimeGroupSetting runningTimeGroup = new RunTimeGroupSetting();
            // This one setting object is later assigned to every block, so all imported blocks
            // share the same run time group.
            testUtility.SetRunTimeGroupSetting(ref runningTimeGroup, createdChartContainer, "21100", 0, 0, 0);

            // Chart object
            Chart chartObject = new Chart();
            testUtility.SetChart(ref chartObject, createdChartContainer, chartLayout, null, runningTimeGroup, chartName, "A comment", "A version", "A author", null, null, false, true, 1, 0);

            // The library
            Library createdLibraryObject = new Library();
            // The standard library descriptor supplies the name, guid and version fields copied
            // below. Its guid is also used to resolve block types in AddBlocks.
            DccOaApplicationDescriptor library = DcbTypeCatalogHelperForTest.StandardLibrary.Library.OaDescriptor;

            createdLibraryObject.Name = library.DisplayName;
            createdLibraryObject.Guid = library.Guid;
            createdLibraryObject.LibraryType = "Standard";
            createdLibraryObject.OaName = library.OaName;
            createdLibraryObject.Version = library.Version;
            createdLibraryObject.MajorVersion = library.MajorVersion;
            createdLibraryObject.MinorVersion = library.MinorVersion;
            createdLibraryObject.HotfixVersion = library.HotfixVersion;
            createdLibraryObject.ServicePackVersion = library.ServicePackVersion;
            createdLibraryObject.MinRequiredFwMajorVersion = library.MinRequiredFwMajorVersion;
            createdLibraryObject.MinRequiredFwMinorVersion = library.MinRequiredFwMinorVersion;
            createdLibraryObject.InterfaceVersion = library.InterfaceVersion;
            // The indexer stores the library under its display name and replaces any entry that
            // already has that name.
            createdChartContainer.MapOfUsedLibrary[createdLibraryObject.Name] = createdLibraryObject;

            AddBlocks(chartToBuild, library.Guid, testUtility, createdChartContainer, runningTimeGroup, chartObject);

            // ToDictionary throws if two blocks share a name, so block names in the parsed chart
            // must be unique.
            Dictionary<string, Block> createdBlocks = chartObject.AllBlocks.ToDictionary(bl => bl.Name, bl => bl);

            // 2) Connections
            foreach (MyConnections conn in chartToBuild.Connections)
            {
                Block sinkBlock;
                // If a connection names a block that was not added, TryGetValue leaves the block
                // null, and that null is passed on to GetPinOfBlock.
                createdBlocks.TryGetValue(conn.SinkRef.BlockName, out sinkBlock);
                Block sourceBlock;
                createdBlocks.TryGetValue(conn.SourceRef.BlockName, out sourceBlock);

                Connection createdConnection = new Connection();
                // The sink pin is passed before the source pin.
                testUtility.SetConnection(ref createdConnection,
                    testUtility.GetPinOfBlock(sinkBlock, conn.SinkRef.PinName),
                    testUtility.GetPinOfBlock(sourceBlock, conn.SourceRef.PinName));
                testUtility.AddConnectionToChartContainerList(createdChartContainer, createdConnection);
            }

            return createdChartContainer;
        }

        /// <summary>
        /// Adds one Block per parsed block, in the parsed order, each placed at the same position
        /// (47, 173) with the shared run time group.
        /// </summary>
        private void AddBlocks(MyChart chartToBuild, Guid libGuid, InternalModelTestUtilities testUtility, ChartContainer chartContainer, RunTimeGroupSetting runTimeGroupSetting, Chart chart)
        {
            int statementOrderID = 0;
            foreach (MyBlock b in chartToBuild.Blocks)
            {
                BlockType bblockType = GetBlockType(chartContainer, libGuid, b.DcbTypeName);
                // The prefix increment below makes the passed id one greater than the order key.
                // For example, the third block gets key 2 and id 3.
                ushort coId = (ushort)statementOrderID;
                Block aBlock = new Block(chart, bblockType);
                testUtility.SetBlockAndPins(ref aBlock, b.Name, testUtility.CreatePosition(47, 173), (++coId), "X",
                    4, bblockType, "", "", "", "", "", "", false);
                aBlock.RunTimeGroupSetting = runTimeGroupSetting;
                // Because the key is the zero-based position in MyChart.Blocks, the statement
                // order follows the order of the parsed file.
                chart.OrderedStatements.Add(statementOrderID, aBlock);
                statementOrderID++;
            }
        }

        /// <summary>
        /// Gets or creates a blocktype and put it in the library.
        /// </summary>
        /// <returns> null if the library containing the block could not be added to the chartcontainer</returns>
        private BlockType GetBlockType(ChartContainer chartContainer, Guid libGuid, string blockTypeName)
        {
            // Looks in the container first, so a type used by several blocks is only added from
            // the catalog once.
            BlockType blockType = chartContainer.GetBlockType(blockTypeName);
            if (blockType == null)
            {
                Library lib = GetOrCreateLibraryObject(chartContainer, libGuid);

                // The result stays null if no library object is available or if the catalog does
                // not add the type. A null result is then returned to AddBlocks.
                blockType = lib == null ? null : InternalModelUtilities.AddBlockTypeFromCatalog(lib, blockTypeName, chartContainer);
                if (blockType == null)
                {
                    return null;
                }
            }
            return blockType;
        }

        private Library GetOrCreateLibraryObject(ChartContainer chartContainer, Guid libraryGuid)
        {
            // Looks up the library by guid. If it is missing, a library is created from the
            // catalog entry, but only when that entry is a standard library; otherwise null is
            // returned.
            Library tmpLib = InternalModelNavigation.GetLibrary(chartContainer, libraryGuid);
            if (tmpLib == null)
            {
                var dcbLibraryFromCatalog = DcbTypeCatalog.FindLibraryByGuid(libraryGuid);
                if (dcbLibraryFromCatalog.OaDescriptor.IsStandardLibrary)
                {
                    tmpLib = new Library(dcbLibraryFromCatalog.OaDescriptor);
                    // Unlike the indexer used in CreateInternalModel, Add throws if a library with
                    // the same name is already in the map.
                    chartContainer.MapOfUsedLibrary.Add(tmpLib.Name, tmpLib);
                }
            }

            return tmpLib;
        }
    }
}
