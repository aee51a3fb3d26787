/*
 * Rewrites drive-object ids inside a chart in place, using a map from old to new id. How much
 * changes depends on the chart's own id. When that id is mapped, the chart, its runtime groups and
 * parameter pins on that id take the new id, and both dependency lists are rebuilt. Connection
 * endpoints are remapped by the whole map in either case. The private helpers change the objects
 * handed to them and return nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;

namespace Siemens.MC.Drives.Dcc.Ydb.Tools
{
    public static class DriveObjectIdUpdater
    {
        public static void UpdateDriveObjectId(Chart chart, IDictionary<byte, byte> mapOfOldAndNewDriveObjectIds)
        {
            // A null or empty map returns before the chart is checked, so a null chart passes
            // silently in that case.
            if (mapOfOldAndNewDriveObjectIds == null || !mapOfOldAndNewDriveObjectIds.Any())
            {
                return;
            }

            ArgumentForSQ.VerifyNotNull(chart, "chart");

            byte oldDoId = chart.DoId;
            // If the chart's DO id is not mapped, only the connections need to be changed.
            if (!mapOfOldAndNewDriveObjectIds.ContainsKey(oldDoId))
            {
                ChangeDoIdsInConnections(chart.Connections, mapOfOldAndNewDriveObjectIds);
                return;
            }
            // Example: with map {3→5} and chart DoId 3, newDoId is 5; a chart DoId of 2 would have
            // taken the connections-only branch above.
            byte newDoId = mapOfOldAndNewDriveObjectIds[oldDoId];

            // Change DO id of the chart
            chart.DoId = newDoId;

            // Change DO id in dependecy infos
            ChangeDoIdInDependencyInfo(chart, chart.CreationDependencyInfo);

            // Change DO id of runtime groups
            foreach (var runtimeGroup in chart.RuntimeGroups)
            {
                // Only runtime groups on the chart's old id move; groups on other ids stay
                // unchanged even if the map holds them.
                if(runtimeGroup.RuntimeGroupInstance.DoId == oldDoId)
                {
                    runtimeGroup.RuntimeGroupInstance.DoId = newDoId;
                }
            }
            ChangeDoIdInDependencyInfo(chart, chart.ConnectionDependencyInfo);
            ChangeDoIdsInConnections(chart.Connections, mapOfOldAndNewDriveObjectIds);

            // Change DO id of parameters
            foreach (var parameter in chart.Parameters)
            {
                if(parameter.Pin.CfoInstance.DoId == oldDoId)
                {
                    parameter.Pin.CfoInstance.DoId = newDoId;
                }
            }
        }

        /// <summary>
        /// Each pin end is looked up once, so chained entries such as {3→5, 5→9} turn 3 into 5, not
        /// 9; unmapped ids are kept.
        /// </summary>
        private static void ChangeDoIdsInConnections(IList<Connection> connections, IDictionary<byte, byte> mapOfOldAndNewDoId)
        {
            foreach (var connection in connections)
            {
                if (mapOfOldAndNewDoId.ContainsKey(connection.InPin.CfoInstance.DoId))
                {
                    connection.InPin.CfoInstance.DoId = mapOfOldAndNewDoId[connection.InPin.CfoInstance.DoId];
                }
                if (mapOfOldAndNewDoId.ContainsKey(connection.OutPin.CfoInstance.DoId))
                {
                    connection.OutPin.CfoInstance.DoId = mapOfOldAndNewDoId[connection.OutPin.CfoInstance.DoId];
                }
            }
        }

        /// <summary>
        /// Replaces VerDependend with a new list holding one ChartDependency per old entry, built
        /// from the given chart and keeping each entry's expected version and type; an empty list
        /// stays empty.
        /// </summary>
        private static void ChangeDoIdInDependencyInfo(Chart chart, DependencyInfo dependencyInfo)
        {
            List<ChartDependency> newVersionDependent = new List<ChartDependency>();
            foreach (ChartDependency chartDependency in dependencyInfo.VerDependend)
            {
                ChartDependency newChartDependency = new ChartDependency(
                    chart,
                    chartDependency.VersionExpected,
                    chartDependency.Type);
                newVersionDependent.Add(newChartDependency);
            }
            dependencyInfo.VerDependend = newVersionDependent;
            
        }
    }
}
