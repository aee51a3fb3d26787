/*
 * Trigger event codes; RecreateJob accepts only Smart as the second trigger byte.
 */
namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Trigger {
	internal enum Event:byte {
		Now = 0,
		Smart = 4,
	}
}
