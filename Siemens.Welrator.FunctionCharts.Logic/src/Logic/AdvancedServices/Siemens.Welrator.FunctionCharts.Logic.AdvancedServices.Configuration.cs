/*
 * Holds three process-wide switches as static auto-properties. Each starts as false, and any
 * caller can change it at run time, so every reader sees the last value set.
 */
using Siemens.Automation.CommonServices.Settings;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ReleaseManagement;


namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  public static class Configuration
  {
    #region FunctionChartsTestMode
    public static bool TestEnvironmentMode { get; set; }
    #endregion

    #region Navigator
    public static bool NavigatorMode { get; set; }
    #endregion

    #region FunctionChartsDisableEditingCultureEvents
    public static bool DisableEditingCultureEvents { get; set; }
    #endregion
  }

}
