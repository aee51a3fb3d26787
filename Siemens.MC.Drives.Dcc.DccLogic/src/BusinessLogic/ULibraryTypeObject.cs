using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Model;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Wrapper class for DcbLibraryTypeObject
    /// </summary>
    public class ULibraryTypeObject : IULibraryTypeObject
    {
        public ULibraryTypeObject(ICoreObject libraryTypeObject)
        {
            m_LibraryTypeObject = libraryTypeObject;
        }

        public string Name
        {
            get { return ((ICoreAttributes)m_LibraryTypeObject.GetAttributeSet(typeof(ICoreAttributes))).Name; }
        }

        public Guid TiaLibTypeGuid
        {
            get
            {
                return GetTypeInfoAttribSet().TypeGuid;
            }

            set
            {
                GetTypeInfoAttribSet().TypeGuid = value;
            }
        }

        /// <summary>
        /// Get all version objects of this library object.
        /// This library type object represents one or more library versions (via its version objects).
        /// </summary>
        public IEnumerable<IULibraryVersionObject> GetVersionObjects()
        {
            // Enumeration is lazy. Each yielded ULibrary reads its attributes on construction, so
            // a version object lacking them throws during iteration.
            using (ICoreObjectCollection versionObjects = m_LibraryTypeObject.GetLinkedObjects(DcbLibraryTypeObjectData.TypeObjectToVersionObject))
            {
                foreach (ICoreObject versionObject in versionObjects)
                {
                    yield return new ULibrary(versionObject);
                }
            }
        }

        /// <summary>
        /// Collects the distinct DCB type objects defined by all versions of the given library type object
        /// </summary>
        public static IEnumerable<IULibraryDcbTypeTypeObject> GetAllDcbTypes(IULibraryTypeObject libraryTypeObject)
        {
            ArgumentForSQ.VerifyNotNull(libraryTypeObject, nameof(libraryTypeObject));
            // ToHashSet removes duplicates by wrapped core object, so a block type defined in
            // several library versions appears once. Materialising here also runs every nested
            // iterator to its end, which disposes their link collections before returning.
            return libraryTypeObject.GetVersionObjects().SelectMany(library => library.GetDefinedDcbTypeVerObjects().Select(blockVersionObject => blockVersionObject.GetDcbTypeObject())).ToHashSet();
        }

        public void Delete()
        {
            m_LibraryTypeObject.Delete();
        }

        private ITypeInfo GetTypeInfoAttribSet()
        {
            return m_LibraryTypeObject.GetAttributeSet(typeof(ITypeInfo)) as ITypeInfo;
        }

        private readonly ICoreObject m_LibraryTypeObject;
    }
}
