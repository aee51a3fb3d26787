using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable
{
	/// <summary>
	/// Declares a SimpleBlFactory for SequenceInitializer; UsedImplicitly marks it as reached
	/// without direct code references.
	/// </summary>
	[UsedImplicitly]
	internal class SequenceInitializerFactory : SimpleBlFactory<SequenceInitializer>
	{
	}
}
