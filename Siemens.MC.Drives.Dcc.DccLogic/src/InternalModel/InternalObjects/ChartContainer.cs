/*
 * Holds the chart data that belongs to one drive object: root charts by name, used libraries, used
 * parameters and runtime group settings by key, the connection set and user file dependencies.
 * Block types are resolved by searching the used libraries. New root charts get the lowest free ID
 * from 1 to 30 through TryGetNextFreeChartId. GetOrCloneChart returns an existing chart by name,
 * or builds a new root chart and can copy properties and a cloned runtime group setting from
 * another chart.
 */
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class ChartContainer : InternalObjectBase, IChartContainer, IEquatable<ChartContainer>
    {
        internal Dictionary<UInt16 /* parameter number */, Parameter> MapOfUsedParameter {
            get => m_MapOfUsedParameter;
            set => m_MapOfUsedParameter = value;
        }
        private Dictionary<UInt16, Parameter> m_MapOfUsedParameter = new Dictionary<UInt16, Parameter>() ;

        internal HashSet<Connection> ConnectionSet { get; private set; } = new HashSet<Connection>();

        internal Dictionary<string /* chart name */, Chart> ChartNameToChartMap
        {
            get => m_ChartNameToChartMap;
            set => m_ChartNameToChartMap = value;
        }
        private Dictionary<string, Chart> m_ChartNameToChartMap = new Dictionary<string, Chart>();

        public IEnumerable<IChart> Charts => ChartNameToChartMap.Values;

        internal Dictionary<string /* library name */, Library> MapOfUsedLibrary
        {
            get => m_MapOfUsedLibrary;
            set => m_MapOfUsedLibrary = value;
        }
        private Dictionary<string, Library> m_MapOfUsedLibrary = new Dictionary<string, Library>();

        internal Dictionary<string /* runtime group parameter number */, RunTimeGroupSetting> MapOfUsedRunTimeGroupSetting
        {
            get => m_MapOfUsedRunTimeGroupSetting;
            set => m_MapOfUsedRunTimeGroupSetting = value;
        }
        private Dictionary<string, RunTimeGroupSetting> m_MapOfUsedRunTimeGroupSetting = new Dictionary<string, RunTimeGroupSetting>();

        private ISet<string> m_SetOfUserFileDependencies;
        /// <summary>
        /// Created on first read; there is no setter, so callers add entries to the returned set.
        /// </summary>
        internal ISet<string> SetOfUserFileDependencies
        {
            get
            {
                if (m_SetOfUserFileDependencies == null)
                    m_SetOfUserFileDependencies = new HashSet<string>();
                return m_SetOfUserFileDependencies;
            }
        }
        internal Dictionary<string /* ydb file path relative to plc program folder */, byte[] /* content of the ydb file */> YdbFileContents { get; set; }

        IDriveObject IChartContainer.DriveObject => DriveObject;
        internal DriveObject DriveObject { get; set; }

        /// <summary>
        /// Returns null when the container is not of the requested type.
        /// </summary>
        public TSoughtImplementation PeelAs<TSoughtImplementation>() where TSoughtImplementation : class, IChartContainer
        {
            return this as TSoughtImplementation;
        }

        /// <summary>
        /// Libraries are searched in dictionary enumeration order, and the first library that
        /// contains the name wins. Returns null when no used library knows the name.
        /// </summary>
        internal BlockType GetBlockType(string name)
        {
            foreach (var library in m_MapOfUsedLibrary.Values)
            {
                if (library.MapOfBlockType.ContainsKey(name))
                    return library.MapOfBlockType[name];

            }

            return null;
        }

        /// <summary>
        /// An existing chart with that name is returned unchanged, and OrigChart is ignored.
        /// Otherwise a new root chart is built but not added to ChartNameToChartMap, so
        /// TryGetNextFreeChartId keeps offering the same ID until it is added there. Returns null
        /// when IDs 1 to 30 are all taken.
        /// </summary>
        internal Chart GetOrCloneChart(string chartName, Chart OrigChart)
        {
            Chart chart = null;

            //compare the chart name 
            if (m_ChartNameToChartMap.TryGetValue(chartName, out chart))
            {
                return chart;
            }

            ushort nextFreeChartId;

            // Next free chart ID for the new chart
            if (!TryGetNextFreeChartId(out nextFreeChartId))
                return null;
            

            chart = new Chart();
            chart.Name = chartName;
            chart.ChartId = nextFreeChartId;
            chart.ChartContainer = this;
            chart.IsRootChart = true;

            //Copy the existing chart properties to the new chart
            if (OrigChart != null)
            {
                RunTimeGroupSetting runtimeGroup = null;

                // CopyChartProperties also overwrites IsRootChart and ParentChart from OrigChart,
                // so the result is a root chart only if OrigChart was one.
                CopyChartProperties(chart, OrigChart);
                // OrigChart.DefaultRuntimeGroupSetting must be non-null; the clone, not the
                // original, is renamed and registered.
                runtimeGroup = (RunTimeGroupSetting)OrigChart.DefaultRuntimeGroupSetting.Clone();
                // Named after the new chart's runtime group parameter number: ChartId 3 gives
                // 21100 + 15 - 5 = 21110, so charts with different IDs get distinct keys.
                runtimeGroup.Name = chart.RuntimeGroupParameterNumber.ToString();
                chart.DefaultRuntimeGroupSetting = runtimeGroup;
                // Dictionary.Add throws if a setting with this name is already registered in the
                // container.
                chart.ChartContainer.MapOfUsedRunTimeGroupSetting.Add(runtimeGroup.Name, runtimeGroup);
            }

            return chart;
        }

         #region IEquatable
        /// <summary>
        /// Charts, parameters, libraries, runtime group settings and connections are compared as
        /// collections. SetOfUserFileDependencies and YdbFileContents are not compared.
        /// </summary>
        public bool Equals(ChartContainer other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (!Equals(Guid, other.Guid))
                return false;
            if (!Equals(DriveObject, other.DriveObject))
                return false;

            // an empty ListOfParameter is allowed and equals null
            if (!InternalModelUtilities.AreListElementsEqual(MapOfUsedParameter.Values, other.MapOfUsedParameter.Values))
                return false;

            // an empty ListOfLibrary is allowed and equals null
            if (!InternalModelUtilities.AreListElementsEqual(MapOfUsedLibrary.Values, other.MapOfUsedLibrary.Values))
                return false;

            // an empty ListOfRunTimeGroupSetting is allowed and equals null
            if (!InternalModelUtilities.AreListElementsEqual(MapOfUsedRunTimeGroupSetting.Values, other.MapOfUsedRunTimeGroupSetting.Values))
                return false;

            // an empty ListOfChart is allowed and equals null
            if (!InternalModelUtilities.AreListElementsEqual(ChartNameToChartMap.Values, other.ChartNameToChartMap.Values))
                return false;

            // an empty ListOfConnection is allowed and equals null
            if (!InternalModelUtilities.AreListElementsEqual(ConnectionSet, other.ConnectionSet))
                return false;

            return true;
        }
        #endregion

        #region hashing
        /// <summary>
        /// DriveObject and its Device must be non-null.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object> { DriveObject.Device.ControlUnit, DriveObject });
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            var other = obj as ChartContainer;
            if (other == null) return false;

            return Equals(other);
        }
        #endregion

        /// <summary>
        /// Returns the lowest ID from 1 to 30 that no chart in ChartNameToChartMap uses; for
        /// example, used IDs 1, 2 and 4 give 3. A null or empty map gives 1 without scanning. When
        /// all 30 are used, the out value is 0 and the result is false.
        /// </summary>
        internal bool TryGetNextFreeChartId(out ushort nextFreeChartId)
        {
            if (ChartNameToChartMap == null || ChartNameToChartMap.Count == 0)
            {
                nextFreeChartId = 1;
                return true;
            }

            //Lookup all the used Chart ID's
            var usedIDs = ChartNameToChartMap.Values;

            //Try to find the next free Chart ID
            for (ushort iIndex = 1; iIndex <= 30; iIndex++)
            {
                // Linear search for each candidate, so the scan can make up to 30 passes over the
                // charts.
                var usedID = usedIDs.FirstOrDefault(x => x.ChartId == iIndex);

                // Found a free ID
                if (usedID == null)
                {
                    nextFreeChartId = iIndex;
                    return true;
                }
            }

            //No free ID found
            nextFreeChartId = 0;
            return false;
        }

        /// <summary>
        /// Copies values and references only. Blocks, subcharts, interfaces and text blocks are not
        /// copied, and both charts share the same ChartLayout object.
        /// </summary>
        private void CopyChartProperties(Chart actualChart, Chart referredChart)
        {

            actualChart.Comment = referredChart.Comment;
            actualChart.Version = referredChart.Version;
            actualChart.Author = referredChart.Author;
            actualChart.Optimization = referredChart.Optimization;
            actualChart.CreationDate = referredChart.CreationDate;
            actualChart.Protected = referredChart.Protected;
            actualChart.IsRootChart = referredChart.IsRootChart;
            actualChart.Position = referredChart.Position;
            actualChart.ChartLayout = referredChart.ChartLayout;
            actualChart.ParentChart = referredChart.ParentChart;
        }
    }

}
