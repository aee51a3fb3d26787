/*
 * Turns type ids into OMS filters that match by object type: one Filter per Rid, each with a
 * default Aid and the TYPE operation.
 */
using System.Collections.Generic;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common;
using static Siemens.Automation.OMSPlus.Managed.FilterOperation;

namespace Siemens.Welrator.PlcSim.VariableService.Failsafe;

public static class Filters
{
    public static IEnumerable<Filter> CreateTypeFilter(params Rid[] types)
    {
        foreach (var type in types)
        {
            var filter = new Filter { AID = new Aid(), Operation = TYPE };
            filter.OperationValue.SetValue(type);
            // Lazy: filters are created during enumeration, and new ones on every pass.
            yield return filter;
        }
    }
}
