
/*
 * Matches keys with the same bit offset, width, tag and tag validity whose times differ;
 * TrackingKey compares the area itself.
 */
namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking
{
    internal class DistanceRule : ITrackingRule
    {
        public bool Equals(ITrackingKey key1, ITrackingKey key2)
            => key1.BitOffset == key2.BitOffset
                && key1.BitWidth == key2.BitWidth
                && Equals(key1.Tag, key2.Tag)
                && key1.TagIsValid.Equals(key2.TagIsValid)
                && key1.Time != key2.Time;
    }
}
