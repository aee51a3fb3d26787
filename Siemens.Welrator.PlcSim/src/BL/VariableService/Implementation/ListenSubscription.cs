/*
 * Fans monitor results for one address out to handlers, replays the last result to late
 * subscribers and suppresses repeats of the same value.
 */
using System;
using System.Linq;
namespace Siemens.Welrator.PlcSim.BL.VariableService.Implementation {
	public class ListenSubscription {
		MonitorResult LastResult;

		private Action<MonitorResult> Handlers = (MonitorResult a) => { };

		internal event Action<MonitorResult> ValueReceived {
			add {
				Handlers += value;
				if(LastResult != null)
					value(LastResult);
			}
			remove {
				Handlers -= value;
				// The initial no-op delegate stays in the list, so a length of 1 means every real
				// handler is gone.
				if(Handlers.GetInvocationList().Length == 1)
					AllHandlersRemoved();
			}
		}

		internal event Action AllHandlersRemoved;

		internal void UpdateValue(MonitorResult result) {
			// Only Value is compared: the same reference or equal sequences skip delivery, while
			// null against non-null is delivered.
			if(LastResult != null && (result.Value == LastResult.Value || (result.Value != null && LastResult.Value != null && result.Value.SequenceEqual(LastResult.Value))))
				return;
			LastResult = result;
			Handlers(result);
		}
	}
}
