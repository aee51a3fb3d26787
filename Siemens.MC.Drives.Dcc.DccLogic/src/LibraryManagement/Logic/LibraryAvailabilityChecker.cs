using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices.Library;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Helper class for DCC extension library availability check
    /// </summary>
    internal static class LibraryAvailabilityChecker
    {
        #region Public methods
        /// <summary>
        /// <para> Determines availability of optionally inherited DCC application.</para>
        /// </summary>
        /// <param name="device">Device</param>
        /// <param name="oaDescriptorAsKey">DCC OA descriptor as key of search.</param>
        /// <param name="availableOaDescriptor">The available OA descriptor.</param>
        /// <param name="checkInterfaceCompatibility">true, if the extension library's interface compatibility should be checked.</param>
        /// <returns>Availability of a block library relative to compatibility, coexistence and freedom of
        ///  use rules.</returns>
        internal static LibraryAvailability DetermineExtensionLibraryAvailability(UDevice device, DccOaApplicationDescriptor oaDescriptorAsKey, out DccOaApplicationDescriptor availableOaDescriptor, bool checkInterfaceCompatibility = true)
        {
            // Step 1: Are there extension LibVersions available in the project at all?
            List<Siemens.Automation.ObjectFrame.ICoreObject> importedExtLibVersions = LibraryHelpers.GetImportedLibraryVersionsByLibName(device.Device.Context, oaDescriptorAsKey.LibraryName);

            // Retrieve the LibVersion used in DCBs on protected charts of the device
            DccOaApplicationDescriptor protectedChartUsedExtLibVersionOnAnyDevice;
            // The protected-chart scan runs before the empty check because both branches below use
            // its result.
            var extLibUsageInfoOnAnyDevice = SelectUsedExtLibInProtectedChartsOnDevice(importedExtLibVersions,
                oaDescriptorAsKey, device, out protectedChartUsedExtLibVersionOnAnyDevice);

            // If there are no extension LibVersions at all, the requested extension is "NotAvailable" or "CannotBeUsed",
            // depending on whether another extension is used or not.
            if ((importedExtLibVersions == null) ||
                (importedExtLibVersions.Any() == false))
            {
                // With no imported versions, a different version still used by protected charts
                // blocks the request. Without such a version the library is simply missing.
                if ((extLibUsageInfoOnAnyDevice.MissingVersionIsUsed) &&
                    (protectedChartUsedExtLibVersionOnAnyDevice != null) &&
                    (protectedChartUsedExtLibVersionOnAnyDevice.Equals(oaDescriptorAsKey) == false))
                {
                    // In protected charts an other extension is used
                    availableOaDescriptor = protectedChartUsedExtLibVersionOnAnyDevice;
                    return LibraryAvailability.CannotBeUsed;
                }
                else
                {
                    availableOaDescriptor = null;
                    return LibraryAvailability.NotAvailable;
                }
            }

            // Now we even have extension LibVersions in the project, but we don't know yet whether any DCBs use them.

            var availabilityInProtectedCharts_AllDevices = extLibUsageInfoOnAnyDevice;
            // An early non-Available return below reports the version held by protected charts,
            // which may be null.
            availableOaDescriptor = protectedChartUsedExtLibVersionOnAnyDevice;
            {
                var retVal = DetermineExtensionLibraryAvailabilityInProtectedCharts(oaDescriptorAsKey,
                    availabilityInProtectedCharts_AllDevices, protectedChartUsedExtLibVersionOnAnyDevice);

                // Protected charts take priority. Plain charts are examined only when protected
                // charts allow the requested version.
                if (retVal != LibraryAvailability.Available)
                {
                    return retVal;
                }
            }

            // This call overwrites availableOaDescriptor, so the protected-chart value set above
            // only survives an early return.
            return DetermineExtensionLibraryAvailabilityInPlainCharts(importedExtLibVersions, oaDescriptorAsKey, device.MainNonProgramableTarget.CoreObject, out availableOaDescriptor, checkInterfaceCompatibility);

        }

        private static LibraryAvailability DetermineExtensionLibraryAvailabilityInPlainCharts(List<Siemens.Automation.ObjectFrame.ICoreObject> importedExtLibVersions,
            DccOaApplicationDescriptor oaDescriptorAsKey,
            Siemens.Automation.ObjectFrame.ICoreObject mainNonProgrammableTargetData,
            out DccOaApplicationDescriptor availableOaDescriptor, bool checkInterfaceCompatibility)
        {
            //  LibVersions used in DCBs on the current device (on plain charts)
            DccOaApplicationDescriptor plainChartUsedExtLibVersionOnDevice = SelectUsedDcbExtLibVersionInPlainChartsOnDevice(importedExtLibVersions, mainNonProgrammableTargetData);

            // Usage on the device outranks what is merely imported. Only the first used version
            // found counts.
            if (plainChartUsedExtLibVersionOnDevice != null)
            {
                if (plainChartUsedExtLibVersionOnDevice.Equals(oaDescriptorAsKey))
                {
                    availableOaDescriptor = oaDescriptorAsKey;
                    return LibraryAvailability.Available;
                }
                else
                {
                    availableOaDescriptor = plainChartUsedExtLibVersionOnDevice;
                    // A different version with another GUID yields CannotBeUsed only when
                    // checkInterfaceCompatibility is set. Otherwise the result is CanBeUpdated
                    // even across GUIDs.
                    if (checkInterfaceCompatibility && (AreExtLibsCompatible(plainChartUsedExtLibVersionOnDevice, oaDescriptorAsKey) == false))
                    {
                        return LibraryAvailability.CannotBeUsed;
                    }
                    return LibraryAvailability.CanBeUpdated;
                }
            }

            // The requested extension LibVersion is not used on the current device
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccOaApplicationDescriptor sameOaDescription;
            List<Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccOaApplicationDescriptor> compatibleOaDescriptions;

            // Step 2  What can we use/load
            CategorizeExtLibVersionsByCompatibility(oaDescriptorAsKey, importedExtLibVersions,
                out sameOaDescription, out compatibleOaDescriptions);

            // An identical import wins over compatible ones. If several are identical, the last in
            // import order is kept.
            if (sameOaDescription != null)
            {
                // There is one identical already imported
                availableOaDescriptor = sameOaDescription;
                return LibraryAvailability.Available;
            }
            else if (compatibleOaDescriptions.Any())
            {
                // Among same-GUID imports, the highest version number is offered.
                availableOaDescriptor = GetHighestLibVersion(compatibleOaDescriptions);
                return LibraryAvailability.CanBeUpdated;
            }

            availableOaDescriptor = null;
            return LibraryAvailability.NotAvailable;
        }

        private static LibraryAvailability DetermineExtensionLibraryAvailabilityInProtectedCharts(
            DccOaApplicationDescriptor oaDescriptorAsKey,
            ExtLibUsageInfo availabilityInProtectedCharts,
            DccOaApplicationDescriptor usedExtLibInProtectedCharts)
        {
            // A protected chart holding an unmatched version blocks the request regardless of
            // IsUsed.
            if (availabilityInProtectedCharts.MissingVersionIsUsed)
            {
                // A chart uses an extension library which is missing
                return LibraryAvailability.CannotBeUsed;
            }

            // IsUsed is only set when a protected chart uses the requested descriptor, so this
            // path normally ends in Available.
            if (availabilityInProtectedCharts.IsUsed)
            {
                // A chart uses the requested extension library
                if (usedExtLibInProtectedCharts.Equals(oaDescriptorAsKey) == false)
                {
                    // A chart uses a different extension library as the requested extension library
                    return LibraryAvailability.CannotBeUsed;
                }
            }
            return LibraryAvailability.Available;
        }

        /// <summary>
        /// Determines the used extension lib version in plain charts
        /// </summary>
        /// <param name="importedExtLibVersions">List of imported extension lib versions</param>        
        /// <param name="mainNonProgrammableTargetData">Non programmble main target data</param>
        /// <returns>Used extension lib</returns>
        private static List<DccOaApplicationDescriptor> SelectUsedExtLibVersionsInPlainChartsOnDevice(
            List<Siemens.Automation.ObjectFrame.ICoreObject> importedExtLibVersions, Siemens.Automation.ObjectFrame.ICoreObject mainNonProgrammableTargetData)
        {
            // Descriptors are added in the order of importedExtLibVersions, which decides what
            // FirstOrDefault picks.
            var usedExtLibVersionsInPlainCharts = new List<DccOaApplicationDescriptor>(1);
            foreach (var importedExtLibVersion in importedExtLibVersions)
            {
                if (IsExtLibVersionAlreadyUsedInPlainChartsOnDevice(mainNonProgrammableTargetData, importedExtLibVersion))
                {
                    var library = new ULibrary(importedExtLibVersion);
                    usedExtLibVersionsInPlainCharts.Add(library.OaDescriptor);
                }
            }
            return usedExtLibVersionsInPlainCharts;
        }

        private static DccOaApplicationDescriptor SelectUsedDcbExtLibVersionInPlainChartsOnDevice(
            List<Siemens.Automation.ObjectFrame.ICoreObject> importedExtLibVersions, Siemens.Automation.ObjectFrame.ICoreObject mainNonProgrammableTargetData)
        {
            var usedExtLibVersionsInPlainCharts = SelectUsedExtLibVersionsInPlainChartsOnDevice(importedExtLibVersions, mainNonProgrammableTargetData);
            // Returns null when no imported version is used on the device. If several are used,
            // only the first in import order counts.
            return usedExtLibVersionsInPlainCharts.FirstOrDefault();
        }

        /// <summary>
        /// Determines the used extension library in protected charts on given device
        /// </summary>
        /// <param name="importedExtLibVersions">Imported extension library versions</param>
        /// <param name="dccOaApplicationDescriptor">DCC OA descriptor.</param>
        /// <param name="uDevice">Device</param>
        /// <param name="usedDccOaApplicationDescriptor">Used OA descriptor in protected charts.</param>
        /// <returns>Used extension library</returns>
        private static ExtLibUsageInfo SelectUsedExtLibInProtectedChartsOnDevice(
            List<Siemens.Automation.ObjectFrame.ICoreObject> importedExtLibVersions, DccOaApplicationDescriptor dccOaApplicationDescriptor, UDevice uDevice, out DccOaApplicationDescriptor usedDccOaApplicationDescriptor)
        {
            // The out value is overwritten by every library/chart check that finds the library, so
            // it ends up holding the last version found. On an early return it equals the
            // requested descriptor.
            usedDccOaApplicationDescriptor = null;
            var retVal = new ExtLibUsageInfo();
            var workingContext = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.GetWorkingContextOfCoreObject(uDevice.Device);
            // Only root know-how-protected charts of all chart containers of the device are
            // searched.
            var charts = uDevice.GetChartContainers(workingContext).SelectMany(x => x.RootKhpUCharts);

            foreach (var chart in charts)
            {
                // A null import list checks nothing and returns both flags false with a null out
                // value.
                if (importedExtLibVersions != null)
                {
                    foreach (var importedExtLibVersion in importedExtLibVersions)
                    {
                        var library = new ULibrary(importedExtLibVersion);
                        var foundOaDescriptor = CheckIfLibraryIsUsedInProtectedCharts(library.OaDescriptor, chart);

                        if (foundOaDescriptor != null)
                        {
                            usedDccOaApplicationDescriptor = foundOaDescriptor;
                            // The first protected chart that uses exactly the requested descriptor
                            // ends the scan.
                            if (usedDccOaApplicationDescriptor.Equals(dccOaApplicationDescriptor))
                            {
                                retVal.IsUsed = true;
                                return retVal;
                            }
                        }
                    }
                }
            }

            // The used extension lib is missing
            if (usedDccOaApplicationDescriptor != null)
            {
                // Set only when a check found a same-named library other than the requested
                // one.
                retVal.MissingVersionIsUsed = true;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the key on an exact match, or a same-named library with another version. Later
        /// entries overwrite earlier ones, so dictionary order decides between an exact match and a
        /// different version. Returns null when no entry has the library name.
        /// </summary>
        private static DccOaApplicationDescriptor CheckIfLibraryIsUsedInProtectedCharts(DccOaApplicationDescriptor oaDescriptorAsKey, UChart khpUChart)
        {
            DccOaApplicationDescriptor retVal = null;
            // Grab all the library information that is referenced inside the chart's sequences
            foreach (var library in khpUChart.GetChartsLibrariesInfo(false).Values)
            {
                if (library.Equals(oaDescriptorAsKey))
                {
                    retVal = oaDescriptorAsKey;
                }
                else if (library.LibraryName == oaDescriptorAsKey.LibraryName)
                {
                    retVal = library;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns highest extension library version from compatible extension library version.
        /// </summary>
        /// <param name="compatibleDescs">List of compatible DCC OA application descriptors.</param>
        /// <returns>Highest extension library version</returns>
        private static DccOaApplicationDescriptor GetHighestLibVersion(List<DccOaApplicationDescriptor> compatibleDescs)
        {
            // A null or empty list yields null.
            if ((compatibleDescs == null) ||
                (!(compatibleDescs.Any())))
            {
                return null;
            }

            // A candidate replaces the current best only when strictly higher, so among equal
            // versions the earliest is kept. The first element is compared with itself without
            // effect.
            DccOaApplicationDescriptor highestLibVersion = compatibleDescs[0];
            foreach (var candidate in compatibleDescs)
            {
                int comparisionResult = LibraryHelpers.CompareDcbExtLibVersionNumbers(highestLibVersion, candidate);
                if (comparisionResult < 0)
                {
                    highestLibVersion = candidate;
                }
            }

            return highestLibVersion;
        }

        /// <summary>
        ///     Group all possible libs into
        ///     1. Identical libs (and at least one),
        ///     2. Compatible libs
        /// </summary>
        /// <param name="oaDescriptorAsKey"></param>
        /// <param name="importedExtLibVersions"></param>
        /// <param name="sameOaDescription"></param>
        /// <param name="compatibleOaDescriptions"></param>
        private static void CategorizeExtLibVersionsByCompatibility(DccOaApplicationDescriptor oaDescriptorAsKey,
            List<Siemens.Automation.ObjectFrame.ICoreObject> importedExtLibVersions,
            out DccOaApplicationDescriptor sameOaDescription,
            out List<DccOaApplicationDescriptor> compatibleOaDescriptions
        )
        {
            // The compatible list never contains identical versions. Identical and incompatible
            // ones are kept out of it.
            sameOaDescription = null;
            compatibleOaDescriptions = new List<DccOaApplicationDescriptor>(2);

            foreach (var versionObject in importedExtLibVersions)
            {
                var library = new ULibrary(versionObject);
                var oaDescriptor = library.OaDescriptor;
                // The imported descriptor is passed first and the requested key second.
                ExtLibCompatibility ec = DetermineExtLibCompatibility(oaDescriptor, oaDescriptorAsKey);
                if (ec == ExtLibCompatibility.Compatible)
                {
                    compatibleOaDescriptions.Add(oaDescriptor);
                }
                else if (ec == ExtLibCompatibility.Identical)
                {
                    sameOaDescription = oaDescriptor;
                }
            }
        }

        /// <summary>
        /// <para>Compares two <see cref="Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccOaApplicationDescriptor"/> of extension libraries.</para>
        /// <para>Categorizes the two elements' compatibility as <code>ExtLibCompatibility.Identical</code>,
        ///  <code>ExtLibCompatibility.Compatible</code>, or <code>ExtLibCompatibility.Incompatible</code>.</para>
        /// </summary>
        /// <param name="verA">One OA descriptor.</param>
        /// <param name="verB">Another OA descriptor.</param>
        /// <returns>An <see cref="ExtLibCompatibility"/> element describing the compatibility of <paramref name="verA"/>
        ///  and <paramref name="verB"/>.</returns>
        private static ExtLibCompatibility DetermineExtLibCompatibility(DccOaApplicationDescriptor verA, DccOaApplicationDescriptor verB)
        {
            // Identity requires both equal GUIDs and equal version numbers.
            if (AreExtLibsCompatible(verA, verB) && (LibraryHelpers.CompareDcbExtLibVersionNumbers(verA, verB) == 0))
            {
                return ExtLibCompatibility.Identical;
            }
            else if (AreExtLibsCompatible(verA, verB))
            {
                return ExtLibCompatibility.Compatible;
            }
            else
            {
                return ExtLibCompatibility.Incompatible;
            }
        }

        /// <summary>
        /// <para>Determines compatibility of two different extension library versions.</para>
        /// </summary>
        /// <param name="verA">One OA descriptor.</param>
        /// <param name="verB">Another OA descriptor.</param>
        /// <returns><code>true</code>, if both <paramref name="verA"/> and <paramref name="verB"/> have the same GUID.</returns>
        private static bool AreExtLibsCompatible(DccOaApplicationDescriptor verA, DccOaApplicationDescriptor verB)
        {
            // Compatibility means equal GUIDs only; version numbers are not considered.
            return (verA.Guid == verB.Guid) ? true : false;
        }

        /// <summary>
        /// <para>Returns whether an extension library version is already imported and used somewhere in
        /// any sequences of a given device.</para>
        /// </summary>
        /// <param name="mainNonProgrammableCoreObject">A device's main non-programmable target.</param>
        /// <param name="dcbLibraryVersion">A DCB library version (in the project).</param>
        /// <returns>True, if <paramref name="dcbLibraryVersion"/> is used in any sequence of <paramref name="mainNonProgrammableCoreObject"/>.</returns>
        private static bool IsExtLibVersionAlreadyUsedInPlainChartsOnDevice(Siemens.Automation.ObjectFrame.ICoreObject mainNonProgrammableCoreObject,
            Siemens.Automation.ObjectFrame.ICoreObject dcbLibraryVersion)
        {
            foreach (var libVo in LibraryHelpers.GetBlockVersionObjectsFromDcbLibVersion(dcbLibraryVersion))
            {
                var versionObject = libVo.GetLogicObject<Siemens.Automation.CommonServices.Library.IVersionObject>();
                // HasInstancesInProject short-circuits the search inside the target when the block
                // version has no instances anywhere.
                if ((versionObject.HasInstancesInProject()) &&
                    (versionObject.GetInstancesInside((Siemens.Automation.Basics.Browsing.IBrowsable)mainNonProgrammableCoreObject).Any()))
                {
                    return true;
                }
            }

            // Block usage not found as instances under the target is still searched in the
            // device's know-how-protected charts.
            if (IsExtbLibVersionUsedInKhpCharts(mainNonProgrammableCoreObject, dcbLibraryVersion))
            {
                return true;
            }

            return false;
        }

        private static bool IsExtbLibVersionUsedInKhpCharts(Siemens.Automation.ObjectFrame.ICoreObject mainNonProgrammableCoreObject, Siemens.Automation.ObjectFrame.ICoreObject dcbLibraryVersion)
        {
            var libraryToSearchFor = new ULibrary(dcbLibraryVersion);
            var workingContext = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.GetWorkingContextOfCoreObject(mainNonProgrammableCoreObject);

            var mntData = new UMainNonProgramableTarget(mainNonProgrammableCoreObject);
            // All chart containers of the device owning the target are searched, not only the
            // target itself.
            foreach (var uChartContainer in mntData.GetDevice().GetChartContainers(workingContext))
            {
                foreach (var khpUChart in uChartContainer.RootKhpUCharts)
                {
                    // Grab all the library information that is referenced inside the chart's sequences
                    if (khpUChart.GetChartsLibrariesInfo(true).Any(kvpGuid2OaDesc => kvpGuid2OaDesc.Value == libraryToSearchFor.OaDescriptor))
                    {
                        return true;
                    }
                }//foreach (var khpUChart in uChartContainer.RootKhpUCharts)
            }//foreach (var uChartContainer in mntData.GetDevice().GetChartContainers(workingContext))
            return false;
        }
        #endregion

        #region Private Types
        /// <summary>
        /// A value type: both flags default to false and callers receive a copy.
        /// </summary>
        private struct ExtLibUsageInfo
        {
            internal bool IsUsed
            {
                get;
                set;
            }
            internal bool MissingVersionIsUsed
            {
                get;
                set;
            }
        }
        private enum ExtLibCompatibility
        {
            Incompatible = 0,
            Compatible = 1,
            Identical = 2
        }
        #endregion
    }
}
