using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic
{
    /// <summary>
    /// Tells whether a chart's drive object is being monitored online (rather than parameterized).
    /// </summary>
    internal interface IDccMonitoringModeService
    {
        bool IsChartMonitoringActivated(UChart uChart);
    }
}
