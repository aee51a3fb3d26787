// Stand-in for the controller's function-chart target system (Siemens.Welrator.PlcLanguages.FunctionCharts, an add-in of
// the platform): the factory DLC the target description names and a target system with the base's defaults (no hooks of
// its own, no catalog, no tasks or operands to resolve).
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.PlcLanguages.FunctionCharts
{
    /// <summary>Makes the target system of the controllers its description scopes.</summary>
    public class PlcTargetFactory : ServiceDlc, ITargetSystemFactory
    {
        public TargetSystem CreateTargetSystem(ITargetMeta targetMeta, ICoreObject target) => new PlcTarget();
    }

    /// <summary>The controller's target system: what the base does.</summary>
    public class PlcTarget : TargetSystem
    {
    }
}
