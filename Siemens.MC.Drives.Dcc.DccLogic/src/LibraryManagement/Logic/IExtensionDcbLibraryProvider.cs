using System.Collections.Generic;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ObjectModel;
using Siemens.Automation.Multiuser.Session;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Contains, Add and Remove work on the cached extension libraries that
    /// CachedExtensionLibraries lists.
    /// </summary>
    internal interface IExtensionDcbLibraryProvider
    {
        IEnumerable<DcbLibrary> CachedExtensionLibraries { get; }
        bool Contains(DcbLibrary library);
        void Add(DcbLibrary library);
        void Remove(DcbLibrary library);

        /// <summary>
        /// Deletes all extension lib caches of the specific OA application.
        /// </summary>
        void Remove(DccOaApplicationDescriptor oaDescriptor);

        /// <summary>
        /// Deletes all cached extension libraries.
        /// </summary>
        void Clear();

        /// <summary>
        /// Checks for extension libraries missing an installed counterpart and unloads them from the cache.
        /// </summary>
        /// <param name="installedLibraryVersionCollection">A collection containing the installed lib versions.</param>
        void PurgeUnavailableLibsFromCache(ICoreObjectCollection installedLibraryVersionCollection);

        /// <summary>
        /// This only searches the cache by library Guid.
        /// </summary>
        DcbLibrary FindDcbExtensionLibraryByGuid(System.Guid libGuid);

        /// <summary>
        /// Unlike FindDcbExtensionLibraryByGuid, this may load the library when it is not cached
        /// yet.
        /// </summary>
        DcbLibrary FindOrLoadDcbExtensionLibraryByOaDescriptor(ICoreObject anyCoreObject, DccOaApplicationDescriptor oaDescriptor);

        /// <summary>
        /// These overloads share one name but return different types: this one returns DcbLibType
        /// and the two below return LibraryBlockType. The argument types decide which one is
        /// called.
        /// </summary>
        DcbLibType GetDcbLibType(string name, Siemens.Automation.ObjectFrame.ICoreObject versionObject = null);
        LibraryBlockType GetDcbLibType(BusinessLogic.IULibraryDcbTypeVersionObject dcbVersion);
        LibraryBlockType GetDcbLibType(string blockTypeName, ICoreContext coreContext, string specifiedLibraryName = null);
        DcbType GetDcbType(DccOaApplicationDescriptor oaDescriptor, string name);
    }
}
