/*
 * Collects the controller device items of a project and narrows them to the CPUs that the SPL
 * tests support. GetAvailablePlcCoreObjects first finds the project: either the given browsable
 * itself or its first "Parent". It then gathers controller-target device items from devices linked
 * directly to the project. Next it collects them from every top-level folder whose subtype is
 * "devicegroupfolder", and IterateGroupFolder recurses into nested group folders.
 * FilterSupportedDevices then keeps only the items that pass IsDeviceValid. All members are static
 * and share no state, so calls can be made in any order.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DomainModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.SplInjection.BrowsableSupport;
using Siemens.Automation.Basics;
using Siemens.Welrator.HwConfiguration.Model;
namespace Siemens.Welrator.Testsuite.Common.SplInjection
{
    /// <summary>
    /// Utility Class for providing utilities for SPL module
    /// </summary>
    internal static class ProviderUtility
    {
        /// <summary>
        /// The result lists devices linked directly to the project first, then the contents of
        /// group folders in folder order. If no project core object is found, both queries are
        /// skipped, because a using on a null collection is allowed, and an empty list is returned.
        /// </summary>
        internal static List<ICoreObject> GetAvailablePlcCoreObjects(IBrowsable folderBrowsable)
        {
            if (folderBrowsable == null)
            {
                throw new ArgumentNullException("folderBrowsable");
            }
            List<ICoreObject> availableDevices = new List<ICoreObject>();
            // GetProjectBrowsable looks at most one level up. If that Parent is not an
            // ICoreObject, the "as" cast gives null and the list stays empty.
            ICoreObject projectCoreObject = GetProjectBrowsable(folderBrowsable) as ICoreObject;
            using (ICoreObjectCollection deviceCollection =
                   projectCoreObject?.GetLinkedObjects(
                       ProjectData.Devices,
                       GetLinkedObjectsFlags.EverySuperType | GetLinkedObjectsFlags.EveryVersion))
            {
                if (deviceCollection != null)
                {
                    foreach (ICoreObject device in deviceCollection)
                    {
                        // The controller type is looked up in each device's own context and passed
                        // as a filter. With EverySuperType, only device items of the controller
                        // target type, or of a derived type, are returned.
                        IObjectTypeInfo deviceextendControllerTargetObject = device.Context.Meta.GetObjectType(
                            ControllerTargetData.FullName);
                        using (ICoreObjectCollection
                               Collection = device.GetLinkedObjects(
                                   DeviceData.DeviceItems,
                                   deviceextendControllerTargetObject,
                                   GetLinkedObjectsFlags.EverySuperType | GetLinkedObjectsFlags.EveryVersion))
                        {
                            // The items are copied into the result before the using block disposes
                            // the collection.
                            availableDevices.AddRange(Collection.Cast<ICoreObject>());
                        }
                    }
                }
            }

            using (ICoreObjectCollection folders =
                   projectCoreObject?.GetLinkedObjects(
                       ProjectData.Folders,
                       GetLinkedObjectsFlags.EverySuperType | GetLinkedObjectsFlags.EveryVersion))
            {
                if (folders != null)
                {
                    // Only the project's top-level folders are scanned here; folders nested deeper
                    // are handled by the recursion in IterateGroupFolder. A folder of any other
                    // subtype is skipped together with everything inside it.
                    for (int i = 0; i < folders.Count; i++)
                    {
                        ICoreObject folderCoreObject = folders[i];
                        // The subtype match ignores case, so "DeviceGroupFolder" is accepted as
                        // well as "devicegroupfolder".
                        if (
                            ((ICoreAttributes)folderCoreObject.GetAttributeSet(typeof(ICoreAttributes))).Subtype.Equals(
                                "devicegroupfolder",
                                StringComparison.InvariantCultureIgnoreCase))
                        {
                            availableDevices.AddRange(IterateGroupFolder(folderCoreObject));
                        }
                    }
                }
            }

            return availableDevices;
        }

        /// <summary>
        /// Returns a new list that keeps the input order. A null entry makes IsDeviceValid throw
        /// ArgumentNullException, which stops the whole filter.
        /// </summary>
        internal static List<ICoreObject> FilterSupportedDevices(List<ICoreObject> availablePlc)
        {
            if (availablePlc == null)
            {
                throw new ArgumentNullException("availablePlc");
            }
            List<ICoreObject> supportedDevice = new List<ICoreObject>();
            foreach (ICoreObject device in availablePlc)
            {
                if (IsDeviceValid(device))
                {
                    supportedDevice.Add(device);
                }
            }
            return supportedDevice;
        }

        /// <summary>
        ///     Iterates through the device group folders.
        /// </summary>
        /// <param name="folderCoreObject">The current coreObject.</param>
        /// <returns>List of devices.</returns>
        internal static List<ICoreObject> IterateGroupFolder(ICoreObject folderCoreObject)
        {
            List<ICoreObject> availableDevices = new List<ICoreObject>();
            IObjectTypeInfo devObjectTypeInfo = folderCoreObject.Context.Meta.GetObjectType(DeviceData.FullName);
            IObjectTypeInfo folderObjectTypeInfo = folderCoreObject.Context.Meta.GetObjectType(FolderData.FullName);
            // Only aggregated elements of the device or folder type are requested, so the loop
            // below only needs to tell these two kinds apart.
            ICoreObjectCollection linkedObjects = folderCoreObject.GetLinkedObjects(
                FolderData.AggregatedElements,
                new IObjectTypeInfo[] {
                    devObjectTypeInfo,
                    folderObjectTypeInfo },
                GetLinkedObjectsFlags.EveryVersion | GetLinkedObjectsFlags.EverySuperType);
            if (linkedObjects == null)
            {
                return availableDevices;
            }

            foreach (ICoreObject item in linkedObjects)
            {
                // A device contributes its controller-target device items. A folder is descended
                // into only when its subtype is "devicegroupfolder"; elements of any other kind
                // are ignored.
                if (item.GetObjectType().IsTypeOf(DeviceData.FullName))
                {
                    IObjectTypeInfo plcObjectTypeInfo = item.Context.Meta.GetObjectType(
                        ControllerTargetData.FullName);
                    using (ICoreObjectCollection
                           deviceitems = item.GetLinkedObjects(
                               DeviceData.DeviceItems,
                               plcObjectTypeInfo,
                               GetLinkedObjectsFlags.EverySuperType | GetLinkedObjectsFlags.EveryVersion))
                    {
                        availableDevices.AddRange(from ICoreObject deviceItem in deviceitems select deviceItem);
                    }
                }
                // This is to handle grouped devices in the hierarchy.
                else if (item.GetObjectType().IsTypeOf(FolderData.FullName))
                {
                    if (
                        ((ICoreAttributes)item.GetAttributeSet(typeof(ICoreAttributes))).Subtype.Equals(
                            "devicegroupfolder",
                            StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The recursion depth follows the folder nesting, and the results are
                        // flattened in the order the elements are met.
                        availableDevices.AddRange(IterateGroupFolder(item));
                    }
                }
            }

            return availableDevices;
        }
        /// <summary>
        /// A device qualifies only if it has an IDeviceItemData with a non-empty InvariantTypeName
        /// and an ICoreAttributes set. Its subtype must also be exactly "S71500.CPU" or
        /// "ET200SP.CPU". The later R/H check can only turn a true result into false, never the
        /// other way.
        /// </summary>
        internal static bool IsDeviceValid(ICoreObject device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            bool isValidDevice = false;
            IDeviceItemData deviceItem = (IDeviceItemData)device.GetAttributeSet(
                typeof(IDeviceItemData));

            if (deviceItem == null || String.IsNullOrEmpty(deviceItem.InvariantTypeName))
            {
                return false;
            }

            string deviceName = deviceItem.InvariantTypeName;
            ICoreAttributes attribute = (ICoreAttributes)device.GetAttributeSet(typeof(ICoreAttributes));
            BrowsableFilter blockFilter = new BrowsableFilter();
            if (attribute == null)
            {
                return false;
            }

            // This is an exact, case-sensitive comparison, so "s71500.cpu" does not qualify.
            if (attribute.Subtype == "S71500.CPU" || attribute.Subtype == "ET200SP.CPU")
            {
                // The search text includes a leading space. So "CPU 1516 SIPLUS" is rejected, but
                // a name that starts with "SIPLUS" has no space in front and passes this test.
                if (!deviceName.ToLower(System.Globalization.CultureInfo.InvariantCulture).Contains(
                        " SIPLUS".ToLower(System.Globalization.CultureInfo.InvariantCulture)))
                {
                    isValidDevice = true;
                }
            }

            // The test looks for the letters r or h anywhere in the lowercased name. For example,
            // "CPU 1513R-1 PN" contains "r", so it stays valid only if the block query below finds
            // at least one child.
            if (deviceName.ToLower(System.Globalization.CultureInfo.InvariantCulture).Contains(
                    "R".ToLower(System.Globalization.CultureInfo.InvariantCulture)) ||
                deviceName.ToLower(System.Globalization.CultureInfo.InvariantCulture).Contains(
                    "H".ToLower(System.Globalization.CultureInfo.InvariantCulture)))
            {
                // The device is rejected when GetSupportedBlocks over its "Children" relation
                // returns an empty collection.
                if (blockFilter.GetSupportedBlocks(device as IBrowsable, new[] { "Children" }).Count < 1)
                {
                    isValidDevice = false;
                }
            }
            return isValidDevice;
        }
        /// <summary>
        /// Returns the ClassProjectData.
        /// </summary>
        /// <param name="folderBrowsable">The selected object as the context.</param>
        /// <returns>Returns the project browsable.</returns>
        private static IBrowsable GetProjectBrowsable(IBrowsable folderBrowsable)
        {
            // This is an exact, case-sensitive comparison with the full ProjectData type name.
            if (folderBrowsable.GetBrowsableType().TypeName.Equals("Siemens.Automation.DomainModel.ProjectData"))
            {
                return folderBrowsable;
            }

            // Returns the first "Parent" related object, or null when there is none. Only one
            // level is climbed.
            using (IBrowsableCollection
                   relatedObjects = folderBrowsable.GetRelatedObjects(new[] { "Parent" }))
            {
                return (from IBrowsable browsableItem in relatedObjects select browsableItem).FirstOrDefault();
            }
        }
    }
}
