using System;
using System.Globalization;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Uniquely identifies an attribute of a host type.
    /// </summary>
    /// <remarks>An <see cref="MicroAttributeId"/> is unique only within a <see cref="HostObject"/>. This unique
    /// ID must be used not only for Attributes but also for Relations, as both share the same name space.</remarks>
    public readonly struct MicroAttributeId: IEquatable<MicroAttributeId>, IComparable<MicroAttributeId>
    {
        /// <summary>
        /// Converts the attribute ID to a string value, for example in order to convert it into a key for the CoreObject.
        /// </summary>
        /// <returns>The ID in string form.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text identical under every locale, so -5 always becomes
            // "-5".
            return m_Bits.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="MicroAttributeId"/>.
        /// </summary>
        /// <param name="obj">The object to compare with the current <see cref="MicroAttributeId"/>.</param>
        /// <returns><c>true</c> if the specified <see cref="Object"/> is equal to the current <see cref="MicroAttributeId"/>; else <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return obj is MicroAttributeId && this == (MicroAttributeId)obj;
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="MicroAttributeId"/> suitable for use in hashing
        /// algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current <see cref="MicroAttributeId"/>.</returns>
        public override int GetHashCode()
        {
            // The raw bits serve as the hash, so equal IDs always hash alike.
            return m_Bits;
        }
        #region Internal

        /// <summary>
        /// Converts the attribute ID to a value that can be stored in the CoreObject system
        /// as an attribute value. The actual return type is an unboxed integer.
        /// </summary>
        /// <returns>An unboxed 32-bit integer value.</returns>
        public IComparable ToAttributeValue()
        {
            // The int returned here is what FromAttributeValue expects to cast back with (int).
            return m_Bits;
        }

        /// <summary>
        /// Converts a CoreObject attribute value back into an MicroAttributeId.
        /// </summary>
        /// <param name="value">The attribute value as obtained from the CoreObject system.</param>
        /// <returns>An attribute ID.</returns>
        public static MicroAttributeId FromAttributeValue(object value)
        {
            try
            {
                // Null maps to InvalidId. Only a boxed int unboxes; a boxed long or short, or any
                // other type, raises InvalidCastException, which is turned into ArgumentException.
                return value != null ? new MicroAttributeId((int)value) : default(MicroAttributeId);
            }
            catch (InvalidCastException)
            {
                throw new ArgumentException("Invalid value type");
            }
        }

        /// <summary>
        /// Gets an invalid <see cref="MicroAttributeId"/>.
        /// </summary>
        public static MicroAttributeId InvalidId { get { return default(MicroAttributeId); } }

        internal int Bits
        {
            get { return m_Bits; }
        }

        /// <summary>
        /// Any int is accepted; zero gives an ID equal to InvalidId.
        /// </summary>
        internal MicroAttributeId(Int32 bits)
        {
            m_Bits = bits;
        }
        #endregion

        #region Operator overloading

        /// <summary>Compares two <see cref="MicroAttributeId"/> objects. The result specifies whether the values of the left 
        /// is equal to the right operand.</summary>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand.</param>
        /// <returns><b>true</b> if the curretn <see cref="MicroAttributeId"/> is equal to the right operand; otherwise,
        /// <b>false</b>.</returns>
        public static bool operator ==(MicroAttributeId left, MicroAttributeId right)
        {
            return left.m_Bits == right.m_Bits;
        }

        /// <summary>Compares two <see cref="MicroAttributeId"/> objects. The result specifies whether the values of the left 
        /// are different from the right operand.</summary>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand.</param>
        /// <returns><b>true</b> if the current <see cref="MicroAttributeId"/> is not equal to the right operand; otherwise,
        /// <b>false</b>.</returns>
        public static bool operator !=(MicroAttributeId left, MicroAttributeId right)
        {
            return left.m_Bits != right.m_Bits;
        }

        #endregion
        
        #region IEquatable<MicroAttributeId>

        public bool Equals(MicroAttributeId other)
        {
            return this == other;
        }

        #endregion

        #region IComparable<MicroAttributeId>

        public int CompareTo(MicroAttributeId other)
        {
            // Ordering follows the signed integer, so -1 sorts before 0 and 0 before 1.
            return m_Bits.CompareTo(other.m_Bits);
        }

        #endregion

        #region Private

        /// <summary>
        /// default(MicroAttributeId) has bits 0 and so equals InvalidId.
        /// </summary>
        private readonly int m_Bits;

        #endregion
    }
}
