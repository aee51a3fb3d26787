/*
 * Gives every instance the id "*", which resolves through the parent's link target for the
 * requested type. Any other id resolves to null. No instance id is ever prepared, so creation
 * through DataExchangeService is reported as not supported.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.DataExchange
{
  internal sealed class TransientIdStrategy : ExportIdStrategy
  {
    public override string GetExportId(DomainObject instance)
    {
      return "*";
    }

    public override IDomainObject ResolveExportId(DomainObject parent, int typeId, string exportId)
    {
      if (exportId == "*")
      {
        return parent.ResolveLinkTarget(parent, typeId);
      }

      return null;
    }

    public override object PrepareInstanceId(string exportId)
    {
      return null;
    }
  }
}
