/*
 * Exposes control of one online target: connection state and its change event, per-cycle listener
 * registration, and reading or writing single values by identifier.
 */
using System;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  /// <summary>Proxy to an online target.</summary>
  public interface IOnlineTargetProxy
  {
    event EventHandler<EventArgs> ConnectionStateChangedEvent;

    ConnectionState GetConnectionState();

    bool IsValueAvailable(OnlineValueIdentifier onlineValueIdentifier);

    bool CanGoOnline();

    void Connect();

    void Disconnect();

    /// <summary>
    /// Listeners are kept per cycle type, so removal must name the same cycle type used when
    /// adding.
    /// </summary>
    void AddListener(OnlineCycleType cycleType, IOnlineValueListener listener);

    void RemoveListener(OnlineCycleType cycleType, IOnlineValueListener listener);

    /// <summary>
    /// The value comes back as a string inside IEsResult.
    /// </summary>
    IEsResult<string> ReadValue(OnlineValueIdentifier onlineValueIdentifier);

    IEsResult WriteValue(OnlineValueIdentifier onlineValueIdentifier, string value);
  }
}
