using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  using Siemens.Welrator.ES.Interfaces;
  using Siemens.Welrator.FCS.Interfaces;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// A single step in the maintenance job list of FCS transactions.
  /// </summary>
  internal sealed class MaintenanceAction : IMaintenanceJob {
    private readonly Action m_Action;

    /// <summary>
    /// Initializes a new instance of the <see cref="MaintenanceAction"/> class.
    /// </summary>
    public MaintenanceAction(Action action) {
      m_Action = action;
    }
    /// <inheritdoc />
    public override bool Equals(object obj) {
      var cycle = obj as MaintenanceAction;

      // Two actions are equal when their delegates are equal, meaning the same method and target.
      // Separately created wrappers around the same method therefore match.
      return (cycle != null && Object.Equals(cycle.m_Action, m_Action));
    }
    /// <inheritdoc />
    public override int GetHashCode() {
      return m_Action == null ? 0 : m_Action.GetHashCode();
    }
    /// <inheritdoc />
    public bool Deferrable {
      get {
        // The job always runs immediately and is never deferred.
        return false;
      }
    }
    /// <inheritdoc />
    public IEnumerable<object> GetInconsistentObjects() {
      return null;
    }
    /// <inheritdoc />
    public IEsResult Execute(object args) {
      // A null action makes the job a no-op, and every call returns null as its result.
      m_Action?.Invoke();
      return null;
    }
  }
}
