/*
 * Gets online notifications for the one value named by its identifier, with updates delivered in
 * batches.
 */
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  /// <summary>Listener for online values.</summary>
  public interface IOnlineValueListener
  {
    OnlineValueIdentifier OnlineValueIdentifier { get; }

    void GoneOnline();

    void GoneOffline();

    /// <summary>
    /// Receives a list of results per update.
    /// </summary>
    void OnOnlineValuesUpdated(IList<IOnlineValueResult> results);
  }
}
