/*
 * Pairs a process value address with a byte value in two public, mutable fields.
 */
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.VplcApi.Sequence
{
    internal struct SignalEdge
    {
        public ProcessValueAddress Address;

        public byte Value;
    }
}
