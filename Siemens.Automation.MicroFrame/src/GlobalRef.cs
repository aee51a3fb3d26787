/*
 * Identifies an object by the core object of its host plus its local ID within that host. The
 * default value, with null host and default ID, serves as InvalidId. Equality compares the host
 * with the interface == operator, which is reference equality, and compares the IDs. The hash
 * combines both parts with XOR.
 */
using System;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame
{
    internal readonly struct GlobalRef : IEquatable<GlobalRef>
    {
        private readonly ICoreObject m_Host;
        private readonly LocalObjectId m_Id;

        public GlobalRef(ICoreObject host, LocalObjectId localId)
        {
            m_Host = host;
            m_Id = localId;
        }

        public static GlobalRef InvalidId => default;

        public ICoreObject Host => m_Host;

        public LocalObjectId LocalId => m_Id;

        public override string ToString()
        {
            // A null host, as in InvalidId, prints ObjectId.Null as its host part.
            return $"{m_Host?.Id ?? Siemens.Automation.ObjectFrame.ObjectId.Null}/{m_Id}";
        }

        #region IEquatable implementation

        public override bool Equals(object obj)
        {
            return ((obj is GlobalRef) && (this == ((GlobalRef)obj)));
        }

        public override int GetHashCode()
        {
            return ((m_Host?.GetHashCode() ?? 0) ^ m_Id.GetHashCode());
        }

        public static bool operator ==(GlobalRef left, GlobalRef right)
        {
            return ((left.m_Host == right.m_Host) && (left.m_Id == right.m_Id));
        }

        public static bool operator !=(GlobalRef left, GlobalRef right)
        {
            return ((left.m_Host != right.m_Host) || (left.m_Id != right.m_Id));
        }

        public bool Equals(GlobalRef other)
        {
            return (this == other);
        }

        #endregion IEquatable implementation
    }
}
