/*
 * Exports a loupe as its aggregation id, written as an invariant-culture integer string, and
 * resolves it by asking the parent for the linked object with that id. Objects that are not ILoupe
 * get a null id. PrepareInstanceId returns null, so DataExchangeService.CreateInstance reports
 * loupe creation as not supported.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.DataExchange
{
  internal sealed class LoupeIdStrategy : ExportIdStrategy
  {
    public override string GetExportId(DomainObject instance)
    {
      // Get aggregation id.
      ILoupe loupe = instance as ILoupe;
      if (loupe == null)
      {
        return null;
      }

      return loupe.AggregationId.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public override IDomainObject ResolveExportId(DomainObject parent, int typeId, string exportId)
    {
      // Parse aggregation id.
      int aggregationId;
      // Invariant culture matches the formatting in GetExportId, so "12" parses back to 12 on any
      // locale; text that is not an integer resolves to null.
      if (Int32.TryParse(
        exportId,
        System.Globalization.NumberStyles.Integer,
        System.Globalization.CultureInfo.InvariantCulture,
        out aggregationId))
      {
        return parent.GetLinkedObject(aggregationId);
      }

      return null;
    }

    public override object PrepareInstanceId(string exportId)
    {
      return null;
    }
  }
}
