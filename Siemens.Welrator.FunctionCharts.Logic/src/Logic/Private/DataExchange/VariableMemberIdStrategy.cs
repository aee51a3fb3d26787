/*
 * Uses the object's name as its export id and resolves it with a DomainHelper name search under
 * the parent. No instance id is prepared, so creation reports not supported.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.DataExchange
{
  internal sealed class VariableMemberIdStrategy : ExportIdStrategy
  {
    public override string GetExportId(DomainObject instance)
    {
      return instance.Name;
    }

    public override IDomainObject ResolveExportId(DomainObject parent, int typeId, string exportId)
    {
      return DomainHelper.FindObjectByName(parent, 502, null, exportId);
    }

    public override object PrepareInstanceId(string exportId)
    {
      return null;
    }
  }
}
