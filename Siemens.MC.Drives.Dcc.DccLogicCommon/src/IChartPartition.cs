/*
 * A named section of one chart, identified by a byte Id.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IChartPartition : IDccObject
    {
        byte Id { get; }
        string Name { get; set; }
        string Comment { get; set; }
        IChart Chart { get; }
    }
}
