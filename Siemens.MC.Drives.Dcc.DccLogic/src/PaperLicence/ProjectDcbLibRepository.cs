/*
 * Supplies every DCB extension library known to the project as licence-queryable wrappers. Each
 * call first loads all studio libraries with a cache update, then wraps each library held in the
 * extension library provider's cache. A library that declares no licences reports
 * ExecuteDcbExtensionLib.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

namespace Siemens.MC.Drives.Dcc.DccLogic.PaperLicence
{
    internal class ProjectDcbLibRepository : IPaperLicenceProjectDcbLibraryRepository
    {
        private readonly IWorkingContext m_WorkingContext;

        public ProjectDcbLibRepository(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
        }

        public List<IDcbLibrary> GetImportedDcbLibs()
        {
            var corePersistence = Utilities.LoadService<ICorePersistence>(
              m_WorkingContext, DlcServiceIds.s_CorePersistence, true);
            // The cache is refreshed before it is read on the next statement; this is the side
            // effect noted at the caller.
            LibraryHelpers.LoadAllStudioLibsWithCacheUpdate(corePersistence);

            // The result covers every cached extension library, whether or not any device uses it.
            return ExtensionDcbLibraryProvider.Instance.CachedExtensionLibraries
                .Select((dcbLib) => new DcbLibWrapper(dcbLib)).ToList<IDcbLibrary>();
        }

        private class DcbLibWrapper : IDcbLibrary
        {
            /// <summary>
            /// Shared by all wrappers of libraries without licences; the shown callers only read
            /// it.
            /// </summary>
            private static readonly List<DccPaperLicenceTypes> s_DefaultLicence = new List<DccPaperLicenceTypes>
            {
                DccPaperLicenceTypes.ExecuteDcbExtensionLib
            };

            private readonly DcbLibrary m_DcbLib;

            public DcbLibWrapper(DcbLibrary dcbLib)
            {
                m_DcbLib = dcbLib;
            }

            public List<DccPaperLicenceTypes> GetRequiredPaperLicences()
            {
                // An empty licence collection yields the default list, so each library requires at
                // least one type.
                if (m_DcbLib.Licenses.Any())
                {
                    return DcbLicIdToPaperLicenceIdConverter.ConvertToPaperLicenceIdList(m_DcbLib.Licenses);
                }
                else
                {
                    return s_DefaultLicence;
                }
            }
        }
    }
}
