namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Automation.ObjectFrame;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
    using Siemens.MC.Drives.Dcc.Common.Base;

    /// <summary>
    /// Lazy-loaded caching class for Dcb library.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    internal class ExtensionDcbLibraryProvider : AbstractDlcBase, IExtensionDcbLibraryProvider
    {
        #region Constants, Enums, Delegates and Events

        /// <summary>
        /// Returns the live cache list, not a copy. Enumerating it while Add, Remove or a
        /// FindOrLoad call changes the cache makes the List&lt;T&gt; enumerator throw.
        /// </summary>
        public IEnumerable<DcbLibrary> CachedExtensionLibraries => m_CachedExtensionLibraries;

        #endregion

        #region Static Fields

        /// <summary>
        /// Singleton.
        /// </summary>
        private static ExtensionDcbLibraryProvider s_Instance;
        #endregion

        #region Fields

        /// <summary>
        /// Cached DCB library for standard purposes.
        /// </summary>
        private readonly List<DcbLibrary> m_CachedExtensionLibraries = new List<DcbLibrary>();

        #endregion

        #region Instance propeties

        /// <summary>
        /// Singleton ervice accessor
        /// </summary>
        internal static IExtensionDcbLibraryProvider Instance
        {
            // The instance is created on first access and kept afterwards, so every caller shares
            // one cache.
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new ExtensionDcbLibraryProvider();
                }
                return s_Instance;
            }
        }
        #endregion

        #region Implement IExtensionDcbLibraryProvider

        /// <summary>
        /// Checks whether the caller's library is in the cash. 
        /// </summary>
        /// <param name="library">Caller's library.</param>
        public bool Contains(DcbLibrary library)
        {
            // List.Contains uses DcbLibrary's Equals, which is reference identity unless the type
            // overrides it.
            return m_CachedExtensionLibraries.Contains(library);
        }

        /// <summary>
        /// Add the caller's library to the cash
        /// </summary>
        /// <param name="library">Caller's library.</param>
        public void Add(DcbLibrary library)
        {
            // Keeps the cache free of duplicates; adding an equal library again does nothing.
            if (!Contains(library))
            {
                m_CachedExtensionLibraries.Add(library);
            }
        }

        /// <summary>
        /// Remove the caller's library from the cash
        /// </summary>
        /// <param name="library">Caller's library.</param>
        public void Remove(DcbLibrary library)
        {
            // Removing a library that is not cached does nothing, because List.Remove just returns
            // false.
            m_CachedExtensionLibraries.Remove(library);
        }

        /// <summary>
        /// Clear the cash.
        /// </summary>
        public void Clear()
        {
            m_CachedExtensionLibraries.Clear();
        }
        
        /// <summary>
        /// Compares only the descriptor's Guid. If several cached libraries share it, the one added
        /// earliest is returned; if none has it, null.
        /// </summary>
        public DcbLibrary FindDcbExtensionLibraryByGuid(Guid libGuid)
        {
            foreach (var lib in this.CachedExtensionLibraries)
            {
                if (lib.OaDescriptor.Guid.Equals(libGuid))
                {
                    return lib;
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves the correct library for the input dcb type name and version.
        /// </summary>
        /// <param name="name">The name of the dcb type for which we need the library.</param>
        /// <param name="versionObject">Version object that is used to load the library.</param>
        /// <returns>The library or null if the library was not found.</returns>
        public DcbLibType GetDcbLibType(string name, ICoreObject versionObject = null)
        {
            // With a version object, only the library behind that object is searched. It is loaded
            // into the cache first if it is not there yet.
            if (versionObject != null)
            {
                var library = new ULibrary(LibraryHelpers.GetDcbLibraryVersionObject(versionObject));
                var dcbLibrary = this.FindOrLoadDcbExtensionLibraryByOaDescriptor(versionObject, library.OaDescriptor);
                var result = dcbLibrary != null ? this.GetDcbLibType(dcbLibrary, name) : null;
                // A miss here falls through to null; the other cached libraries are not searched
                // as a fallback.
                if (result != null)
                {
                    return result;
                }
            }
            else
            {
                // In this case the version object will be choosen by the tool, it will choosen the newest version in the project
                foreach (var lib in this.CachedExtensionLibraries)
                {
                    // Without a version object, the first cached library holding a type of this
                    // name wins, so insertion order decides when names repeat across libraries.
                    var result = this.GetDcbLibType(lib, name);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the standard library block type identified by its name and the lib version.
        /// </summary>
        /// <param name="blockTypeName">Name of the requested block type.</param>
        /// <param name="coreContext">A context that can be used to find the approriate meta information, if necessary.</param>
        /// <param name="specifiedLibraryName">Can be used to provide a specific library name from which the block type should be read.</param>
        /// <returns>Null, if no library with the given name can be found, or the specific library does not contain the block type otherwise the standard library block type.</returns>
        public LibraryBlockType GetDcbLibType(string blockTypeName, ICoreContext coreContext,
            string specifiedLibraryName = null)
        {
            var allLibraryTypes = LibraryHelpers.GetAllDcbLibraryTypesInProject(coreContext);

            if (specifiedLibraryName != null)
            {
                // Library names are matched ordinally and case-sensitively.
                allLibraryTypes = allLibraryTypes.Where(lib => lib.Name.Equals(specifiedLibraryName));
            }

            // Takes the first block type with this exact name across the project's libraries, in
            // the order the helper enumerates them.
            var foundDcbType = allLibraryTypes.SelectMany(libraryType => ULibraryTypeObject
                .GetAllDcbTypes(libraryType))
                .FirstOrDefault(dcbType => dcbType.Name.Equals(blockTypeName));

            if (foundDcbType == null)
            {
                return null;
            }

            // The block type's default version is used, which also loads its library into the
            // extension cache.
            var blockVersionObject = foundDcbType.DefaultVersionObject;
            return GetDcbLibType(blockVersionObject);
        }
        
        /// <summary>
        /// For a given version object, this method retrieves the correct library and block type object.       
        /// </summary>
        /// <param name="blockVersionObject">The version object for which we want to retrieve the library.</param>
        /// <returns></returns>
        public LibraryBlockType GetDcbLibType(IULibraryDcbTypeVersionObject blockVersionObject)
        {
            // load or get library
            var library = (ULibrary)blockVersionObject.ULibraryVersionObject;
            // The library is loaded and cached on first use, then reused on later calls.
            var dcbLibrary = this.FindOrLoadDcbExtensionLibrary(library);
            if (dcbLibrary == null)
            {
                return null;
            }
            return LibraryBlockType.ConstructExtensionLibraryBlockType(this.GetDcbLibType(dcbLibrary, blockVersionObject.DcbTypeName), blockVersionObject);
        }

        /// <summary>
        /// Gets the DcbType for a given piece of meta information.
        /// </summary>
        /// <param name="oaDescriptor">The DccOaApplicationDescriptor which provides an identifier of the package, that was the origin of the DCB type.</param>
        /// <param name="blockTypeName">The name of the block type under question.</param>
        /// <returns>The DcbType that is described by the given information or null, if no appropriate DcbType is found.</returns>
        public DcbType GetDcbType(DccOaApplicationDescriptor oaDescriptor, string blockTypeName)
        {
            // Only the first library whose descriptor equals the given one is searched. If it
            // lacks the block, null is returned without checking later libraries.
            foreach (var extensionLib in this.CachedExtensionLibraries)
            {
                if (oaDescriptor.Equals(extensionLib.OaDescriptor))
                {
                    foreach (var dcbFolder in extensionLib.DcbFolders)
                    {
                        foreach (var block in dcbFolder.BlockTypes)
                        {
                            if (block.Name.Equals(blockTypeName))
                            {
                                return block;
                            }
                        }
                    }

                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes the library which is described by the given meta information.
        /// </summary>
        /// <param name="oaDescriptor">The DccOaApplicationDescriptor which provides an identifier of the package, that is beeing uninstalled.</param>
        public void Remove(DccOaApplicationDescriptor oaDescriptor)
        {
            // Only the first matching library is removed. If none matches, foundDcbLibrary stays
            // null and List.Remove(null) just returns false.
            DcbLibrary foundDcbLibrary = null;
            foreach (var extensionLibrary in this.CachedExtensionLibraries)
            {
                if (extensionLibrary.OaDescriptor.Equals(oaDescriptor))
                {
                    foundDcbLibrary = extensionLibrary;
                    break;
                }
            }

            this.m_CachedExtensionLibraries.Remove(foundDcbLibrary);
        }

        /// <summary>
        /// Ensures that the lib cache does not contain any references to uninstalled libs.
        /// </summary>
        /// <param name="installedLibraryVersionCollection">The collection that contains I_USER_LIBRARY_V objects of the D-Management.</param>
        public void PurgeUnavailableLibsFromCache(ICoreObjectCollection installedLibraryVersionCollection)
        {
            // Membership is decided by the descriptor's Equals and GetHashCode.
            var locallyInstalledLibDescriptors = RetrieveOaDescriptors(installedLibraryVersionCollection);
            // The list is built before removing anything, because removing from the cache while
            // the Where query still enumerates it would throw.
            var removedLibs = DetermineLibsThatAreCachedButNotAvailableAnyMore(locallyInstalledLibDescriptors);
            
            // remove removable libs from cache
            foreach (var removedLib in removedLibs)
            {
                this.Remove(removedLib);
            }
        }

        /// <summary>
        /// This method is looking up the library in the cache for extension libraries. If the library is not available in the cache, the resource is loaded and stored in the cache.
        /// </summary>
        /// <param name="library">The information about the library that is requested.</param>
        /// <returns>The library that is requested.</returns>
        public DcbLibrary FindOrLoadDcbExtensionLibrary(ULibrary library)
        {
            // The cache is checked before loading, so each descriptor is loaded once while it
            // stays cached.
            var dcbLibrary = this.FindLibraryByOaDescriptor(library.OaDescriptor);

            if (dcbLibrary == null)
            {
                dcbLibrary = LibraryHelpers.LoadExtensionLibrary(library);

                // A failed load returns null and is not cached, so the next call tries to load
                // again.
                if (dcbLibrary != null)
                {
                    m_CachedExtensionLibraries.Add(dcbLibrary);
                }
            }

            return dcbLibrary;
        }

        /// <summary>
        /// This method is looking up the library in the cache for extension libraries by given OaDescriptor. If the library is not available in the cache, the resource is loaded and stored in the cache.
        /// </summary>
        /// <param name="oaDescriptor">The meta information that identifies a package which hosts a possible DCB based library resource.</param>
        /// <param name="anyCoreObject">The core object from which the library should be derived.</param>
        /// <returns>The requested library or null, if no appropriate library was found.</returns>
        public DcbLibrary FindOrLoadDcbExtensionLibraryByOaDescriptor(ICoreObject anyCoreObject, DccOaApplicationDescriptor oaDescriptor)
        {
            var dcbLibrary = this.FindLibraryByOaDescriptor(oaDescriptor);

            if (dcbLibrary == null)
            {
                // Same rule as above: a null from the studio load is not cached and is retried on
                // the next call.
                dcbLibrary = LibraryHelpers.LoadStudioLibrary(anyCoreObject, oaDescriptor);
                if (dcbLibrary != null)
                {
                    m_CachedExtensionLibraries.Add(dcbLibrary);
                }
            }

            return dcbLibrary;
        }


        /// <summary>
        /// Returns the library type associated to the library that contains the requested DCB type.
        /// </summary>
        /// <param name="library">The library requested</param>
        /// <param name="name">The name of the block that is used to identify the DCB type.</param>
        /// <returns>The library type relating to the DCB type.</returns>
        private DcbLibType GetDcbLibType(DcbLibrary library, string name)
        {
            // Folders whose BlockTypes is null or empty are skipped. Names are compared ordinally,
            // and the first match across folders wins.
            foreach (var dcbFolder in library.DcbFolders)
            {
                if (dcbFolder.BlockTypes != null && dcbFolder.BlockTypes.Count > 0)
                {
                    // Create LibFamily to get DcbLibType that the CfcElementProvider requires.
                    var family = new DcbLibFamily(dcbFolder);
                    foreach (var type in family.DcbTypes)
                    {
                        if (type.Name.Equals(name))
                        {
                            return type;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the instance of Library based on OemApplicationDescriptor.
        /// Returns null if such a library does not exist.
        /// </summary>
        private DcbLibrary FindLibraryByOaDescriptor(DccOaApplicationDescriptor oaDescriptor)
        {
            foreach (var library in this.m_CachedExtensionLibraries)
            {
                if (library.OaDescriptor.Equals(oaDescriptor))
                {
                    return library;
                }
            }

            return null;
        }


        /// <summary>
        /// Queries the currently cached libs and determines those that are cached but not installable any more.
        /// </summary>
        /// <param name="installedLibDescs">Currently installed library descriptors.</param>
        /// <returns>All cached libs that are not available any more.</returns>
        private List<DcbLibrary> DetermineLibsThatAreCachedButNotAvailableAnyMore(HashSet<DccOaApplicationDescriptor> installedLibDescs)
        {
            // Materialized with ToList so the caller can remove entries from the cache while
            // iterating the result.
            return
                this.m_CachedExtensionLibraries.Where(lib => !installedLibDescs.Contains(lib.OaDescriptor)).ToList();
        }

        /// <summary>
        /// Retrieves the OaDescriptors from all library versions.
        /// </summary>
        /// <param name="libraryVersionCollection"></param>
        /// <returns></returns>
        private static HashSet<DccOaApplicationDescriptor> RetrieveOaDescriptors(ICoreObjectCollection libraryVersionCollection)
        {
            // Duplicate descriptors collapse in the set. An empty collection yields an empty set,
            // and then every cached library is purged.
            return
                libraryVersionCollection.Cast<ICoreObject>()
                    .Select(libraryVersion => new ULibrary(libraryVersion).OaDescriptor)
                    .ToHashSet();
        }

        #endregion
    }
}
