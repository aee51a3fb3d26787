using System.Collections.Generic;
using System.Linq;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Siemens.MC.Drives.Dcc.Ydb.Stream;
using Siemens.MC.Drives.Dcc.Ydb.YdbPacket;

namespace Siemens.MC.Drives.Dcc.Ydb
{
    /// <summary>
    /// The YdbHandler class provides methods to convert existing umc ydb files into a chart object. Furthermore
    /// a new ydb package can be produced by a chart object.
    /// </summary>
    public class YdbHandler : IYdbHandler
    {
        /// <summary>
        /// Information about the PP packed block.
        /// </summary>
        public const int s_PpPackedZlibDataBeginningOffset = 46;

        /// <summary>
        /// Gets the chart constructed by this class.
        /// </summary>
        public Chart Chart { get; }

        /// <summary>
        /// Gets or sets the dictionary containing all ydb file bytes by calling CompileAll().
        /// Key: Path and name of the file
        /// Value: File bytes
        /// </summary>
        public Dictionary<string, byte[]> CompiledYdbData { get; private set; } = new Dictionary<string, byte[]>();

        /// <summary>
        /// Initializes a new instance of the <see cref="YdbHandler"/> class with a given chart.
        /// </summary>
        /// <param name="chart">Chart to initialize object with.</param>
        public YdbHandler(Chart chart)
        {
            this.Chart = chart;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="YdbHandler"/> class.
        /// </summary>
        /// <param name="libraries">Contained libraries.</param>
        /// <param name="activateYdb">Input bytes of Activate.ydb.</param>
        /// <param name="instStructYdb">Input bytes of InstStruct.ydb</param>
        /// <param name="groupsYdb">Input bytes of Groups.ydb.</param>
        /// <param name="creationYdb">Input bytes of Creation.ydb.</param>
        /// <param name="connectYdb">Input bytes of Connect.ydb.</param>
        public YdbHandler(IList<DcbLibrary> libraries, byte[] activateYdb, byte[] instStructYdb, byte[] groupsYdb, byte[] creationYdb, byte[] connectYdb)
        {
            // Use inputbytes to analyse activate.ydb
            YdbStream actStream = new YdbStream(new System.IO.MemoryStream(100));
            actStream.Write(activateYdb);
            // Rewinds to the first written byte so the container parses the whole file and not
            // from the end of the write.
            actStream.Position = 0;
            YdbContainer actContainer = new YdbContainer(actStream, YdbFileType.Activate);
            DependencyInfo activateDependencyInfo = actContainer.YdbSysHeader.DependencyInfo;

            // Use inputbytes to analyse inststruct.ydb
            YdbStream istStream = new YdbStream(new System.IO.MemoryStream(100));
            istStream.Write(instStructYdb);
            istStream.Position = 0;
            YdbContainer istContainer = new YdbContainer(istStream, YdbFileType.InstStruct);
            DependencyInfo instStructDependencyInfo = istContainer.YdbSysHeader.DependencyInfo;

            // Use inputbytes to analyse groups.ydb
            YdbStream gruStream = new YdbStream(new System.IO.MemoryStream(100));
            gruStream.Write(groupsYdb);
            gruStream.Position = 0;
            YdbContainer gruContainer = new YdbContainer(gruStream, YdbFileType.Groups);
            DependencyInfo groupsDependencyInfo = gruContainer.YdbSysHeader.DependencyInfo;

            // Anaylse container sections.
            IList<RuntimeGroup> runtimeGroups = gruContainer.AnalyseGroupsDataSections(out byte? rootChartDoID, out byte? rootChartChartID, out IList<UmcVersionStamp> packageTypes);

            // Initialize object
            this.Chart = new Chart(rootChartDoID.Value, rootChartChartID.Value);

            this.Chart.AddPackageTypes(packageTypes);

            // Add runtimegroups to chart
            foreach (RuntimeGroup group in runtimeGroups)
            {
                this.Chart.AddRuntimeGroup(group);
            }

            // Use inputbytes to analyse creation.ydb
            YdbStream creStream = new YdbStream(new System.IO.MemoryStream(100));
            creStream.Write(creationYdb);
            creStream.Position = 0;
            YdbContainer creContainer = new YdbContainer(creStream, YdbFileType.Create);

            DependencyInfo creationDependencyInfo = creContainer.YdbSysHeader.DependencyInfo;

            // Add blocks to chart
            byte[] optionalHeaderInputData;
            // The runtime groups read from the groups file go into the block analysis, so
            // groups.ydb must be parsed before creation.ydb.
            IList<Block> blocks = creContainer.AnalyseCreateDataSections(runtimeGroups, libraries, out optionalHeaderInputData);
            foreach (var block in blocks)
            {
                this.Chart.AddBlock(block);
            }

            // Set additional info if available
            if (optionalHeaderInputData != null)
            {
                // The chart's additional info is set only when the creation file carried the
                // optional header; otherwise it stays unchanged.
                this.Chart.SetAdditionalInfo(optionalHeaderInputData);
            }

            // Use inputbytes to analyse connect.ydb
            GetChartDataOutOfConnectYdb(connectYdb, out string chartName, out System.Guid? chartGuid, out List<Connection> connections, out List<PinParameter> parameters, out DependencyInfo connectDependencyInfo);
            foreach (var connection in connections)
            {
                this.Chart.AddConnection(connection);
            }

            foreach (var parameter in parameters)
            {
                this.Chart.AddParameter(parameter);
            }

            this.Chart.ChartName = chartName;
            // Value throws InvalidOperationException when connect.ydb holds no GUID. That happens
            // after connections and parameters were already added, and the constructor then fails
            // as a whole.
            this.Chart.ChartGuid = chartGuid.Value;
            // These five values are written back by CreateYdbContainer into each file's sys
            // header, so reading and rebuilding a package keeps its dependency info.
            this.Chart.ActivateDependencyInfo = activateDependencyInfo;
            this.Chart.InstStructDependencyInfo = instStructDependencyInfo;
            this.Chart.GroupsDependencyInfo = groupsDependencyInfo;
            this.Chart.CreationDependencyInfo = creationDependencyInfo;
            this.Chart.ConnectionDependencyInfo = connectDependencyInfo;
        }

        /// <summary>
        /// Analyses the connect ydb file.
        /// </summary>
        /// <param name="connectYdb">Byte array for Connect.ydb file.</param>
        /// <param name="chartName">Name of the chart.</param>
        /// <param name="chartGuid">GUID of the chart.</param>
        /// <param name="connections">Connections of the chart.</param>
        /// <param name="parameters">Parameters (PinParameters) of the chart.</param>
        /// <param name="connectDependencyInfo">Dependency information of the connect ydb file.</param>
        public static void GetChartDataOutOfConnectYdb(byte[] connectYdb, out string chartName, out System.Nullable<System.Guid> chartGuid, out List<Connection> connections, out List<PinParameter> parameters, out DependencyInfo connectDependencyInfo)
        {
            // Use input bytes to analyse connect.ydb
            YdbStream connStream = new YdbStream(new System.IO.MemoryStream(100));
            connStream.Write(connectYdb);
            connStream.Position = 0;
            YdbContainer connContainer = new YdbContainer(connStream, YdbFileType.Connect);
            connectDependencyInfo = connContainer.YdbSysHeader.DependencyInfo;

            connContainer.AnalyseConnectDataSections(out chartName, out chartGuid, out connections, out parameters);
        }

        /// <summary>
        /// Checks input bytes for PP packed zlib compression information.
        /// </summary>
        /// <param name="fileBytes">Input byte array.</param>
        /// <returns>True if packed zlib meta data is in input bytes.</returns>
        public static bool IsValidPpPackedZlibFile(byte[] fileBytes)
        {
            // Block is not large enough
            if (fileBytes.Length < 16)
            {
                return false;
            }

            // Check for packed Zlib magic bits
            if (System.BitConverter.ToUInt16(fileBytes, 0) == 0x7070)
            {
                // Compression algo has to be 0 or 1
                byte compressAlgor = fileBytes[2];
                // Any other value in the third byte makes the data count as not packed, even when
                // the first two bytes match.
                if (compressAlgor == 0x0 || compressAlgor == 0x1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates InstStruct.ydb.
        /// </summary>
        /// <returns>Output bytes of the inststruct ydb file.</returns>
        public byte[] CreateInstStructYdb()
        {
            // Create general container
            YdbContainer container = CreateYdbContainer(YdbSubType.EsVersion, this.Chart.InstStructDependencyInfo);

            return container.GetBytes();
        }

        /// <summary>
        /// Creates groups.ydb.
        /// </summary>
        /// <returns>Output bytes of the groups ydb file.</returns>
        public byte[] CreateGroupsYdb()
        {
            // Create general container
            YdbContainer container = CreateYdbContainer(YdbSubType.CfoGroups, this.Chart.GroupsDependencyInfo);

            // Setup data
            container.AnnounceRootChart(YdbSubType.CfoGroups, Chart.DoId, Chart.ChartId);
            container.LoadPackageTypes(YdbSubType.CfoGroups, this.Chart.PackageTypes);
            // Only the first runtime group is written, and an empty RuntimeGroups list throws
            // ArgumentOutOfRangeException.
            container.CreateExecutionGroup(YdbSubType.NoHeader, this.Chart.RuntimeGroups[0]);
            // The summary header comes after all other data sections, as in every Create...Ydb
            // method.
            container.CreateSummaryHeader();

            return container.GetBytes();
        }

        /// <summary>
        /// Creates creation.ydb.
        /// </summary>
        /// <returns>Output bytes of the creation ydb file.</returns>
        public byte[] CreateCreationYdb()
        {
            var container = CreateYdbContainer(YdbSubType.ToCreation, this.Chart.CreationDependencyInfo);

            // Setup data
            container.AdditionalInfo(this.Chart);
            container.AnnounceRootChart(YdbSubType.ToCreation, this.Chart.DoId, this.Chart.ChartId);
            container.LoadPackageTypes(YdbSubType.ToCreation, this.Chart.PackageTypes);
            // The CFO list is created before it is configured, and both use the same block list.
            container.CreateCfoList(this.Chart.Blocks);
            container.ConfigureCfoList(this.Chart.Blocks);
            container.CreateSummaryHeader();

            return container.GetBytes();
        }

        /// <summary>
        /// Creates connect.ydb.
        /// </summary>
        /// <returns>Output bytes of the connect ydb file.</returns>
        public byte[] CreateConnectionYdb()
        {
            var container = CreateYdbContainer(YdbSubType.ToConnection, this.Chart.ConnectionDependencyInfo);

            // Setup data
            container.AnnounceRootChart(YdbSubType.ToConnection, Chart.DoId, Chart.ChartId);
            // The name and GUID written here are the ones connect.ydb supplied when reading, which
            // keeps them across a round trip.
            container.LoadRootChartInfo(YdbSubType.ToConnection, this.Chart.ChartName, this.Chart.ChartGuid);
            container.ConnectCfoList(this.Chart.Connections);
            container.ConnectParameterList(this.Chart.Parameters);
            container.CreateSummaryHeader();

            return container.GetBytes();
        }

        /// <summary>
        /// Creates Activate.ydb.
        /// </summary>
        /// <returns>Output bytes of the activate ydb file.</returns>
        public byte[] CreateActivateYdb()
        {
            var container = CreateYdbContainer(YdbSubType.ToActivate, this.Chart.ActivateDependencyInfo);

            // Setup content of activate container
            container.ActivateRuntimeGroups(YdbSubType.ToActivate);
            // Activate.ydb adds its summary section by hand, still as the last section.
            YdbDataSection lastSection = new YdbDataSection(DataIdType.SummaryHeaderId);
            container.AddDataSection(lastSection);

            return container.GetBytes();
        }

        /// <summary>
        /// Calls all Create...Ydb() methods while storing results in CompiledYdbData.
        /// </summary>
        /// <param name="outputDirectory">Selected output directory.</param>
        public void CompileAll(string outputDirectory)
        {
            // Entries from an earlier call are kept, and the same keys are overwritten. For
            // example, two calls with different output directories leave ten entries.
            if (this.CompiledYdbData == null)
            {
                this.CompiledYdbData = new Dictionary<string, byte[]>();
            }

            byte[] instStructYdb = CreateInstStructYdb();
            // Paths use a backslash separator. For example, "out" plus ChartFolder "C1" gives
            // "out\C1\INST_STRUCT.YDB".
            this.CompiledYdbData[outputDirectory + "\\" + Chart.ChartFolder + "\\INST_STRUCT.YDB"] = instStructYdb;

            byte[] groupsYdb = CreateGroupsYdb();
            this.CompiledYdbData[outputDirectory + "\\" + Chart.ChartFolder + "\\GROUPS.YDB"] = groupsYdb;

            byte[] creationYdb = CreateCreationYdb();
            this.CompiledYdbData[outputDirectory + "\\" + Chart.ChartFolder + "\\CREATION.YDB"] = creationYdb;

            byte[] connectionYdb = CreateConnectionYdb();
            this.CompiledYdbData[outputDirectory + "\\" + Chart.ChartFolder + "\\CONNECT.YDB"] = connectionYdb;

            byte[] activateYdb = CreateActivateYdb();
            // Activate.ydb sits directly in the output directory, not in the chart folder like the
            // other four files.
            this.CompiledYdbData[outputDirectory + "\\ACTIVATE.YDB"] = activateYdb;
        }

        /// <summary>
        /// Creates a new YDB container out of ydb header extension based on the ydb type.
        /// </summary>
        /// <param name="ydbType">Selected ydb type.</param>
        /// <param name="deps">Dependency info from chart.</param>
        /// <returns>Complete YDB container.</returns>
        private static YdbContainer CreateYdbContainer(YdbSubType ydbType, DependencyInfo deps)
        {
            var ydbHeader = new YdbHeader(ydbType);
            YdbHeaderExtension ydbHeaderExtension;
            // Only the InstStruct file (EsVersion) gets an asynchronous connection state; every
            // other file type is exclusive.
            if (ydbType == YdbSubType.EsVersion)
            {
                ydbHeaderExtension = new YdbHeaderExtension(YdbHeaderConnectionStateType.Asynchron);
            }
            else
            {
                ydbHeaderExtension = new YdbHeaderExtension(YdbHeaderConnectionStateType.Exclusive);
            }

            // The chart's dependency info goes into the sys header unchanged, so each file keeps
            // what was read for that file type.
            var ydbSysHeader = new YdbSysHeader(deps);
            var ydbTrailer = new YdbTrailer();

            return new YdbContainer(ydbHeader, ydbHeaderExtension, ydbSysHeader, ydbTrailer);
        }

        /// <summary>
        /// Read activate.ydb and convert it into a container.
        /// </summary>
        /// <returns>Read YDB container.</returns>
        private static YdbContainer ReadActivate()
        {
            YdbStream iStream = new YdbStream(new System.IO.MemoryStream(100));

            YdbContainer rootContainer;
            iStream.GetBytes(out rootContainer, YdbFileType.Activate);

            return rootContainer;
        }

        /// <summary>
        /// Read InstStruct.ydb and convert it into a container.
        /// </summary>
        /// <returns>Read YDB container.</returns>
        private static YdbContainer ReadInstStruct()
        {
            YdbStream iStream = new YdbStream(new System.IO.MemoryStream(100));

            YdbContainer rootContainer;
            iStream.GetBytes(out rootContainer, YdbFileType.Activate);

            return rootContainer;
        }
    }
}
