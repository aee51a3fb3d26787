/*
 * Supplies ModifyWarningAdapter instances through SimpleBlFactory and is never referenced
 * directly.
 */
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    [UsedImplicitly]
    internal class ModifyWarningAdapterBlFactory : SimpleBlFactory<ModifyWarningAdapter>
    { }
}
