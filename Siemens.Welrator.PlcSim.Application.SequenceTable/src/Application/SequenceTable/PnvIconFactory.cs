/*
 * Declares a SimpleBlFactory specialized for SequenceTablePropertyContainerExtender, adding no
 * members of its own.
 */
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable
{
	internal class PnvIconFactory : SimpleBlFactory<SequenceTablePropertyContainerExtender>
	{
	}
}
