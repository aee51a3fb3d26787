/*
 * Byte codes for the job kinds Monitor, Modify and Force.
 */
namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Job {
	public enum PlusJobType: byte {
		Monitor = 1,
		Modify = 3,
		Force = 4,
	}
}
