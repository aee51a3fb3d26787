/*
 * Identifies an object by a host handle plus a LocalObjectId. Handle 0 means the object lives on
 * the current host, which is the handle LocalLinks assumes for every stored link. Equality and
 * hashing use both parts.
 */
using System;
using System.Globalization;

using Siemens.Automation.Basics;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// A link to an object, given by a host handle and a host-local object ID.
    /// </summary>
    internal readonly struct  Link  :  IEquatable<Link>
    {
        public const int LocalHostHandle = 0;
        public const int LinkedHostHandleOffset = 1;

        #region Ctor and basic operations

        public Link( int hostHandle, LocalObjectId id )
        {
            m_HostHandle = hostHandle;
            m_Id = id;
        }

        public Link( LocalObjectId id )
        {
            m_HostHandle = 0;
            m_Id = id;
        }

        public bool Equals( Link other ) {
            return  m_HostHandle == other.m_HostHandle  &&  m_Id == other.m_Id;
        }

        public override bool Equals( object obj ) {
            return  obj is Link  && Equals( (Link) obj );
        }

        public override int GetHashCode() {
            // Shifting the handle into the upper bits means links to the same ID on different
            // hosts usually hash differently.
            return  ( m_HostHandle << 16 ) + m_Id.GetHashCode();
        }

        /// <summary>
        /// Formats as handle/ID; a local link starts with "0/" followed by the ID's own text.
        /// </summary>
        public override string ToString() {
            return  m_HostHandle.ToString( CultureInfo.InvariantCulture ) + "/" + m_Id;
        }

        #endregion

        #region Public Members

        public int HostHandle {
            get {
                return  m_HostHandle;
            }
        }

        public LocalObjectId Id {
            get {
                return  m_Id;
            }
        }

        public bool IsLocal {
            get {
                return  m_HostHandle == LocalHostHandle;
            }
        }

        public bool IsValid {
            get {
                return  m_Id != LocalObjectId.InvalidId;
            }
        }

        /// <summary>
        /// Aggregating links must be local, so any other handle is reported as corrupted data.
        /// </summary>
        public void CheckAggregation() {
            if ( ! IsLocal )
                throw new DataCorruptedException( "Non-local aggregating link" );
        }

        #endregion

        readonly int m_HostHandle;
        readonly LocalObjectId m_Id;
    }
}
