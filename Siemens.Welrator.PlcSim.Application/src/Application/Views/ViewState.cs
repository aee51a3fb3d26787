/*
 * Two display modes, full and compact, given as an enum.
 */
namespace Siemens.Welrator.PlcSim.Application.Application.Views
{
    public enum ViewState
    {
        FullView,
        CompactView
    }
}
