using System;
using System.Globalization;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Uniquely identifies a relation of a host type.
    /// </summary>
    /// <remarks>An <see cref="MicroAttributeId"/> is unique only within a <see cref="HostObject"/>. This unique
    /// ID must be used not only for Attributes but also for Relations, as both share the same name space.</remarks>
    public readonly struct MicroRelationId: IEquatable<MicroRelationId>, IComparable<MicroRelationId>
    {
        /// <summary>
        /// Converts the relation ID to a string value, for example in order to convert it into a key for the CoreObject.
        /// </summary>
        /// <returns>The ID in string form.</returns>
        public override string ToString()
        {
            // Invariant culture gives the same key text under every locale, for example "-1" for
            // bits -1.
            return m_Bits.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="MicroRelationId"/>.
        /// </summary>
        /// <param name="obj">The object to compare with the current <see cref="MicroRelationId"/>.</param>
        /// <returns><c>true</c> if the specified <see cref="Object"/> is equal to the current <see cref="MicroRelationId"/>; else <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // A boxed MicroAttributeId with the same bits is a different type and never compares
            // equal here.
            return obj is MicroRelationId && this == (MicroRelationId)obj;
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="MicroRelationId"/> suitable for use in hashing
        /// algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current <see cref="MicroRelationId"/>.</returns>
        public override int GetHashCode()
        {
            // The hash is the bits themselves, consistent with == comparing only the bits.
            return m_Bits;
        }

        /// <summary>
        /// Gets an invalid <see cref="MicroRelationId"/>.
        /// </summary>
        public static MicroRelationId InvalidId { get { return default(MicroRelationId); } }

        #region Internal

        /// <summary>
        /// Any int is accepted; zero gives an ID equal to InvalidId.
        /// </summary>
        internal MicroRelationId(Int32 bits)
        {
            m_Bits = bits;
        }

        internal int Bits
        {
            get { return m_Bits; }
        }

        /// <summary>
        /// Converts the relation ID to a value that can be stored in the CoreObject system
        /// as an attribute value. The actual return type is an unboxed integer.
        /// </summary>
        /// <returns>An unboxed 32-bit integer value.</returns>
        public IComparable ToAttributeValue()
        {
            // The returned int is the form FromAttributeValue casts back with (int).
            return m_Bits;
        }

        /// <summary>
        /// Converts a CoreObject attribute value back into an MicroRelationId.
        /// </summary>
        /// <param name="value">The attribute value as obtained from the CoreObject system.</param>
        /// <returns>A relation ID.</returns>
        public static MicroRelationId FromAttributeValue(object value)
        {
            try
            {
                // Null becomes InvalidId. Anything other than a boxed int fails the unboxing cast
                // and surfaces as ArgumentException.
                return value != null ? new MicroRelationId((int)value) : default(MicroRelationId);
            }
            catch (InvalidCastException)
            {
                throw new ArgumentException("Invalid value type");
            }
        }

        #endregion

        #region Operator overloading

        /// <summary>Compares two <see cref="MicroRelationId"/> objects. The result specifies whether the values of the left 
        /// is equal to the right operand.</summary>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand.</param>
        /// <returns><b>true</b> if the curretn <see cref="MicroRelationId"/> is equal to the right operand; otherwise,
        /// <b>false</b>.</returns>
        public static bool operator ==(MicroRelationId left, MicroRelationId right)
        {
            return left.m_Bits == right.m_Bits;
        }

        /// <summary>Compares two <see cref="MicroRelationId"/> objects. The result specifies whether the values of the left 
        /// are different from the right operand.</summary>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand.</param>
        /// <returns><b>true</b> if the current <see cref="MicroRelationId"/> is not equal to the right operand; otherwise,
        /// <b>false</b>.</returns>
        public static bool operator !=(MicroRelationId left, MicroRelationId right)
        {
            return left.m_Bits != right.m_Bits;
        }

        #endregion

        #region IEquatable<MicroRelationId>

        public bool Equals(MicroRelationId other)
        {
            return this == other;
        }

        #endregion

        #region IComparable<MicroRelationId>

        public int CompareTo(MicroRelationId other)
        {
            // Signed order: negative IDs such as -1 sort before InvalidId (0).
            return m_Bits.CompareTo(other.m_Bits);
        }

        #endregion

        #region Private

        /// <summary>
        /// default(MicroRelationId) has bits 0 and so equals InvalidId.
        /// </summary>
        private readonly int m_Bits;

        #endregion
    }
}
