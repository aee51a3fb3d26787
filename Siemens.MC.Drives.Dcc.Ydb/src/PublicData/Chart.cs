using System;
using System.Globalization;
using System.Collections.Generic;
namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    /// <summary>
    /// A chart is a plan built up by a set of blocks.
    /// </summary>
    public class Chart
    {
        private string m_ChartName;

        /// <summary>
        /// Dependency Information for Instances.
        /// </summary>
        public DependencyInfo InstStructDependencyInfo { get; set; }
        /// <summary>
        /// Dependency Information for RuntimeGroups.
        /// </summary>
        public DependencyInfo GroupsDependencyInfo { get; set; }
        /// <summary>
        /// Dependency Information for Creating process.
        /// </summary>
        public DependencyInfo CreationDependencyInfo { get; set; }
        /// <summary>
        /// Dependency Information for Connection process.
        /// </summary>
        public DependencyInfo ConnectionDependencyInfo { get; set; }
        /// <summary>
        /// Dependency Information for Activation process.
        /// </summary>
        public DependencyInfo ActivateDependencyInfo { get; set; }

        /// <summary>
        /// Gets or sets the name of the chart.
        /// </summary>
        /// <value>The name of the chart.</value>
        public string ChartName
        {
            get { return m_ChartName; }
            // Stored lowercased with the invariant culture, so reading it back may differ from
            // what was set. Null stays null.
            set { m_ChartName = value?.ToLower(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets or sets the chart guid.
        /// </summary>
        /// <value>The chart GUID.</value>
        public Guid ChartGuid { get; set; }

        /// <summary>
        /// Gets the chart number combined with the DoId.
        /// </summary>
        /// <value>The chart Id do Id.</value>
        public ushort ChartIdDoId
        {
            get
            {
                // ChartId goes to the high byte and DoId to the low byte. doId1 is always 0 and
                // leaves the result unchanged. ChartId 3 with DoId 2 gives 0x0302, which is 770.
                ushort doId1 = 0;

                // DoId
                ushort doId2 = DoId;

                // ChartId << 8 is at most 0xFF00, so the casts never drop set bits.
                unchecked
                {
                    // Calculation
                    ushort chartIdHighByte = (ushort) (doId1 | (ushort) (ChartId << 8));
                    return (ushort) (chartIdHighByte | doId2);
                }
            }
        }

        /// <summary>
        /// The DoId.
        /// </summary>
        internal byte DoId { get; set; }

        /// <summary>
        /// Gets the chart folder.
        /// </summary>
        /// <value>The chart folder.</value>
        internal string ChartFolder
        {
            get
            {
                // The folder name is rebuilt from DoId and ChartId on each read, so it follows
                // later changes to ChartId.
                Common.Upload.DccChartDirNameOnSinamics chartDir = new Common.Upload.DccChartDirNameOnSinamics(DoId, ChartId);
                return chartDir.DirectoryName;
            }
        }

        /// <summary>
        /// Gets or sets the chart number.
        /// </summary>
        /// <value>The chart Id.</value>
        public byte ChartId { get; set; }

        /// <summary>
        /// A list of package types
        /// </summary>
        public IList<UmcVersionStamp> PackageTypes { get; } = new List<UmcVersionStamp>();

        /// <summary>
        /// A list of RuntimeGroups.
        /// </summary>
        public IList<RuntimeGroup> RuntimeGroups { get; } = new List<RuntimeGroup>();

        /// <summary>
        /// A list of blocks
        /// </summary>
        public IList<Block> Blocks { get; } = new List<Block>();

        /// <summary>
        /// A list of connections
        /// </summary>
        internal IList<Connection> Connections { get; } = new List<Connection>();

        /// <summary>
        /// A list of datatransfer Parameters
        /// </summary>
        internal IList<PinParameter> Parameters { get; } = new List<PinParameter>();

        /// <summary>
        /// Null means no additional info. The setter and getter pass the same array instance, not a
        /// copy.
        /// </summary>
        private byte[] AdditionalInfo = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="doId">DoId.</param>
        /// <param name="chartId">The chart Id.</param>
        public Chart(byte doId, byte chartId)
        {
            this.DoId = doId;
            this.ChartId = chartId;
        }

        /// <summary>
        /// Add a new block to the chart.
        /// </summary>
        /// <param name="block">The new block.</param>
        public void AddBlock(Block block)
        {
            Blocks.Add(block);
        }

        /// <summary>
        /// Add a new connection to the chart.
        /// </summary>
        /// <param name="connection">The new connection.</param>
        public void AddConnection(Connection connection)
        {
            // Connections that are equal by out pin and in pin are added once. Blocks, parameters
            // and runtime groups are added without a duplicate check.
            if (!Connections.Contains(connection)) Connections.Add(connection);
        }

        /// <summary>
        /// Add a new parameter to the chart.
        /// </summary>
        /// <param name="parameter">The new parameter.</param>
        public void AddParameter(PinParameter parameter)
        {
            Parameters.Add(parameter);
        }

        /// <summary>
        /// Add a new RuntimeGroup to the chart.
        /// </summary>
        /// <param name="runtimeGroup">The new RuntimeGroup.</param>
        public void AddRuntimeGroup(RuntimeGroup runtimeGroup)
        {
            RuntimeGroups.Add(runtimeGroup);
        }

        public byte[] GetAdditionalInfo()
        {
            return AdditionalInfo;
        }

        public void SetAdditionalInfo(byte[] additionalInfo)
        {
            AdditionalInfo = additionalInfo;
        }

        public bool IsAdditionalInfoAvailable()
        {
            return AdditionalInfo != null;
        }

        /// <summary>
        /// Add a list of package types
        /// </summary>
        /// <param name="packageTypes">The package types</param>
        public void AddPackageTypes(IList<UmcVersionStamp> packageTypes)
        {
            if (packageTypes != null)
            {
                foreach (UmcVersionStamp libraryInfo in packageTypes)
                {
                    // Skips stamps already present by guid and version, so the list holds each
                    // package type once. A null list adds nothing.
                    if (!PackageTypes.Contains(libraryInfo))
                    {
                        PackageTypes.Add(libraryInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the index of a package type from the internal list and adds it, if not already available 
        /// </summary>
        public ushort AddPackageType(UmcVersionStamp libraryInfo)
        {
            if (!PackageTypes.Contains(libraryInfo))
            {
                PackageTypes.Add(libraryInfo);
            }

            // After the add above, Contains is always true, so this is the position of the first
            // equal stamp. The first distinct stamp gets 0 and the next gets 1, while equal stamps
            // reuse their index.
            ushort packageIndex = 0;
            if (PackageTypes.Contains(libraryInfo))
            {
                packageIndex = (ushort) PackageTypes.IndexOf(libraryInfo);
            }

            return packageIndex;
        }
    }
}
