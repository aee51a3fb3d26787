/*
 * Exposes FormatTypeConverter through the shared SimpleBlFactory base and adds no members of its
 * own.
 */
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    [UsedImplicitly]
    public class FormatBlFactory : SimpleBlFactory<FormatTypeConverter>
    {
    }
}
