/*
 * Wraps a library version core object, reads its attribute sets into a DccOaApplicationDescriptor
 * at construction, and exposes the linked block version objects, the zip blob and the version guid
 * on demand. The descriptor is the only state used for ordering, equality and hashing, so two
 * wrappers over different core objects are equal when their descriptors are. The sequences of
 * linked block versions are read lazily: each enumeration queries the link again and disposes the
 * collection when it ends.
 */
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Model;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal class ULibrary : IComparable<ULibrary>, IULibraryVersionObject
    {
        public ICoreObject LibraryCoreObject => m_LibraryVersionObject;

        public IVersionObject LibraryVersionObject => m_LibraryVersionObject.GetLogicObject<IVersionObject>();

        public ITypeObject LibraryTypeObject => LibraryVersionObject.GetTypeObject();

        /// <summary>
        /// Each access wraps the type object's core object in a new ULibraryTypeObject, so callers
        /// get a fresh wrapper, not a cached one.
        /// </summary>
        IULibraryTypeObject IULibraryVersionObject.LibraryTypeObject => new ULibraryTypeObject(((ILogicObject)LibraryTypeObject).CoreObject);

        /// <summary>
        /// Nothing is queried until enumeration starts. The using block disposes the linked
        /// collection when the loop finishes, or when the caller stops early and disposes the
        /// enumerator.
        /// </summary>
        public IEnumerable<ICoreObject> BlockVersionCoreObjects
        {
            get
            {
                using (ICoreObjectCollection coreObjects = m_LibraryVersionObject.GetLinkedObjects(DcbLibraryVersionObjectData.DcbDependsOnInverse))
                {
                    foreach (ICoreObject core in coreObjects)
                    {
                        yield return core;
                    }
                }
            }
        }

        /// <summary>
        /// Each element is wrapped as it is enumerated, and the wrapper constructor throws
        /// ArgumentException if a linked object is not a DcbBlockVersionObjectData.
        /// </summary>
        public IEnumerable<ULibraryDcbTypeVersionObject> BlockVersionObjects => BlockVersionCoreObjects.Select(core => new ULibraryDcbTypeVersionObject(core));

        public DccOaApplicationDescriptor OaDescriptor => m_DccOaApplicationDescriptor;

        public CoreBlob DcbZipFile
        {
            get
            {
                // The file name attribute acts as a guard: when it is null the blob is not read
                // and null is returned. Otherwise the zip attribute is returned only if it is a
                // CoreBlob, and null is returned if it is not.
                IGenericAttributeSet attribute = (IGenericAttributeSet)LibraryCoreObject.GetAttributeSet(typeof(ILibraryVersionData));
                object dcbLibraryFileName = ((IGenericAttributeSet)attribute).GetAttribute("DcbLibraryFileName");
                if (dcbLibraryFileName == null)
                {
                    return null;
                }

                return ((IGenericAttributeSet)attribute).GetAttribute("DcbLibraryZipFile") as CoreBlob;
            }
        }

        /// <summary>
        /// Reads and writes VersionGuid on the core object's IVersionInfo attribute set on every
        /// access; the wrapper holds no copy of the value.
        /// </summary>
        public Guid TiaLibVersionGuid
        {
            get
            {
                return ((IVersionInfo)m_LibraryVersionObject.GetAttributeSet(typeof(IVersionInfo))).VersionGuid;
            }

            set
            {
                ((IVersionInfo)m_LibraryVersionObject.GetAttributeSet(typeof(IVersionInfo))).VersionGuid = value;
            }
        }

        /// <summary>
        /// Walks the same DcbDependsOnInverse link as BlockVersionCoreObjects and is lazy in the
        /// same way, but yields the interface type. ULibraryTypeObject.GetAllDcbTypes calls it on
        /// each version.
        /// </summary>
        public IEnumerable<IULibraryDcbTypeVersionObject> GetDefinedDcbTypeVerObjects()
        {
            using (ICoreObjectCollection dcbTypeVerObjs = m_LibraryVersionObject.GetLinkedObjects(DcbLibraryVersionObjectData.DcbDependsOnInverse))
            {
                foreach (ICoreObject dcbBlockVersionObjectData in dcbTypeVerObjs)
                {
                    yield return new ULibraryDcbTypeVersionObject(dcbBlockVersionObjectData);
                }
            }
        }

        /// <summary>
        /// Deletes the underlying core object. CompareTo, Equals and GetHashCode still work
        /// afterwards because they read only the descriptor field.
        /// </summary>
        public void Delete()
        {
            m_LibraryVersionObject.Delete();
        }

        /// <summary>
        /// An instance built from a descriptor alone has no core object, so only OaDescriptor,
        /// CompareTo, Equals and GetHashCode avoid touching m_LibraryVersionObject.
        /// </summary>
        public ULibrary(DccOaApplicationDescriptor oaDescriptor)
        {
            m_LibraryVersionObject = null;
            m_DccOaApplicationDescriptor = oaDescriptor;
        }

        public ULibrary(ICoreObject libraryVersionObject)
        {
            m_LibraryVersionObject = libraryVersionObject;
            // Each attribute is unboxed with a direct cast, so a missing value, or one stored with
            // another type, throws instead of falling back to a default. The version parts must be
            // stored as bytes.
            var libraryVerDetailsCoreObject = libraryVersionObject.GetAttributeSet(typeof(ILibraryVersionData)) as IGenericAttributeSet;
            Guid dcbLibUniqueId = (Guid)libraryVerDetailsCoreObject.GetAttribute("DcbLibraryGuid");
            byte majorVersion = (byte)libraryVerDetailsCoreObject.GetAttribute("DcbLibraryMajor");
            byte minorVersion = (byte)libraryVerDetailsCoreObject.GetAttribute("DcbLibraryMinor");
            byte servicePackVersion = (byte)libraryVerDetailsCoreObject.GetAttribute("DcbLibraryServicePack");
            byte hotfixVersion = (byte)libraryVerDetailsCoreObject.GetAttribute("DcbLibraryHotfix");
            string dcbLibraryOaName = (string)libraryVerDetailsCoreObject.GetAttribute("DcbLibraryOaName");
            string dcbLibDisplayName = (string)libraryVerDetailsCoreObject.GetAttribute("DcbLibraryName");
            m_DccOaApplicationDescriptor = new DccOaApplicationDescriptor(dcbLibraryOaName, dcbLibDisplayName, dcbLibUniqueId, majorVersion, minorVersion, servicePackVersion, hotfixVersion);
        }

        /// <summary>
        /// Orders by minimum required firmware version first and then by library version, comparing
        /// each part only when all earlier parts tie. Example: firmware 4.8 with library 3.0 sorts
        /// before firmware 5.0 with library 1.0, because the firmware majors differ (4 &lt; 5). A
        /// null other returns -1, which places this instance first. The descriptor's name and guid
        /// are not compared here.
        /// </summary>
        public int CompareTo(ULibrary other)
        {
            if (other == null)
            {
                return -1;
            }

            if (OaDescriptor.MinRequiredFwMajorVersion != other.OaDescriptor.MinRequiredFwMajorVersion)
            {
                return OaDescriptor.MinRequiredFwMajorVersion.CompareTo(other.OaDescriptor.MinRequiredFwMajorVersion);
            }

            if (OaDescriptor.MinRequiredFwMinorVersion != other.OaDescriptor.MinRequiredFwMinorVersion)
            {
                return OaDescriptor.MinRequiredFwMinorVersion.CompareTo(other.OaDescriptor.MinRequiredFwMinorVersion);
            }

            if (OaDescriptor.MajorVersion != other.OaDescriptor.MajorVersion)
            {
                return OaDescriptor.MajorVersion.CompareTo(other.OaDescriptor.MajorVersion);
            }

            if (OaDescriptor.MinorVersion != other.OaDescriptor.MinorVersion)
            {
                return OaDescriptor.MinorVersion.CompareTo(other.OaDescriptor.MinorVersion);
            }

            if (OaDescriptor.ServicePackVersion != other.OaDescriptor.ServicePackVersion)
            {
                return OaDescriptor.ServicePackVersion.CompareTo(other.OaDescriptor.ServicePackVersion);
            }

            if (OaDescriptor.HotfixVersion != other.OaDescriptor.HotfixVersion)
            {
                return OaDescriptor.HotfixVersion.CompareTo(other.OaDescriptor.HotfixVersion);
            }

            return 0;
        }

        public override bool Equals(object otherObj)
        {
            if (otherObj is not ULibrary other)
            {
                return false;
            }

            // Equality is delegated to the descriptor, which matches GetHashCode, since that also
            // hashes only the descriptor.
            return other.m_DccOaApplicationDescriptor.Equals(m_DccOaApplicationDescriptor);
        }

        public override int GetHashCode()
        {
            int hashCode = 1283015043;
            // A null descriptor hashes to 0 through the default comparer.
            hashCode += EqualityComparer<DccOaApplicationDescriptor>.Default.GetHashCode(m_DccOaApplicationDescriptor);
            return hashCode;
        }

        /// <summary>
        /// Null when the instance was constructed from a descriptor alone.
        /// </summary>
        private readonly ICoreObject m_LibraryVersionObject;
        private readonly DccOaApplicationDescriptor m_DccOaApplicationDescriptor;
    }
}
