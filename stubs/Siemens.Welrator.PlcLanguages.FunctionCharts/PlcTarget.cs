// Stand-in for the controller's function-chart target system (Siemens.Welrator.PlcLanguages.FunctionCharts, an add-in of
// the platform): the factory DLC the target description names and a target system with the base's defaults (no hooks of
// its own, no catalog, no tasks or operands to resolve).
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.PlcLanguages.FunctionCharts
{
    /// <summary>Makes the target system of the controllers its description scopes.</summary>
    public class PlcTargetFactory : IDlc, ITargetSystemFactory
    {
        public TargetSystem CreateTargetSystem(ITargetMeta targetMeta, ICoreObject target) => new PlcTarget();

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;
        public bool Attach(IWorkingContext workingContext) { WorkingContext = workingContext; return true; }
        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;
    }

    /// <summary>The controller's target system: what the base does.</summary>
    public class PlcTarget : TargetSystem
    {
    }
}
