using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Provider for an object which can manage dependencies between domain objects in a group of related objects (<see cref="FcDomainObject">domain object models</see>).
  /// </summary>
  internal interface IConsistencyMaintainer
  {
    /// <summary>
    /// Call to consistency maintenance of an related object, which can in turn notify this maintainer to take care of other dependencies
    /// on the object.
    /// </summary>
    /// <param name="triggers">The maintenance triggers (remove, create or modify).</param>
    /// <param name="involvedObjects">The affected objects</param>
    void MaintainConsistency(MaintenanceTriggers triggers, IEnumerable<object> involvedObjects = null);
  }
}
