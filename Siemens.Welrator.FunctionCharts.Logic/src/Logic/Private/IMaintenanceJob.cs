using System.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Execute takes an untyped args object; a job whose Deferrable is true may run later rather than
  /// immediately.
  /// </summary>
  internal interface IMaintenanceJob
  {
    /// <summary>Indication whether this job execution may be deferred</summary>
    bool Deferrable { get; }

    /// <summary>Provides the objects that are inconsistent due to this job</summary>
    IEnumerable<object> GetInconsistentObjects();

    IEsResult Execute( object args );
  }
}
