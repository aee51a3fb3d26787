using System;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.BL.VariableService
{
    /// <summary>
    /// Represents an address of a controller value (raw memory, array, string, timer etc...)
    /// </summary>
    public class Address
    {
        /// <summary>
        /// Inits a new instance of the Address class
        /// </summary>
        /// <param name="area">Area in which the address is</param>
        /// <param name="bitOffset">Offset within the area. Will be multiplicated by 8 to compute the real bit offset.</param>
        /// <param name="bitWidth">Coded number of bits that this area spans</param>
        /// <param name="isPeripheral">is peripheral</param>
        /// <param name="dbNumber">Datablock number (not coded like the in OMS)</param>
        /// <param name="dbSection">Datablock section. This represents the data before and after the actual values.</param>
        public Address(Area area, long bitOffset, long bitWidth, bool isPeripheral, long dbNumber, DataBlockArea dbSection)
        {
            // AddressIsValid is not set here, so an address built this way starts invalid with a
            // null AddressUserInput until they are assigned.
            DataBlockNumber = dbNumber;
            DataBlockArea = dbSection;
            Area = area;
            BitOffset = bitOffset;
            BitWidth = bitWidth;
            IsPeripheral = isPeripheral;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Address"/> class.
        /// </summary>
        /// <param name="address">IAddress Instance.</param>
        public Address([NotNull]IAddress address)
        {
            // Copies every property, including validity and user input; a null argument throws
            // when the first property is read.
            Area = address.Area;
            BitOffset = address.BitOffset;
            BitWidth = address.BitWidth;
            IsPeripheral = address.IsPeripheral;
            DataBlockNumber = address.DataBlockNumber;
            DataBlockArea = address.DataBlockArea;
            AddressIsValid = address.AddressIsValid;
            AddressUserInput = address.AddressUserInput;
        }

        /// <summary>
        /// Gets or sets a value indicating which area it is
        /// </summary>
        public Area Area { get; set; }

        /// <summary>
        /// Gets or sets bit offset within this Area
        /// </summary>
        public long BitOffset { get; set; }

        /// <summary>
        /// Gets or sets at which width this area spans. E.g. a whole timer coded with a value of 0 consumes 2 bytes (16 bit)
        /// </summary>
        public long BitWidth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the peripheral area should be
        /// accessed via LD(P) / T(P) instead of L / T  (or for byte alias EB/AB instead of E/A).
        /// </summary>
        public bool IsPeripheral { get; set; }

        /// <summary>
        /// Gets or sets datablock number of the area. This is only valid, if the Area property is Area.DataBlock
        /// </summary>
        public long DataBlockNumber { get; set; }

        /// <summary>
        /// Gets or sets datablock section of the area. This is only valid, if the Area property is Area.DataBlock
        /// The data block header is a part of every DB layout which represents the data before and after actual values in the Data Block
        /// </summary>
        public DataBlockArea DataBlockArea { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a valid address or a dummy address.
        /// </summary>
        public bool AddressIsValid { get; set; }

        /// <summary>
        /// Gets or sets gets what the user has entered. This is either a valid address (because AddressIsValid is true) or the fallback that the user wants to see
        /// </summary>
        public string AddressUserInput { get; set; }

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact type test: a derived type never equals an Address even with the same fields,
            // which keeps Equals symmetric.
            if (obj.GetType() != typeof(Address))
            {
                return false;
            }

            return Equals((Address)obj);
        }

        /// <summary>
        /// Compares two instances of <see cref="Address"/> for equality
        /// </summary>
        /// <param name="other">An instance to compare against</param>
        /// <returns>True if both instances describe the same controller area</returns>
        public bool Equals(Address other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // AddressIsValid and AddressUserInput take no part in equality, so the same location
            // typed in two ways compares equal and acts as the same dictionary key.
            if (Equals(other.Area, Area) &&
                other.BitOffset == BitOffset &&
                other.BitWidth == BitWidth &&
                other.IsPeripheral.Equals(IsPeripheral) &&
                other.DataBlockNumber == DataBlockNumber &&
                Equals(other.DataBlockArea, DataBlockArea))
            {
                return true;
            }

            return false;
        }

        /// <summary>Serves as a hash function for a particular type. </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
        public override int GetHashCode()
        {
            // Hashes the same six fields that Equals compares, so equal addresses hash equally;
            // multiplying by 397 before each XOR keeps field order significant. Do not change
            // these properties while the instance is a key in a dictionary or set, or it can no
            // longer be found.
            int result = Area.GetHashCode();
            result = (result * 397) ^ BitOffset.GetHashCode();
            result = (result * 397) ^ BitWidth.GetHashCode();
            result = (result * 397) ^ IsPeripheral.GetHashCode();
            result = (result * 397) ^ DataBlockNumber.GetHashCode();
            result = (result * 397) ^ DataBlockArea.GetHashCode();

            return result;
        }

        /// <summary>
        /// Comparer for address objects
        /// </summary>
        /// <param name="left">Left address to compare</param>
        /// <param name="right">Right address to compare</param>
        /// <returns>True if both addresses are the same</returns>
        public static bool operator ==(Address left, Address right)
        {
            // object.Equals handles null on either side before calling the override, so two nulls
            // are equal and null never equals an instance.
            return Equals(left, right);
        }

        /// <summary>
        /// Comparer for address objects
        /// </summary>
        /// <param name="left">Left address to compare</param>
        /// <param name="right">Right address to compare</param>
        /// <returns>True if addresses not the same</returns>
        public static bool operator !=(Address left, Address right)
        {
            return !Equals(left, right);
        }
    }
}
