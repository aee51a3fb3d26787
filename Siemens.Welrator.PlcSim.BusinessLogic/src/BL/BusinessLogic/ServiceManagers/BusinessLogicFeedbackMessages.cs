/*
 * Feedback message identifiers with explicit numbers: errors 1 and 2, warning 401.
 */
namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.ServiceManagers;

public enum BusinessLogicFeedbackMessages
{
	ErrorStep7LicenseNotFound = 1,
	ErrorSimulationCrashed = 2,
	WarningSimNotActive = 401
}
