using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
    /// <summary>The row's format adapter ("PlcSim.Sequence.Adapter.Format").</summary>
    [UsedImplicitly]
    internal class SequenceFormatBlFactory : SimpleBlFactory<SequenceFormat>
    {
    }

    /// <summary>The row's time adapter ("PlcSim.Sequence.Adapter.Time").</summary>
    [UsedImplicitly]
    internal class TimeAdapterBlFactory : SimpleBlFactory<TimeAdapter>
    {
    }

    /// <summary>The row's tag name adapter ("PlcSim.Sequence.Adapter.Name").</summary>
    [UsedImplicitly]
    internal class NameAdapterBlFactory : SimpleBlFactory<NameAdapter>
    {
    }
}
