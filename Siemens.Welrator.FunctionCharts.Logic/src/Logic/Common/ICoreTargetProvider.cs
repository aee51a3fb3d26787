using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
  /// <summary>Provider interface for <see cref="ICoreObject"/>.</summary>
  public interface ICoreTargetProvider
  {
    /// <summary>Returns the Core object.</summary>
    ICoreObject GetCoreTarget();
  }
}
