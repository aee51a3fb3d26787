/*
 * Rule deciding whether two tracking keys count as equal.
 */
namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking;

public interface ITrackingRule
{
	bool Equals(ITrackingKey key1, ITrackingKey key2);
}
