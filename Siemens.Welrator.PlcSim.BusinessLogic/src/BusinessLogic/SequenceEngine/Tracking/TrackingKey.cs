using System;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking
{
    /// <summary>
    /// Dictionary key for row groups. The area is compared here and everything else through the
    /// rule given at construction.
    /// </summary>
    public class TrackingKey : ITrackingKey
    {
        public Area AddressArea { get; set; }
        public long BitOffset { get; set; }
        public long BitWidth { get; set; }
        public string Tag { get; set; }
        public bool TagIsValid { get; set; }
        public int Time { get; set; }

        private ITrackingRule CustomRule;

        public TrackingKey(int time, IAddress address, ITrackingRule customRule)
        {
            Time = time;
            AddressArea = address.Area;
            BitOffset = address.BitOffset;
            BitWidth = address.BitWidth;
            // A null tag becomes "" so GetHashCode can test it without a null check.
            Tag = address.Tag ?? "";
            TagIsValid = address.TagIsValid;
            CustomRule = customRule;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type match, so instances of a derived type never equal a TrackingKey.
            return obj.GetType() == typeof(TrackingKey) && Equals((TrackingKey)obj);
        }

        private bool Equals(TrackingKey other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Both keys are expected to carry the same kind of rule; only this key's rule is
            // asked.
            return Equals(other.AddressArea, AddressArea) && CustomRule.Equals(other, this);
        }

        /// <summary>
        /// A key with a valid non-empty tag hashes by tag; any other key hashes by area, offset and
        /// width. Time is mixed in only under the overlap rule (the distance rule matches keys whose
        /// times differ), and unchecked lets the multiplications wrap. Example under the overlap rule:
        /// area hash 2, offset 8, width 1, time 0: 794^8=786, 786*397^1=312043,
        /// 312043*397^0=123881071.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode;
                if (Tag != ""
                    && TagIsValid)
                {
                    hashCode = Tag.GetHashCode();
                    hashCode = (hashCode * 397) ^ TagIsValid.GetHashCode();
                }
                else
                {
                    hashCode = AddressArea.GetHashCode();
                    hashCode = (hashCode * 397) ^ BitOffset.GetHashCode();
                    hashCode = (hashCode * 397) ^ BitWidth.GetHashCode();
                }
                if (CustomRule is OverlapRule)
                    hashCode = (hashCode * 397) ^ Time;
                return hashCode;
            }
        }

        /// <summary>
        /// The static object.Equals handles null on either side before calling the override.
        /// </summary>
        public static bool operator ==(TrackingKey left, TrackingKey right) => Equals(left, right);
        public static bool operator !=(TrackingKey left, TrackingKey right) => !Equals(left, right);
    }
}
