/*
 * Contract for one export id scheme: make an id from an object, resolve an id under a parent, and
 * turn an id into a creation instance id.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.DataExchange
{
  internal abstract class ExportIdStrategy
  {
    public abstract string GetExportId(DomainObject instance);

    public abstract IDomainObject ResolveExportId(DomainObject parent, int typeId, string exportId);

    public abstract object PrepareInstanceId(string exportId);
  }
}
