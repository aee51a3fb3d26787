/*
 * Supplies StatusAdapter instances through the generic SimpleBlFactory base, without adding
 * behavior.
 */
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    [UsedImplicitly]
    internal class StatusAdapterBlFactory : SimpleBlFactory<StatusAdapter>
    {}
}
