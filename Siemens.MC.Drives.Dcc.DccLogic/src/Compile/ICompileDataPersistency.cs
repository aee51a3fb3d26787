/*
 * Stores raw compile data for one chart, identified by the chart's name and a key naming the data
 * item.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Compile
{
    internal interface ICompileDataPersistency
    {
        void PersistCompileData(string chartName, string dataKey, byte[] data);
    }
}
