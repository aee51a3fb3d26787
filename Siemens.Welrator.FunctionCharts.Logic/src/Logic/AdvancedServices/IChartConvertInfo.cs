using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  /// <summary>Information about a chart conversion.</summary>
  public interface IChartConvertInfo
  {
    /// <summary>The version the chart was converted from.</summary>
    ReleaseVersion OldVersion { get; }

    /// <summary>Returns the Core object converted from the given old object.</summary>
    ICoreObject GetConvertedCoreObject(ICoreObject oldObject);

    /// <summary>Returns the Micro object converted from the given old object.</summary>
    IMicroObject GetConvertedMicroObject(ICoreObject oldObject);
  }
}
