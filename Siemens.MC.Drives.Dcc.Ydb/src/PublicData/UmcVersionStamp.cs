using System;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    /// <summary>
    /// Identifies a package type by guid, major and minor version. Equality compares all three, and
    /// List.Contains and IndexOf in Chart use this IEquatable implementation, so equal stamps count
    /// as one package type.
    /// </summary>
    public sealed class UmcVersionStamp : IEquatable<UmcVersionStamp>
    {
        /// <summary>
        /// Guid.
        /// </summary>
        Guid m_Guid = Guid.NewGuid();

        /// <summary>
        /// The Object Property Guid.
        /// </summary>
        public System.Guid Guid
        {
            get
            {
                return m_Guid;
            }
        }

        /// <summary>
        /// Major
        /// </summary>
        readonly ushort m_Major;

        public ushort Major
        {
            get
            {
                return m_Major;
            }
        }

        /// <summary>
        /// Minor
        /// </summary>
        readonly ushort m_Minor;

        public ushort Minor
        {
            get
            {
                return m_Minor;
            }
        }

        public UmcVersionStamp(YdbStream stream)
        {
            if(null == stream)
            {
                throw new ArgumentNullException("stream", "The Stream must not be null!");
            }

            // Reads in the same order GetBytes writes: guid, then major, then minor.
            stream.GetBytes(out m_Guid);
            stream.GetBytes(out m_Major);
            stream.GetBytes(out m_Minor);
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="guid">UMC package type guid</param>
        /// <param name="major">Umc package type major version number</param>
        /// <param name="minor">Umc package type minor version number</param>

        public UmcVersionStamp(System.Guid guid, ushort major, ushort minor)
        {
            m_Major = major;
            m_Minor = minor;
            m_Guid = guid;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="versionStamp">The copy source.</param>
        public UmcVersionStamp(UmcVersionStamp versionStamp)
        {
            if(null == versionStamp)
            {
                throw new System.ArgumentNullException("versionStamp", "The UmcVersionStamp must not be null!");
            }

            m_Major = versionStamp.m_Major;
            m_Minor = versionStamp.m_Minor;
            // Rebuilding from the byte array gives a guid equal to the source.
            m_Guid = new System.Guid(versionStamp.m_Guid.ToByteArray());
        }

        /// <summary>
        /// As byte array.
        /// </summary>
        /// <returns>The byte array representing the VersionStamp.</returns>
        public byte[] GetBytes()
        {
            // Output is the guid followed by major and minor as little-endian ushorts. The
            // 100-byte capacity is only a starting size.
            YdbStream ydbStream = new YdbStream(new System.IO.MemoryStream(100));
            ydbStream.Write(m_Guid);
            ydbStream.WriteLittleEndian(m_Major);
            ydbStream.WriteLittleEndian(m_Minor);
            return ydbStream.GetBytes();
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(UmcVersionStamp other)
        {
            // A null argument goes to VerifyNotNull before any field is read. Connection.Equals
            // differs here: it returns false for null.
            Common.Tools.ArgumentForSQ.VerifyNotNull(other, "other");

            if(false == m_Guid.Equals(other.m_Guid))
            {
                return false;
            }

            if(false == m_Major.Equals(other.m_Major))
            {
                return false;
            }

            if(false == m_Minor.Equals(other.m_Minor))
            {
                return false;
            }

            return true;
        }
    }
}
