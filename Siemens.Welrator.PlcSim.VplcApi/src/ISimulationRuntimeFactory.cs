/*
 * Abstracts creation of a SimulationRuntime for a given Family, handing in the caller's
 * SimulationRuntimeEvents.
 */
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    public interface ISimulationRuntimeFactory
    {
        SimulationRuntime Create(Family family, SimulationRuntimeEvents events);
    }
}
