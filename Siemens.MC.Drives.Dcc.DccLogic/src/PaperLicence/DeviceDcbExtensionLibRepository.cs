/*
 * Lists the DCB library version objects used by one control-unit drive object and wraps each so
 * the licence types it requires can be read. A library that declares no licences reports the
 * single ExecuteDcbExtensionLib default.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

namespace Siemens.MC.Drives.Dcc.DccLogic.PaperLicence
{
    internal class DeviceDcbExtensionLibRepository : IPaperLicenceProjectDcbLibraryRepository
    {
        /// <summary>
        /// One shared list is returned by every wrapper without licences; the shown callers only
        /// read it, and adding to it would change the answer for all such libraries.
        /// </summary>
        private static readonly List<DccPaperLicenceTypes> s_DefaultLicence = new List<DccPaperLicenceTypes>()
        {
            DccPaperLicenceTypes.ExecuteDcbExtensionLib
        };

        private readonly ICoreObject m_OfflineCuDriveObject;

        public DeviceDcbExtensionLibRepository(ICoreObject device)
        {
            m_OfflineCuDriveObject = device;
        }

        public List<IDcbLibrary> GetImportedDcbLibs()
        {
            if (m_OfflineCuDriveObject == null || m_OfflineCuDriveObject.IsDeleting || m_OfflineCuDriveObject.IsDeleted)
            {
                // A missing, deleting or deleted object yields an empty list, so the device is
                // treated as needing no licences.
                return new List<IDcbLibrary>();
            }
            var usedDcbLibraryVersionObjects = LibraryHelpers.GetUsedDcbLibraryVersionObjects(m_OfflineCuDriveObject);
            return WrapLibraries(usedDcbLibraryVersionObjects);
        }

        private static List<IDcbLibrary> WrapLibraries(IEnumerable<ICoreObject> dcbLibraryVersionObjects)
        {
            var libs = new List<IDcbLibrary>();
            // The wrappers are created eagerly into a new list, one per used library version
            // object.
            libs.AddRange(dcbLibraryVersionObjects
                .Select((coreLib) => new LibWrapper(coreLib)));

            return libs;
        }

        private class LibWrapper : IDcbLibrary
        {
            private readonly ICoreObject m_LibraryVersionObject;

            public LibWrapper(ICoreObject libraryVersionObject)
            {
                m_LibraryVersionObject = libraryVersionObject;
            }

            public List<DccPaperLicenceTypes> GetRequiredPaperLicences()
            {
                var ulib = new ULibrary(m_LibraryVersionObject);
                // The extension library is looked up by the object's OA descriptor on every call;
                // the wrapper keeps no result.
                var extLib = ExtensionDcbLibraryProvider.
                    Instance.FindOrLoadDcbExtensionLibraryByOaDescriptor(m_LibraryVersionObject, ulib.OaDescriptor);

                // An empty licence collection falls back to the default list instead of an empty
                // one.
                if (extLib.Licenses.Any())
                {
                    return DcbLicIdToPaperLicenceIdConverter.ConvertToPaperLicenceIdList(extLib.Licenses);
                }
                else
                {
                    return s_DefaultLicence;
                }
            }
        }
    }
}
