/*
 * Lists DCB library type objects for callers of ITiaLibraryNavigatorForDcbEntities. It collects
 * every DCB library type in the project reachable from the given library data's context and wraps
 * each one in a ULibraryTypeObject.
 */
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class TiaLibraryNavigatorForDcbEntities : ITiaLibraryNavigatorForDcbEntities
    {
        private readonly ICoreObject m_LibraryData;

        public TiaLibraryNavigatorForDcbEntities(ICoreObject libraryData)
        {
            // A null library data object is rejected here, so the lookup below can rely on its
            // Context.
            Argument.VerifyNotNull(libraryData, nameof(libraryData));
            m_LibraryData = libraryData;
        }
        // dcb library type objects are "aggregated elements" of the global library
        System.Collections.Generic.IEnumerable<IULibraryTypeObject> ITiaLibraryNavigatorForDcbEntities.GetDcbLibraryTypeObjects()
        {
            var list = LibraryHelpers.CollectAllDcbLibraryTypesInProject(m_LibraryData.Context);

            // A null result from the collector becomes an empty sequence, so callers never receive
            // null.
            return list?.Select(lc => new ULibraryTypeObject(lc))
                        ?? Enumerable.Empty<ULibraryTypeObject>();
        }
    }
}
