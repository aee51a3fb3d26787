/*
 * Wraps one validity byte for a modify outcome.
 */
namespace Siemens.Welrator.PlcSim.BL.VariableService.Implementation {
	internal class ModifyResult {
		public byte Validity;
		internal ModifyResult(byte validity) {
			Validity = validity;
		}
	}
}
