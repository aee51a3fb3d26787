/*
 * Renumbers chart ids across a chart's own id, its dependency lists, runtime groups, connections
 * and parameters, using a map from old to new chart id bytes. Only ChartId is changed; DoId and
 * InstanceId keep their values. The CfoInstance objects are changed in place, so every object
 * holding the same instance sees the new id.
 */
using System.Linq;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.Ydb.Tools
{
    /// <summary>
    /// Provides methods to change the values of chartIDs in\in ydb-files and the Chart-objekt
    /// </summary>
    public static class ChartIdUpdater
    {
        ///<summary>
        ///Changes all old chart-ids into the corresponding new chartIDs.
        ///</summary>
        ///<param name="chart"> the chart which will be modified</param>
        ///<param name="mapOfOldAndNewChartIds"> maps the old chartIDs to the new chartIDs</param>
        public static void UpdateChartId(Chart chart, IDictionary<byte, byte> mapOfOldAndNewChartIds)
        {
            // A null or empty map returns here, before the chart is checked, so a null chart
            // throws only when there is something to map.
            if (mapOfOldAndNewChartIds == null || !mapOfOldAndNewChartIds.Any())
            {
                return;
            }

            ArgumentForSQ.VerifyNotNull(chart, "chart");

            byte oldChartId = chart.ChartId;

            // When the chart's own id is not in the map, only connection pins that point at other
            // remapped charts are updated. Dependencies, runtime groups and parameters are left
            // alone.
            if (!mapOfOldAndNewChartIds.ContainsKey(oldChartId))
            {
                ChangeChartIdsInConnections(chart.Connections, mapOfOldAndNewChartIds);
                return;
            }

            byte newChartId = mapOfOldAndNewChartIds[oldChartId];

            // Set before the dependency lists are rebuilt, because ChartDependency's constructor
            // reads ChartIdDoId and ChartFolder from the chart at that moment.
            chart.ChartId = newChartId;

            ChangeChartIdInDependencyInfo(chart, chart.CreationDependencyInfo);

            foreach (RuntimeGroup rtGroup in chart.RuntimeGroups)
            {
                // Only entries carrying the chart's old id are changed here, unlike connections,
                // where each pin is looked up in the full map.
                if (rtGroup.RuntimeGroupInstance.ChartId == oldChartId)
                {
                    rtGroup.RuntimeGroupInstance.ChartId = newChartId;
                }
            }

            ChangeChartIdInDependencyInfo(chart, chart.ConnectionDependencyInfo);
            ChangeChartIdsInConnections(chart.Connections, mapOfOldAndNewChartIds);

            foreach (PinParameter rtPara in chart.Parameters)
            {
                if (rtPara.Pin.CfoInstance.ChartId == oldChartId)
                {
                    rtPara.Pin.CfoInstance.ChartId = newChartId;
                }
            }
        }

        /// <summary>
        /// Each pin is looked up only once, so mappings are not chained. With 5 mapped to 7 and 7
        /// mapped to 9, a pin on chart 5 becomes 7 (not 9), and a pin on chart 7 becomes 9.
        /// </summary>
        private static void ChangeChartIdsInConnections(IList<Connection> connections,
                                                        IDictionary<byte, byte> mapOfOldAndNewChartId)
        {
            foreach (Connection conn in connections)
            {
                if (mapOfOldAndNewChartId.ContainsKey(conn.InPin.CfoInstance.ChartId))
                {
                    conn.InPin.CfoInstance.ChartId = mapOfOldAndNewChartId[conn.InPin.CfoInstance.ChartId];
                }

                if (mapOfOldAndNewChartId.ContainsKey(conn.OutPin.CfoInstance.ChartId))
                {
                    conn.OutPin.CfoInstance.ChartId = mapOfOldAndNewChartId[conn.OutPin.CfoInstance.ChartId];
                }
            }
        }

        /// <summary>
        /// ChartDependency fields are readonly, so each entry is replaced by a new one built from
        /// the chart, keeping its type and its expected-version object. Paths are recomputed from
        /// the type, so None and Connections entries get empty paths.
        /// </summary>
        private static void ChangeChartIdInDependencyInfo(Chart chart, DependencyInfo dependencyInfo)
        {
            var chartDependencies = new List<ChartDependency>();

            foreach (ChartDependency dep in dependencyInfo.VerDependend)
            {
                var newDependency = new ChartDependency(chart, dep.VersionExpected, dep.Type);

                chartDependencies.Add(newDependency);
            }

            dependencyInfo.VerDependend = chartDependencies;
        }
    }
}
