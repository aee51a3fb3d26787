using System;
using System.Globalization;
using System.Text;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// A 128 bit enum set (for <c>DomainType</c>s). The individual bits limit the used range 
    /// from 0 to 127. 
    /// </summary>
    internal readonly struct BitSet : IEquatable<BitSet>
    {
        /// <summary>
        /// The minimum valid value. 
        /// </summary>
        private const int Min = 0;

        /// <summary>
        /// The maximum valid value. 
        /// </summary>
        private const int Max = 127;


        /// <summary>
        /// Initializes a new instance of the <see cref="BitSet"/> struct.
        /// </summary>
        /// <param name="bits0">The initial 64 bits (starting at index 0).</param>
        /// <param name="bits1">The initial 64 bits (starting at index 64).</param>
        private BitSet(ulong bits0, ulong bits1)
        {
            // m_Bits0 holds values 0 to 63 and m_Bits1 holds 64 to 127; value v is bit (v & 63) of
            // its word.
            m_Bits0 = bits0;
            m_Bits1 = bits1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitSet"/> struct.
        /// </summary>
        /// <param name="value">The initial set value (0 to 127).</param>
        private BitSet(int value)
        {
            // There is no range check here, so callers must pass 0 to 127 first. A negative value
            // would land in m_Bits0 (for example, -1 sets bit 63). For example, 70 sets bit 6 of
            // m_Bits1.
            if (value < 64)
            {
                m_Bits0 = 1UL << (value & 63);
                m_Bits1 = 0;
            }
            else
            {
                m_Bits0 = 0;
                m_Bits1 = 1UL << (value & 63);
            }
        }


        /// <summary>
        /// Determines whether the specified <c>BitSet</c> is equal to the current one. 
        /// </summary>
        /// <param name="other">The <c>BitSet</c> to compare with the current <c>BitSet</c>.</param>
        /// <returns><c>true</c> if the specified <c>BitSet</c> is equal to the current one; otherwise, <c>false</c>.</returns>
        public bool Equals(BitSet other)
        {
            return m_Bits0 == other.m_Bits0 && m_Bits1 == other.m_Bits1;
        }

        /// <summary>
        /// Returns a value indicating whether an object is equal to the current one. 
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns><c>true</c> if objects are equal otherwise <c>false</c> .</returns>
        public override bool Equals(object obj)
        {
            if (obj is BitSet)
            {
                return Equals((BitSet)obj);
            }

            return false;
        }

        /// <summary>
        /// Returns the hash code. 
        /// </summary>
        /// <returns>The hash code of the instance.</returns>
        public override int GetHashCode()
        {
            // Equal sets give equal hashes. Mirrored halves collide, for example {0} and {64} both
            // hash to 1, and Equals still tells them apart.
            return m_Bits0.GetHashCode() ^ m_Bits1.GetHashCode();
        }

        /// <summary>
        /// Returns a string which represents the current value. 
        /// </summary>
        /// <returns>A string which describes the value.</returns>
        public override string ToString()
        {
            var buffer = new StringBuilder();

            // Values are listed ascending and joined by '|'. For example, {3, 70} gives "3|70" and
            // the empty set gives an empty string.
            for (var value = Min; value <= Max; value++)
            {
                if (Contains(value))
                {
                    if (buffer.Length > 0)
                    {
                        buffer.Append('|');
                    }

                    buffer.Append(value.ToString(CultureInfo.InvariantCulture));
                }
            }

            return buffer.ToString();
        }


        /// <summary>
        /// Converts an integer value into an enum set value (implicit conversion).
        /// </summary>
        /// <param name="value">The value to convert.</param>
        public static implicit operator BitSet(int value)
        {
            // Out-of-range values throw here, so only in-range values reach the unchecked
            // constructor. default(BitSet) is the empty set.
            CheckRange(value);

            return new BitSet(value);
        }


        /// <summary>
        /// Combines two BitSet instances.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns>A new instance containing the union of the original ones.</returns>
        public static BitSet operator +(BitSet left, BitSet right)
        {
            // This is a union, not arithmetic. Note that 'BitSet s = 1 + 2;' adds the ints first
            // and yields {3}, not {1, 2}.
            return new BitSet(left.m_Bits0 | right.m_Bits0, left.m_Bits1 | right.m_Bits1);
        }


        /// <summary>
        /// Determines whether the instance contains the specified value (0 to 127). 
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns>A value indicating whether the instance contains the specified value.</returns>
        public bool Contains(int value)
        {
            // Out-of-range values return false instead of throwing. The range test runs first so
            // the unchecked constructor never sees them.
            return IsInRange(value) && Intersects(new BitSet(value));
        }

        /// <summary>
        /// Determines whether the instance intersects with the specified set. 
        /// </summary>
        /// <param name="set">The set to check.</param>
        /// <returns>A value indicating whether the instance shares at least one value with the set.</returns>
        public bool Intersects(BitSet set)
        {
            // True if any value is shared; the empty set intersects nothing, not even itself.
            return (m_Bits0 & set.m_Bits0) != 0 || (m_Bits1 & set.m_Bits1) != 0;
        }


        /// <summary>
        /// Determines whether the specified value lies within the valid range.
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <returns>A value indicating whether the value is in range.</returns>
        private static bool IsInRange(int value)
        {
            return value >= Min && value <= Max;
        }

        /// <summary>
        /// Checks whether the specified value is within the allowed range.
        /// </summary>
        /// <param name="value">The value to check.</param>
        private static void CheckRange(int value)
        {
            if (IsInRange(value) == false)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }
        }


        /// <summary>
        /// The bits starting at index 0.
        /// </summary>
        private readonly ulong m_Bits0;

        /// <summary>
        /// The bits starting at index 64.
        /// </summary>
        private readonly ulong m_Bits1;
    }
}
