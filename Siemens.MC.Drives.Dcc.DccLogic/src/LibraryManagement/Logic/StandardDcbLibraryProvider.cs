namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Automation.Basics;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
    using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.Welrator.ES.Interfaces;

    /// <summary>
    /// Static cache of loaded standard libraries, shared for the whole process and keyed by install
    /// path.
    /// </summary>
    internal static class StandardDcbLibraryProvider
    {
        #region Fields

        /// <summary>
        /// Keys are the paths combined with the tool directory, compared ordinally and
        /// case-sensitively.
        /// </summary>
        private static Dictionary<string, StandardLibraryHolder> m_InstallPath2LibraryMap = new Dictionary<string, StandardLibraryHolder>();

        #endregion

        #region Methods

        /// <summary>
        /// Gets the standard library for the type releasable in the drive object, identified by any domain object.
        /// </summary>
        /// <param name="workingContext">A context that the system can use to find certain services with.</param>
        /// <param name="anyDomainObject">This object will be resolved to a drive object.</param>
        /// <returns>The StandardLibraryHolder instance if the DCB library could be loaded, else null.</returns>
        internal static StandardLibraryHolder GetStandardLibrary(IWorkingContext workingContext, IDomainObject anyDomainObject)
        {
            // The domain object is first resolved to its drive object, because compatibility is
            // judged per drive object.
            UDriveObject driveObject = ResolveDriveObject(anyDomainObject);

            return GetStandardLibrary(workingContext, driveObject);
        }

        /// <summary>
        /// Gets the standard library for the type releasable in the drive object originally identified by a domain object.
        /// </summary>
        /// <param name="workingContext">A context that the system can use to find certain services with.</param>
        /// <param name="driveObject">The drive object under question.</param>
        /// <returns>The StandardLibraryHolder instance if the DCB library could be loaded, else null.</returns>
        internal static StandardLibraryHolder GetStandardLibrary(IWorkingContext workingContext, UDriveObject driveObject)
        {
            string relativePath;
            // With no compatible installed library the result is null. Nothing is cached in that
            // case, so the check runs again on every call.
            if (GetPathToNewestInstalledCompatibleDcbLib(workingContext, driveObject, out relativePath) == false)
            {
                return null;
            }

            // If relativePath is already rooted, Path.Combine returns it unchanged.
            var installPath = System.IO.Path.Combine(Utilities.GetTiaDirectory(), relativePath);
            // The key follows whichever library is newest at call time, so a newer installed
            // library gets its own entry instead of replacing the old one.
            if (m_InstallPath2LibraryMap.ContainsKey(installPath))
            {
                return m_InstallPath2LibraryMap[installPath];
            }

            // The loader's result is stored as is. The ContainsKey check above keeps
            // Dictionary.Add from throwing on a repeated path.
            StandardLibraryHolder standardLibraryHolder = StandardLibraryLoader.LoadStandardLibrary(installPath);

            m_InstallPath2LibraryMap.Add(installPath, standardLibraryHolder);

            return standardLibraryHolder;
        }
        
        /// <summary>
        /// Finds a library that is associated with a given guid.
        /// </summary>
        /// <param name="libGuid">The guid under question.</param>
        /// <returns>The StandardLibraryHolder if it can be found else null.</returns>
        internal static StandardLibraryHolder FindLibraryByGuid(Guid libGuid)
        {
            // Only holders loaded through GetStandardLibrary can be found; a library never
            // requested yields null.
            foreach (var libHolder in m_InstallPath2LibraryMap.Values)
            {
                if (libHolder.Library.OaDescriptor.Guid.Equals(libGuid))
                {
                    return libHolder;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the install path to a standard library.
        /// </summary>
        /// <param name="standardLibrary">The standard library under question.</param>
        /// <returns>The relative path to the package where Standard library is installed.</returns>
        internal static string GetInstallPathForStandardLibrary(StandardLibraryHolder standardLibrary)
        {
            // Matches by reference, not by equality. Without a match, FirstOrDefault gives a
            // default pair whose Key is null. The returned key is the combined path, not the
            // relative one.
            return m_InstallPath2LibraryMap
                .Select(kvp => kvp)
                .FirstOrDefault(kvp =>
                {
                    return ReferenceEquals(kvp.Value, standardLibrary);
                }).Key;
        }

        /// <summary>
        /// Gets the newest, compatible and installed dcb library from the installed libs.
        /// </summary>
        /// <param name="workingContext">A context that the system can use to find certain services with.</param>
        /// <param name="driveObject">The DriveObject for which we want to know whether a DllLibrary Is compatible or not.</param>
        /// <returns>The DLC tech pack meta information.</returns>
        internal static IDccOaPackageId GetNewestInstalledCompatibleDcbLib(IWorkingContext workingContext, UDriveObject driveObject)
        {
            var dcbLibs = GetActivableDeviceCompatibleDcbLibs(workingContext, driveObject);

            // Guard needed because Aggregate without a seed throws InvalidOperationException on an
            // empty list.
            if (!dcbLibs.Any())
            {
                return null;
            }

            // We choose the library with the highest version
            return SelectHighestVersion(dcbLibs);
        }

        /// <summary>
        /// Gets the relative path to the newest installed and compatible dcb library from the installed libs.
        /// </summary>
        /// <param name="workingContext">A context that the system can use to find certain services with.</param>
        /// <param name="driveObject">The DriveObject for which we want to know whether a DllLibrary Is compatible or not.</param>
        /// <param name="relativePath">The relativePath. If not successful null.</param>
        /// <returns>true, if successful.</returns>
        private static bool GetPathToNewestInstalledCompatibleDcbLib(IWorkingContext workingContext, UDriveObject driveObject, out string relativePath)
        {
            var highestDcbLib = GetNewestInstalledCompatibleDcbLib(workingContext, driveObject);
            
            if (highestDcbLib == null)
            {
                relativePath = null;
                return false;
            }

            relativePath = GetInstallationRelativePath(workingContext, highestDcbLib);
            
            return true;
        }

        /// <summary>
        /// Gets the DCB libs that are installed, compatible to the given drive and device capable.
        /// </summary>
        /// <param name="workingContext">A context that the system can use to find certain services with.</param>
        /// <param name="driveObject">The DriveObject for which we want to know whether a DllLibrary Is compatible or not.</param>
        /// <returns>the DCB std lib descriptors, that can be activated model.</returns>
        private static List<IDccOaPackageId> GetActivableDeviceCompatibleDcbLibs(IWorkingContext workingContext, UDriveObject driveObject)
        {
            // Which libraries can run on the device is decided by the activator for this drive
            // object's core object.
            var dcbLibOaActivator = new DcbLibOaActivator(workingContext, driveObject.CoreObject);
            return dcbLibOaActivator.GetDcbStandardLibsThatCanRunOnTheDevice();
        }

        /// <summary>
        /// Gets the installation relative path to the given Oa Application.
        /// </summary>
        /// <param name="workingContext">A context that the system can use to find certain services with.</param>
        /// <param name="highestDcbLib">The highest dcb lib.</param>
        /// <returns>the installation relative path.</returns>
        private static string GetInstallationRelativePath(IWorkingContext workingContext, IDccOaPackageId highestDcbLib)
        {
            var adapter = new OaInstallationInfoProvider(workingContext);
            return adapter.GetOemOaInstallationPath(highestDcbLib);
        }

        /// <summary>
        /// Resolve DriveObject from the domain object
        /// </summary>
        /// <param name="anyDomainObject"></param>
        /// <returns></returns>
        private static UDriveObject ResolveDriveObject(IDomainObject anyDomainObject)
        {
            var driveObject = NavigationHelper.GetDriveObject(anyDomainObject);

            return new UDriveObject(driveObject);
        }

        /// <summary>
        /// Selects the 'highest' version of all the DccOASD entries.
        /// </summary>
        /// <param name="dcbLibs">The available dcb libs.</param>
        /// <returns>The newest version.</returns>
        private static IDccOaPackageId SelectHighestVersion(List<IDccOaPackageId> dcbLibs)
        {
            // the version defined in DccOASD might be "1.2.0" <-- InternalVersion: This string will not be used by the CFC, it is internal
            // The second parameter is the CfcVersion, which will display in CFC: e.g. "2015May2"
            Func<IDccOaPackageId, IDccOaPackageId, IDccOaPackageId> versionJuggler = (currMaxVerDcbLib, currDcbLib) =>
            {
                // Strict ">" lets the later entry win on equal versions. Example: 1.2.0, 1.3.0
                // (a), 1.3.0 (b) yields b.
                return currMaxVerDcbLib.InternalVersion > currDcbLib.InternalVersion ? currMaxVerDcbLib : currDcbLib;
            };
            // Aggregate seeds with the first entry, so a single-entry list returns that entry.
            return dcbLibs.Aggregate(versionJuggler);
        }

        #endregion
    }
}
