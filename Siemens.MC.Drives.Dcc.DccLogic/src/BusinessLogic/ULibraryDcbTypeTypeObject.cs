/*
 * Wraps a DCB block type object, which is checked at construction, and reads its name, type guid,
 * versions and default version from that core object's attribute sets and services on each access.
 * Equality and hashing use the wrapped core object, so wrappers of the same object collapse to one
 * in a set, as in ULibraryTypeObject.GetAllDcbTypes.
 */
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Model;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using System;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    public class ULibraryDcbTypeTypeObject : IULibraryDcbTypeTypeObject
    {
        public string Name => ((ICoreAttributes)m_DcbTypeTypeObject.GetAttributeSet(typeof(ICoreAttributes))).Name;

        public Guid TiaLibTypeGuid
        {
            get
            {
                return GetTypeInfoAttributeSet().TypeGuid;
            }

            set
            {
                GetTypeInfoAttributeSet().TypeGuid = value;
            }
        }

        public IEnumerable<IVersionObject> VersionObjects
        {
            get
            {
                return m_DcbTypeTypeObject.GetLogicObject<ITypeObject>().GetVersions();
            }
        }

        public IULibraryDcbTypeVersionObject DefaultVersionObject
        {
            get
            {
                // Returns null when the type object reports no default version. Otherwise the
                // found version's core object is wrapped, and that constructor checks its type
                // again.
                if (m_DcbTypeTypeObject.GetService<ITypeObject>().TryGetDefaultVersion(out IVersionObject typeObject))
                {
                    return new ULibraryDcbTypeVersionObject(((ILogicObject)typeObject).CoreObject);
                }

                return null;
            }
        }

        public ULibraryDcbTypeTypeObject(ICoreObject dcbTypeTypeObject)
        {
            // Rejects null and any object whose type id is not DcbBlockTypeObjectData, so every
            // other member can assume it holds a block type object.
            ArgumentForSQ.VerifyNotNull(dcbTypeTypeObject, "dcbTypeTypeObject");
            if (dcbTypeTypeObject.GetObjectType().Id != DcbBlockTypeObjectData.TypeId)
            {
                throw new ArgumentException("ICoreObject must be DcbBlockTypeObjectData!");
            }

            m_DcbTypeTypeObject = dcbTypeTypeObject;
        }

        private ITypeInfo GetTypeInfoAttributeSet()
        {
            // Both TiaLibTypeGuid accessors go through this lookup every time; nothing is cached.
            return ((ICoreObject)m_DcbTypeTypeObject).GetAttributeSet(typeof(ITypeInfo)) as ITypeInfo;
        }

        public override bool Equals(object otherObj)
        {
            if (otherObj is not ULibraryDcbTypeTypeObject other)
            {
                return false;
            }

            // Compares the wrapped core objects, so wrappers built separately for the same type
            // object are equal; GetHashCode hashes the same field.
            return other.m_DcbTypeTypeObject.Equals(m_DcbTypeTypeObject);
        }

        public override int GetHashCode()
        {
            int hashCode = 690852733;
            hashCode += EqualityComparer<ICoreObject>.Default.GetHashCode(m_DcbTypeTypeObject);
            return hashCode;
        }
        private readonly ICoreObject m_DcbTypeTypeObject;
    }
}
