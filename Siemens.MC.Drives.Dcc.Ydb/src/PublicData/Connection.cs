using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    /// <summary>
    /// holds connection data for YDB process. Connections must be available sorted ( from small to big)
    /// </summary>
    public sealed class Connection : IEquatable<Connection>
    {
        /// <summary>
        /// The global pin id of the inpin.
        /// </summary>
        private GlobalPinId m_InputPin;

        /// <summary>
        /// The global pin id of the inpin.
        /// </summary>
        public GlobalPinId InPin
        {
            get { return m_InputPin; }
            set { m_InputPin = value; }
        }

        /// <summary>
        /// The global pin id of the outpin.
        /// </summary>
        private GlobalPinId m_OutputPin;

        /// <summary>
        /// The global pin id of the outpin.
        /// </summary>
        public GlobalPinId OutPin
        {
            get { return m_OutputPin; }
            set { m_OutputPin = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="outPin">The sender.</param>
        /// <param name="inPin">The receiver.</param>
        public Connection(GlobalPinId outPin,
            GlobalPinId inPin)
        {
            // Arguments run sender first and receiver second.
            m_OutputPin = outPin;
            m_InputPin = inPin;
        }

        #region IEquatable<Connection> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(Connection other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Pins are compared through object.Equals, so GlobalPinId's own equality decides. A
            // connection with the two pins swapped is a different connection.
            if (!object.Equals(OutPin, other.OutPin))
            {
                return false;
            }

            if (!object.Equals(InPin, other.InPin))
            {
                return false;
            }

            return true;
        }

        #endregion
        /// <summary>
        /// Serves as a hash function for a particular type. <seealso cref="System.Object.GetHashCode"/>
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses the same two pins as Equals, which keeps equal connections on equal
            // hashes in hashed collections.
            return HashCodeHelper.GetXor(new List<object> {InPin, OutPin});
        }

        /// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="Connection"/>.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/>
		/// to compare with the current <see cref="Connection"/>.</param>
		/// <returns>
		/// True if the specified <see cref="System.Object"/> is
		/// equal to the current <see cref="Connection"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (obj == null) {
				return false;
			}

			// Any object that is not a Connection, including null, is unequal. Otherwise the typed
			// Equals decides.
			Connection connection = obj as Connection;
			if (connection == null) {
				return false;
			}

			return Equals(connection);
		}

    }
}
