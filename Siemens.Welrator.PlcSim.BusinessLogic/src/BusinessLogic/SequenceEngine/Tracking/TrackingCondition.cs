/*
 * Yes/No outcome passed to overlap-status handlers; Yes is 0, so it is the default value.
 */
namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking;

public enum TrackingCondition
{
	Yes,
	No
}
