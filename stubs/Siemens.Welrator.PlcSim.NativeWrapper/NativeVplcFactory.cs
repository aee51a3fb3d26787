// Stand-in for the native vPLC runtime (a device): creates one in-memory NativeVplc per power-on.
using Siemens.Welrator.PlcSim.VplcApi;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.NativeWrapper
{
    public class NativeVplcFactory : ISimulationRuntimeFactory
    {
        public SimulationRuntime Create(Family family, SimulationRuntimeEvents events)
        {
            return new NativeVplc(family, events);
        }
    }
}
