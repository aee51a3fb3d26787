using System;
using System.Globalization;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Uniquely identifies an attribute set of a host type.
    /// </summary>
    public readonly struct MicroAttributeSetId: IEquatable<MicroAttributeSetId>, IComparable<MicroAttributeSetId>
    {
        /// <summary>
        /// Converts the attribute set ID to a string value, for example in order to convert it into a key for the CoreObject.
        /// </summary>
        /// <returns>The ID in string form.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text identical on every locale, so -3 always becomes
            // "-3".
            return m_Bits.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="MicroAttributeSetId"/>.
        /// </summary>
        /// <param name="obj">The object to compare with the current <see cref="MicroAttributeSetId"/>.</param>
        /// <returns><c>true</c> if the specified <see cref="Object"/> is equal to the current <see cref="MicroAttributeSetId"/>; else <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Only a boxed MicroAttributeSetId can be equal, never a raw int with the same value.
            return obj is MicroAttributeSetId && this == (MicroAttributeSetId)obj;
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="MicroAttributeSetId"/> suitable for use in hashing
        /// algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current <see cref="MicroAttributeSetId"/>.</returns>
        public override int GetHashCode()
        {
            // The bits are the hash, matching == which compares only the bits.
            return m_Bits;
        }

        #region Internal

        /// <summary>
        /// Gets an invalid <see cref="MicroAttributeSetId"/>.
        /// </summary>
        public static MicroAttributeSetId InvalidId { get { return default(MicroAttributeSetId); } }

        internal int Bits
        {
            get { return m_Bits; }
        }

        /// <summary>
        /// Any int is accepted; zero gives an ID equal to InvalidId, which ObjectChanges treats as
        /// no set.
        /// </summary>
        internal MicroAttributeSetId(Int32 bits)
        {
            m_Bits = bits;
        }
        #endregion

        #region Operator overloading

        /// <summary>Compares two <see cref="MicroAttributeSetId"/> objects. The result specifies whether the values of the left 
        /// is equal to the right operand.</summary>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand.</param>
        /// <returns><b>true</b> if the curretn <see cref="MicroAttributeSetId"/> is equal to the right operand; otherwise,
        /// <b>false</b>.</returns>
        public static bool operator ==(MicroAttributeSetId left, MicroAttributeSetId right)
        {
            return left.m_Bits == right.m_Bits;
        }

        /// <summary>Compares two <see cref="MicroAttributeSetId"/> objects. The result specifies whether the values of the left 
        /// are different from the right operand.</summary>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand.</param>
        /// <returns><b>true</b> if the current <see cref="MicroAttributeSetId"/> is not equal to the right operand; otherwise,
        /// <b>false</b>.</returns>
        public static bool operator !=(MicroAttributeSetId left, MicroAttributeSetId right)
        {
            return left.m_Bits != right.m_Bits;
        }

        #endregion

        #region IEquatable<MicroAttributeSetId>

        public bool Equals(MicroAttributeSetId other)
        {
            return this == other;
        }

        #endregion

        #region IComparable<MicroAttributeSetId>

        public int CompareTo(MicroAttributeSetId other)
        {
            // Signed integer order, so negative IDs sort before InvalidId (0).
            return m_Bits.CompareTo(other.m_Bits);
        }

        #endregion

        #region Private

        /// <summary>
        /// default(MicroAttributeSetId) has bits 0 and so equals InvalidId.
        /// </summary>
        private readonly int m_Bits;

        #endregion
    }
}
