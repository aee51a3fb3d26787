/*
 * Reads the per-bit monitor attributes of a sim table row. It supplies the eight attribute names
 * in bit order and fetches one attribute value through the row's SimTableGridRow business logic.
 */
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.SimTable.DomainGrid;
using ValueConcrete = Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable.ValueConcrete;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    public static class AttributeManager
    {
        /// <summary>
        /// The position in the sequence equals the bit number, so index 3 is "MonitorBit3". A fresh
        /// array is returned on each call.
        /// </summary>
        public static IEnumerable<string> BitAttributNames()
        {
            return new[]
            {
                "MonitorBit0",
                "MonitorBit1",
                "MonitorBit2",
                "MonitorBit3",
                "MonitorBit4",
                "MonitorBit5",
                "MonitorBit6",
                "MonitorBit7"
            };
        }

        public static ValueConcrete AttributeValue(ICoreObject coreObject, string attribute)
        {
            var gridRow = coreObject.GetBl<SimTableGridRow>("PlcSim.SimTable.DomainGrid.SimTableGridRow");
            // Objects without SimTableGridRow logic have no monitor attributes, so null is
            // returned for them.
            if (gridRow == null)
            {
                return null;
            }
            return (ValueConcrete)gridRow.GetAttribute(attribute);
        }
    }
}
