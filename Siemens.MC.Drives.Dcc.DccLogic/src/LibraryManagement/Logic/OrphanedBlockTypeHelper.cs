using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Helper to account for orphaned block types after update of block library
    /// </summary>
    internal static class OrphanedBlockTypeHelper
    {
        /// <summary>
        /// Only DCC-capable devices are visited. Devices the library does not support are skipped,
        /// and so are devices that are online.
        /// </summary>
        internal static void TryRelinkAnyOrphanedBlockTypes(Siemens.Automation.Basics.IWorkingContext workingContext, Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.ULibrary createdLibraryObject, Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling.DcbLibrary libraryCatalogData)
        {
            IEnumerable<BusinessLogic.ULibraryDcbTypeVersionObject> createdBlockVersionObjects = createdLibraryObject.BlockVersionObjects;

            // Update device by device
            foreach (BusinessLogic.UDevice device in Siemens.MC.Drives.Dcc.Common.Tools.Utilities.GetDevicesInProject(workingContext).Select(core => new BusinessLogic.UDevice(core)).Where(device => device.SupportsDcc))
            {
                bool isDeviceSupportedByLibrary = LibraryHelpers.AssertIsDeviceSupportedByLibrary(workingContext, device, libraryCatalogData).IsOK;
                if (isDeviceSupportedByLibrary && (!device.IsOnline(null)))
                {
                    // Find and account for any orphaned block types
                    TryRelinkOrphanedBlockTypesUnderDevice(workingContext, libraryCatalogData, createdBlockVersionObjects, device);
                }
            }
        }

        private static void TryRelinkOrphanedBlockTypesUnderDevice(Automation.Basics.IWorkingContext workingContext, Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling.DcbLibrary libraryCatalogData, IEnumerable<BusinessLogic.ULibraryDcbTypeVersionObject> createdBlockVersionObjects, BusinessLogic.UDevice device)
        {
            // A device is skipped entirely when one of its protected charts uses another version
            // of the library, so no partial relink happens there.
            if (!CheckKhpChartsIfRelinkIsPossible(workingContext, libraryCatalogData, device))
            {
                return;
            }

            // search for such block types and link them with imported, matching block versions
            foreach (var relinkCandidateBlockType in device.GetChartContainers(workingContext).SelectMany(chartContainer => chartContainer.UBlockTypes).Where(blockType => blockType.ULibrary == null))
            {
                // find matching library block version object, by type name
                BusinessLogic.ULibraryDcbTypeVersionObject mathingVersionObject = createdBlockVersionObjects.FirstOrDefault(importedType => importedType.DcbTypeName.Equals(relinkCandidateBlockType.Name));
                if (mathingVersionObject != null) // if any actually found
                {
                    // Block types without a same-named version object in the new library stay
                    // unlinked.
                    BusinessLogic.OrgUnitResolver.TryUpdateBlockTypeVersionObject(relinkCandidateBlockType, mathingVersionObject.CoreObject, libraryCatalogData, device, workingContext);
                }
            }
        }

        /// <summary>
        /// Returns false as soon as any know-how-protected chart on any drive object references the
        /// same library name with a different version. The query yields a placeholder only to
        /// detect that such an entry exists.
        /// </summary>
        private static bool CheckKhpChartsIfRelinkIsPossible(Automation.Basics.IWorkingContext workingContext, Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling.DcbLibrary libraryCatalogData, BusinessLogic.UDevice device)
        {
            var oaDescriptor = libraryCatalogData.OaDescriptor;

            // There can be only one used "version", because only the protected sequences can exist 
            // in the states "usage" and these share the same data
            foreach (var protectedIndicator in from driveObject in device.DriveObjects from chart in driveObject.GetUCharts(workingContext) where chart.IsChartKnowHowProtected from library in chart.GetChartsLibrariesInfo(false).Values where library.LibraryName == oaDescriptor.LibraryName && library.Version != oaDescriptor.Version select " ")
            {
                // Reached on the first offending protected chart.
                return false;
            }

            return true;
        }
    }
}
