/*
 * Adds "*" to the GUID and local id scheme, used for StepSequenceTransient instances. "*" resolves
 * by following the parent's link target for the requested type. It yields no instance id, so
 * creating from "*" reports not supported; other ids use the base behavior.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.DataExchange
{
  internal sealed class StepSequenceIdStrategy : DataObjectIdStrategy
  {
    public override string GetExportId(DomainObject instance)
    {
      if (instance is StepSequenceTransient)
      {
        return "*";
      }

      return base.GetExportId(instance);
    }

    public override IDomainObject ResolveExportId(DomainObject parent, int typeId, string exportId)
    {
      if (exportId == "*")
      {
        return parent.ResolveLinkTarget(parent, typeId);
      }

      return base.ResolveExportId(parent, typeId, exportId);
    }

    public override object PrepareInstanceId(string exportId)
    {
      if (exportId == "*")
      {
        return null;
      }

      return base.PrepareInstanceId(exportId);
    }
  }
}
