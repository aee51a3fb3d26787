/*
 * Supplies the SimpleBlFactory behaviour for DefaultFormat, adding nothing of its own.
 */
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.SimTable.Variable.BusinessLogic
{
    [UsedImplicitly]
    public class DefaultFormatBlFactory : SimpleBlFactory<DefaultFormat>
    {
    }
}
