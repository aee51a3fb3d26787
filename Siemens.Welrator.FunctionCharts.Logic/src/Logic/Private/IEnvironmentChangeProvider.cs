using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Provider interface for an environment change event.
  /// </summary>
  internal interface IEnvironmentChangeProvider
  {
    /// <summary>
    /// Gets fired when the environment changes.
    /// </summary>
    event EventHandler<EventArgs> EnvironmentChangedEvent;

    /// <summary>
    /// Fires the event, e.g. when the environment has changed.
    /// </summary>
    void OnEnvironmentChanged();
  }
}
