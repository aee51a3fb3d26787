/*
 * Forwards process-value writes and byte-range reads to Compact.Current and registers itself as a
 * singleton on construction. When Current is null, writes are dropped and reads return null.
 */
using JetBrains.Annotations;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.Common
{
    [UsedImplicitly]
    public class PeripheralIo
    {
        private readonly Compact Compact;
        public PeripheralIo(Compact compact)
        {
            Compact = compact;
            UnitySingletonExtension.RegisterSingleton(this);
        }

        public void ImmediateWriteI(ProcessValue[] values)
        {
            Compact.Current?.SetValues(values);
        }

        public byte[] ImmediateReadQ(ulong byteOffset, ulong byteCount)
        {
            return Compact.Current?.ReadOutput(byteOffset, byteCount);
        }
    }
}
