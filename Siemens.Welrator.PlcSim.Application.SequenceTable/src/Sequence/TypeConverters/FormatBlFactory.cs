/*
 * Empty factory whose base class creates SequenceFormatSelectionConverter instances for the object
 * framework.
 */
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Application.SequenceTable.TypeConverters;

namespace Siemens.Welrator.PlcSim.Sequence.TypeConverters
{
    [UsedImplicitly]
    class FormatBlFactory : SimpleBlFactory<SequenceFormatSelectionConverter>
    {
    }
}
