/*
 * Lets a target act before and after a chart conversion.
 */
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  /// <summary>Target specific handling of a conversion.</summary>
  public interface ITargetConvert
  {
    object OnBeforeConvert(ICoreObject oldObject);

    /// <summary>
    /// Gets old and new objects, the conversion info, and untyped target data.
    /// </summary>
    void OnAfterConvert(ICoreObject oldObject, ICoreObject newObject, IChartConvertInfo convertInfo, object targetSystemData);
  }
}
