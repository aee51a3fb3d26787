namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  /// <summary>Provides the online target proxy for a context object.</summary>
  public interface IOnlineTargetBroker
  {
    /// <summary>
    /// Accepts any object as context and returns the proxy used for connecting, reading and
    /// writing.
    /// </summary>
    IOnlineTargetProxy GetOnlineTargetProxy(object contextObject);
  }
}
