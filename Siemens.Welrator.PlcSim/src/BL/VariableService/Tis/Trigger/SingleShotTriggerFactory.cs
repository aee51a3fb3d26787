/*
 * Creates single-shot triggers that all share one session id, drawn when the factory is
 * constructed.
 */
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Job;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Subscription;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Trigger
{
	public class SingleShotTriggerFactory
	{
		private readonly uint SessionId;

		internal SingleShotTriggerFactory()
		{
			SessionId = new SessionIdFactory().Create();
		}

		internal Trigger Create(ushort jobNumber, PlusJobType jobType, Event triggerEvent)
		{
			return new Trigger(true, jobType, jobNumber, SessionId, triggerEvent);
		}
	}
}
