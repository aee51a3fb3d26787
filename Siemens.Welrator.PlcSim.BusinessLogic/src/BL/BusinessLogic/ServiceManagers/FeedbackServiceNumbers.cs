/*
 * Feedback source numbers: Unknown 0, BusinessLogic 3000, SimTable 3001, Sequence 3002.
 */
namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.ServiceManagers;

public enum FeedbackServiceNumbers
{
	Unknown,
	BusinessLogic = 3000,
	SimTable,
	Sequence
}
