/*
 * Two-state value telling whether something is forced.
 */
namespace Siemens.Welrator.PlcSim.VariableService {
	public enum ForceState {
		None,
		Forced
	}
}
