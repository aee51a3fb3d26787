// Defines the types MicroObjectId.

namespace Siemens.Automation.MicroFrame
{
    using System;
    using Siemens.Automation.ObjectFrame;

    /// <summary>
    /// A structure to represent object IDs in the micro element level.
    /// </summary>
    /// <remarks>
    /// An ID has two parts: A host ID and a local ID. The local ID is the ID value of the host each
    /// object is associated with. The host ID is unique for each host.
    /// </remarks>
    public readonly struct MicroObjectId : IEquatable<MicroObjectId>, IComparable<MicroObjectId>
    {
        /// <summary>
        /// The host ID
        /// </summary>
        private readonly ObjectId m_HostId;

        /// <summary>
        /// The local ID
        /// </summary>
        private readonly LocalObjectId m_Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroObjectId" /> struct.
        /// </summary>
        /// <param name="hostId">The host identifier.</param>
        /// <param name="localId">The local identifier.</param>
        internal MicroObjectId(ObjectId hostId, LocalObjectId localId)
        {
            m_HostId = hostId;
            m_Id = localId;
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The text form is "host/local", which TryParse(string) reads back by splitting at the
            // first '/'.
            return m_HostId.ToString() + "/" + m_Id.ToString();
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
            // Only a boxed MicroObjectId can be equal; any other type, or null, gives false.
            return obj is MicroObjectId && this == (MicroObjectId)obj;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Both parts feed the hash, matching operator == which compares both.
            return m_HostId.GetHashCode() ^ m_Id.GetHashCode();
        }

        /// <summary>
        /// Gets the invalid ID value.
        /// </summary>
        /// <value>
        /// The invalid ID value.
        /// </value>
        public static MicroObjectId InvalidId => default;

        /// <summary>
        /// Tries to convert a string into an ID.
        /// </summary>
        /// <param name="text">Text representing the ID</param>
        /// <param name="id">Resulting ID; or <see cref="InvalidId" /> if the conversion fails.</param>
        /// <returns>
        /// True if the conversion is successful; false otherwise.
        /// </returns>
        public static bool TryParse(string text, out MicroObjectId id)
        {
            ObjectId hostId = default;

            if (text != null)
            {
                // Splits into at most two parts, so any further '/' stays in the local part for
                // LocalObjectId.TryParse to accept or reject.
                string[] parts = text.Split(s_Separator, 2);
                // Text without '/' yields one part and fails.
                if (parts.Length == 2 &&
                    ObjectId.TryParse(parts[0], out hostId) &&
                    LocalObjectId.TryParse(parts[1], out var localId))
                {
                    id = new MicroObjectId(hostId, localId);
                    return true;
                }
            }

            // On every failure path id is InvalidId, the default value with default host and local
            // parts.
            id = InvalidId;
            return false;
        }

        /// <summary>
        /// Creates an ID initialized from the specified text.
        /// </summary>
        /// <param name="text">Text representing the ID</param>
        /// <returns>
        /// An ID parsed from the given text
        /// </returns>
        /// <exception cref="System.FormatException">Invalid string format</exception>
        /// <remarks>
        /// The text has to start with the Host ID and then contain the local ID.
        /// </remarks>
        public static MicroObjectId Parse(string text)
        {
            if (!TryParse(text, out MicroObjectId value))
            {
                throw new FormatException("Invalid string format");
            }

            return value;
        }

        /// <summary>
        /// Converts the ID into a byte array.
        /// </summary>
        /// <returns>
        /// A byte array representing the ID.
        /// </returns>
        public byte[] ToByteArray()
        {
            // Layout is the host bytes followed by 4 bytes for the local ID: a host part of n
            // bytes gives n + 4 bytes, with the local ID at offset n.
            byte[] data = m_HostId.ToByteArray();
            int length = data.Length;
            // Array.Resize allocates a new array and copies the host bytes into it.
            Array.Resize(ref data, length + 4);
            m_Id.WriteToArray(data, length);
            return data;
        }

        /// <summary>
        /// Tries to convert the specified byte array into an ID.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="id">Resulting ID; or <see cref="InvalidId" /> if the conversion fails.</param>
        /// <returns>
        /// True if the conversion is successful; false otherwise.
        /// </returns>
        public static bool TryParse(byte[] bytes, out MicroObjectId id)
        {
            ObjectId hostId = default;

            // More than 4 bytes are required so the host part has at least one byte; an array of
            // exactly 4 bytes fails.
            if (bytes != null && bytes.Length > 4)
            {
                // Everything except the last 4 bytes is the host part; the caller's array is not
                // modified.
                int length = bytes.Length - 4;
                byte[] inner = new byte[length];
                Buffer.BlockCopy(bytes, 0, inner, 0, length);

                if (ObjectId.TryParse(inner, ref hostId))
                {
                    // The local ID is read from offset length, that is from the last 4 bytes,
                    // mirroring ToByteArray.
                    id = new MicroObjectId(hostId, LocalObjectId.ReadFromArray(bytes, length));
                    return true;
                }
            }

            id = InvalidId;
            return false;
        }

        /// <summary>
        /// Converts a byte array into an ID.
        /// </summary>
        /// <param name="bytes">Bytes representing the ID</param>
        /// <returns>
        /// An ID parsed from the given byte array.
        /// </returns>
        /// <exception cref="System.FormatException">Invalid byte array</exception>
        public static MicroObjectId Parse(byte[] bytes)
        {
            if (!TryParse(bytes, out MicroObjectId value))
            {
                throw new FormatException("Invalid byte array");
            }

            return value;
        }

        /// <summary>
        /// Gets the host ID.
        /// </summary>
        /// <value>
        /// The host ID.
        /// </value>
        public ObjectId HostId => m_HostId;

        /// <summary>
        /// Gets the local ID.
        /// </summary>
        /// <value>
        /// The local ID.
        /// </value>
        public LocalObjectId LocalId => m_Id;

        /// <summary>
        /// Determines whether two specified IDs have the same value.
        /// </summary>
        /// <param name="left">The first ID.</param>
        /// <param name="right">The second ID.</param>
        /// <returns>
        /// <c>true</c> if the <paramref name="left"/> has the same value as the <paramref name="right"/> parameter; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator ==(MicroObjectId left, MicroObjectId right)
        {
            return left.m_HostId == right.m_HostId && left.m_Id == right.m_Id;
        }

        /// <summary>
        /// Determines whether two specified IDs have different values.
        /// </summary>
        /// <param name="left">The first ID.</param>
        /// <param name="right">The second ID.</param>
        /// <returns>
        /// <c>true</c> if the <paramref name="left"/> has a different value than the <paramref name="right"/> parameter; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator !=(MicroObjectId left, MicroObjectId right)
        {
            return left.m_HostId != right.m_HostId || left.m_Id != right.m_Id;
        }

        /// <summary>
        /// Determines whether this instance is equal to another <see cref="MicroObjectId"/> instance.
        /// </summary>
        /// <param name="other">The other ID.</param>
        /// <returns>
        ///   <c>true</c> if this instance has the same value as the <paramref name="other"/> parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(MicroObjectId other)
        {
            return this == other;
        }

        /// <summary>
        /// Compares the current instance with another <see cref="MicroObjectId"/> instance and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other instance.
        /// </summary>
        /// <param name="other">The other ID.</param>
        /// <returns>
        /// An integer that indicates the relative order of the instances.
        /// </returns>
        public int CompareTo(MicroObjectId other)
        {
            // Orders by host ID first and by local ID only among IDs of the same host.
            int comp = m_HostId.CompareTo(other.m_HostId);
            return comp != 0 ? comp : m_Id.CompareTo(other.m_Id);
        }

        /// <summary>
        /// Separator characters used in tokenized strings that represent IDs.
        /// </summary>
        private static readonly char[] s_Separator = new char[] { '/' };
    }
}
