// Defines the types MicroTypeId.

namespace Siemens.Automation.MicroFrame
{
    using System;
    using System.Globalization;

    /// <summary>
    /// A structure to represent type IDs (for the micro element level).
    /// </summary>
    public readonly struct MicroTypeId : IEquatable<MicroTypeId>, IComparable<MicroTypeId>
    {
        /// <summary>
        /// The integer value of the ID
        /// </summary>
        private readonly int m_Bits;

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroTypeId"/> struct.
        /// </summary>
        /// <param name="bits">The ID value.</param>
        internal MicroTypeId(int bits)
        {
            // No range check; any int is accepted, and 0 is the value of InvalidId.
            m_Bits = bits;
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Hex without padding: bits 255 print as "0xFF", and a negative value prints as eight
            // digits, so -1 gives "0xFFFFFFFF".
            return string.Format(
                "0x{0}",
                m_Bits.ToString("X", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Only a boxed MicroTypeId can be equal; any other type, or null, gives false.
            return obj is MicroTypeId && this == (MicroTypeId)obj;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // The raw value serves as its own hash, so equal IDs always hash alike.
            return m_Bits;
        }

        /// <summary>
        /// Gets the invalid ID value.
        /// </summary>
        /// <value>
        /// The invalid ID value.
        /// </value>
        public static MicroTypeId InvalidId => default;

        /// <summary>
        /// Gets the raw ID value.
        /// </summary>
        /// <value>
        /// The raw ID value.
        /// </value>
        internal int Bits => m_Bits;

        /// <summary>
        /// Determines whether two specified IDs have the same value.
        /// </summary>
        /// <param name="left">The first ID.</param>
        /// <param name="right">The second ID.</param>
        /// <returns>
        /// <c>true</c> if the <paramref name="left" /> has the same value as the <paramref name="right" /> parameter; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator ==(MicroTypeId left, MicroTypeId right)
        {
            return left.m_Bits == right.m_Bits;
        }

        /// <summary>
        /// Determines whether two specified IDs have different values.
        /// </summary>
        /// <param name="left">The first ID.</param>
        /// <param name="right">The second ID.</param>
        /// <returns>
        /// <c>true</c> if the <paramref name="left" /> has a different value than the <paramref name="right" /> parameter; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator !=(MicroTypeId left, MicroTypeId right)
        {
            return !(left.m_Bits == right.m_Bits);
        }

        /// <summary>
        /// Determines whether this instance is equal to another <see cref="MicroTypeId" /> instance.
        /// </summary>
        /// <param name="other">The other ID.</param>
        /// <returns>
        ///   <c>true</c> if this instance has the same value as the <paramref name="other" /> parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(MicroTypeId other)
        {
            return this == other;
        }

        /// <summary>
        /// Compares the current instance with another <see cref="MicroTypeId" /> instance and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other instance.
        /// </summary>
        /// <param name="other">The other ID.</param>
        /// <returns>
        /// An integer that indicates the relative order of the instances.
        /// </returns>
        public int CompareTo(MicroTypeId other)
        {
            // Signed order: -1 (shown as 0xFFFFFFFF) sorts before 0x1.
            return m_Bits.CompareTo(other.m_Bits);
        }
    }
}
