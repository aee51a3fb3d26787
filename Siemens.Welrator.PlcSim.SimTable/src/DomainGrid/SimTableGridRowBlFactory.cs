/*
 * Registers the default business-logic factory for SimTableGridRow.
 */
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
    [UsedImplicitly]
    public class SimTableGridRowBlFactory : SimpleBlFactory<SimTableGridRow>
    {}
}
