/*
 * Supplies SimTableRowHooks as business logic through the generic SimpleBlFactory base.
 */
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    [UsedImplicitly]
    public class SimTableRowHooksBlFactory : SimpleBlFactory<SimTableRowHooks>
    { }
}
