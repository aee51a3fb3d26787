namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  /// <summary>Release versions of the charts.</summary>
  public enum ReleaseVersion
  {
    /// <summary>
    /// None is 0, the default; later releases have higher values, up to V17 = 6.
    /// </summary>
    None = 0,
    V12 = 1,
    V13 = 2,
    V13SP1 = 3,
    V14 = 4,
    V15 = 5,
    V17 = 6,
  }
}
