/*
 * Disposable source of the grid rows listed as Parameters.
 */
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    internal interface IEventParameters : System.IDisposable
    {
        IGridRow[] Parameters { get; }
    }
}
