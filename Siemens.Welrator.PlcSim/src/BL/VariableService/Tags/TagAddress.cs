using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tags
{
    /// <summary>
    ///     A pair aggregating area information and a bit offset within the area.
    /// </summary>
    public class TagAddress
    {
        /// <summary>
        ///     The area in which the address is valid.
        /// </summary>
        internal readonly ControllerArea Area;

        /// <summary>
        ///     The data block area of the tag
        /// </summary>
        internal readonly DataBlockArea DbSection;

        /// <summary>
        ///     Constructs a tag address pointing to the passed offset of the passed area.
        /// </summary>
        internal TagAddress(ControllerArea area, long bitOffset, long bitWidth,
            DataBlockArea dbSection = DataBlockArea.Classic)
        {
            Area = area;
            BitOffset = bitOffset;
            BitWidth = bitWidth;
            DbSection = dbSection;
        }

        /// <summary>
        ///     An offset within <see cref="Area" />, which is measured in bits.
        /// </summary>
        internal long BitOffset { get; }

        /// <summary>
        ///     The width of the tag in bits.
        /// </summary>
        internal readonly long BitWidth;

        /// <summary>
        /// Only objects of exactly type TagAddress can be equal. A derived type never equals one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != typeof(TagAddress))
                return false;
            return Equals((TagAddress)obj);
        }

        public bool Equals(TagAddress other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Areas compare by ControllerArea equality, which includes the block number for data
            // blocks.
            if (!Equals(other.Area, Area))
                return false;
            // DbSection counts only for data block areas. For all other areas it is ignored.
            if (Area.IsDb())
                if (other.DbSection != DbSection)
                    return false;
            return other.BitOffset == BitOffset && other.BitWidth == BitWidth;
        }

        public static bool operator ==(TagAddress left, TagAddress right)
        {
            // Static Equals handles nulls: two nulls are equal, a single null is not.
            return Equals(left, right);
        }

        public static bool operator !=(TagAddress left, TagAddress right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Starts from the area's base address, then sets offset, width and DB section on it.
        /// </summary>
        public IAddress CreateIAddress()
        {
            var address = Area.GetIAddress();
            address.BitOffset = BitOffset;
            address.BitWidth = BitWidth;
            address.DataBlockArea = DbSection;
            return address;
        }

        /// <summary>
        /// The offset is in bits. Adding 8 to bit offset 16 moves from byte 2 to byte 3, and area,
        /// width and DbSection are kept.
        /// </summary>
        public TagAddress AddOffset(long offset)
        {
            return new TagAddress(Area, BitOffset + offset, BitWidth, DbSection);
        }
    }
}
