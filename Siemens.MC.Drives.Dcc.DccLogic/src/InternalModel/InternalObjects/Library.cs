/*
 * Holds one block library of the internal model: its identity and version data, and its block
 * types keyed by string. The data is filled either from an OA application descriptor or by a
 * deserializer. Value equality compares the descriptive fields rather than the Guid, and the hash
 * code draws on a subset of those fields. Libraries read from different sources therefore match
 * when their names and versions agree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Import;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class Library : InternalObjectBase, IEquatable<Library>
    {
        #region Fields and Interfaces

        private InternalObjectBase m_Parent;

        /// <summary>
        /// Block types keyed by string. MapOfBlockType hands out this dictionary itself, so callers
        /// add to it directly, and BlockTypes exposes its values.
        /// </summary>
        private readonly Dictionary<string, BlockType> m_MapOfBlockType = new Dictionary<string, BlockType>();

        internal uint Version { get; set; }

        internal string ShortName { get; set; }

        internal string LibraryType { get; set; }

        internal Dictionary<string, BlockType> MapOfBlockType => m_MapOfBlockType;

        internal byte HotfixVersion { get; set; }

        internal uint InterfaceVersion { get; set; }

        internal byte MajorVersion { get; set; }

        internal byte MinorVersion { get; set; }

        internal int MinRequiredFwMajorVersion { get; set; }

        internal int MinRequiredFwMinorVersion { get; set; }

        internal string OaName { get; set; }

        internal byte ServicePackVersion { get; set; }

        /// <summary>
        /// Untyped back reference to the owning object; it takes no part in equality or hashing.
        /// </summary>
        internal InternalObjectBase Parent
        {
            get
            {
                return m_Parent;
            }
            set
            {
                m_Parent = value;
            }
        }

        /// <summary>
        /// Live view of the map's values, so it reflects later additions; the order is whatever the
        /// dictionary enumerates.
        /// </summary>
        public IEnumerable<BlockType> BlockTypes => MapOfBlockType.Values;

        #endregion

        /// <summary>
        /// Ctor. for deserializer
        /// </summary>
        public Library()
        {
        }

        /// <summary>
        /// Builds a library whose fields all come from the descriptor; a null descriptor throws
        /// inside SetPropertiesBasedOnOaDescriptor.
        /// </summary>
        public Library(DccOaApplicationDescriptor oaDescriptor)
            : this()
        {
            SetPropertiesBasedOnOaDescriptor(oaDescriptor);
        }

        /// <summary>
        /// Compares name, versions, library type, firmware minimums and OA name in turn, and stops
        /// at the first difference. Guid, Parent and the block types are not compared, so two
        /// libraries that differ only in contents or Guid are equal.
        /// </summary>
        public bool Equals(Library? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (!Equals(Name, other.Name))
            {
                return false;
            }
            if (!Equals(Version, other.Version))
            {
                return false;
            }
            if (!Equals(LibraryType, other.LibraryType))
            {
                return false;
            }
            if (!Equals(HotfixVersion, other.HotfixVersion))
            {
                return false;
            }
            if (!Equals(InterfaceVersion, other.InterfaceVersion))
            {
                return false;
            }
            if (!Equals(MajorVersion, other.MajorVersion))
            {
                return false;
            }
            if (!Equals(MinorVersion, other.MinorVersion))
            {
                return false;
            }
            if (!Equals(MinRequiredFwMajorVersion, other.MinRequiredFwMajorVersion))
            {
                return false;
            }
            if (!Equals(MinRequiredFwMinorVersion, other.MinRequiredFwMinorVersion))
            {
                return false;
            }
            if (!Equals(OaName, other.OaName))
            {
                return false;
            }
            if (!Equals(ServicePackVersion, other.ServicePackVersion))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mixes the same fields as Equals except OaName, so equal libraries always give equal
        /// codes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object>
            {
                Name,Version,HotfixVersion,InterfaceVersion,MajorVersion,MinorVersion,
                MinRequiredFwMajorVersion,MinRequiredFwMinorVersion,ServicePackVersion,LibraryType
            });
        }


        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            return obj is Library library && Equals(library);
        }

        /// <summary>
        /// Copies every descriptor field over the current values. LibraryType becomes "Standard"
        /// when IsStandardLibrary is set and "Studio" otherwise, and block types already in the map
        /// are left untouched.
        /// </summary>
        internal void SetPropertiesBasedOnOaDescriptor(DccOaApplicationDescriptor oaDescriptor)
        {
            Name = oaDescriptor.DisplayName;
            Version = oaDescriptor.Version;
            Guid = oaDescriptor.Guid;
            HotfixVersion = oaDescriptor.HotfixVersion;
            InterfaceVersion = oaDescriptor.InterfaceVersion;
            LibraryType = oaDescriptor.IsStandardLibrary ? "Standard" : "Studio";
            MajorVersion = oaDescriptor.MajorVersion;
            MinorVersion = oaDescriptor.MinorVersion;
            MinRequiredFwMajorVersion = oaDescriptor.MinRequiredFwMajorVersion;
            MinRequiredFwMinorVersion = oaDescriptor.MinRequiredFwMinorVersion;
            OaName = oaDescriptor.OaName;
            ServicePackVersion = oaDescriptor.ServicePackVersion;
            Version = oaDescriptor.Version;
        }
    }
}
