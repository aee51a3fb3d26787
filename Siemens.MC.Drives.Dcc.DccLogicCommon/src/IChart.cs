/*
 * Contract for a chart in a container, holding blocks, nested subcharts and partitions, with name
 * and comment.
 */
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IChart : IDccObject, IDccStatement
    {
        IChartContainer ChartContainer { get; }
        string Name { get; set; }
        string Comment { get; set; }
        IEnumerable<IBlock> Blocks { get; }
        IEnumerable<IChart> Subcharts { get; }
        IEnumerable<IChartPartition> ChartPartitions { get; }
    }
}
