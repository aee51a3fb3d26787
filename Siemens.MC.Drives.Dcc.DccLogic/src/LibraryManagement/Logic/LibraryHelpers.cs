/*
 * Finds library objects in the project's core object model, imports and checks external block
 * library archives, and tests whether a library suits a device. Lookups start at the LibraryData
 * root object and go through type system folders to library type objects, their version objects,
 * and the block version objects linked to them by DcbDependsOn. Import opens the archive and
 * rejects libraries by their ini display name. It then verifies the archive and XML signatures,
 * parses the block XML, and reopens the file to add the text tables. Device checks reload the
 * library when its SD info is missing, then compare supported node type ids and minimum firmware
 * versions. All members are static and share only constant data.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Model;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.UI.Controls;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Result = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Result;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Static helper class to import studio 5 libraries.
    /// </summary>
    internal static class LibraryHelpers
    {
        /// <summary>
        /// The folder name and the wildcard file pattern are combined into the entry name that
        /// ReadSdOaInfoFromArchive extracts from a library archive.
        /// </summary>
        private const string s_SdFolderName = "Sd";
        private const string s_SdFileName = @"*SD000000*.acx";
        /// <summary>
        /// Compared with the Authentication value of the SD info read from older archives. On a
        /// match, VerifyIntegrity requires a valid strong signature on the archive files.
        /// </summary>
        private const uint s_AuthenticationStrong = 2;

        #region Fields

        /// <summary>
        /// Version in which we enforced the signature on the OA library zip file.
        /// </summary>
        private static readonly Version s_VersionIntroducingEnforcedSignature = new Version("5.1.1");

        /// <summary>
        /// Maps node type ids from the SD info to readable device type names for the
        /// unsupported-device message. GetSupportedDeviceTypes prints any id missing here as "ID"
        /// followed by the number. The dictionary is only read.
        /// </summary>
        private static readonly Dictionary<ushort, string> deviceNodeIDAndTypeNamePairs = new()
        {
            { 73, "CU310-2 DP" },
            { 74, "CU310-2 PN" },
            { 70, "CU320-2 DP" },
            { 71, "CU320-2 PN" },
            { 22, "CX32-2" },
            { 80, "D425-2 DP PN" },
            { 81, "D425-2 DP" },
            { 82, "D435-2 DP PN" },
            { 83, "D435-2 DP" },
            { 84, "D445-2 DP PN" },
            { 85, "D455-2 DP PN" },
            { 86, "D410-2 DP" },
            { 87, "D410-2 DP PN" },
            { 88, "SINAMICS S120 Integrated for WELRATOR" }
        };
        #endregion Fields

        #region Methods

        /// <summary>
        /// Scans the context's root objects in order and returns the first whose object type id
        /// equals LibraryData.TypeId. With no match it throws InstanceNotFoundException instead of
        /// returning null, so GetDcbLibraryTypesFolder and everything built on it throw in that
        /// case.
        /// </summary>
        internal static ICoreObject GetLibraryData(ICoreContext coreContext)
        {
            foreach (ICoreObject rootObject in coreContext.RootObjects)
            {
                if (rootObject.GetObjectType().Id == LibraryData.TypeId)
                {
                    return rootObject;
                }
            }
            throw new InstanceNotFoundException();
        }

        /// <summary>
        /// Returns the first found TypeSystemFolder with the subtype "LibraryTypeSystemFolder" under the <paramref name="libraryData"/>
        /// </summary>
        /// <param name="libraryData"></param>
        /// <returns></returns>
        internal static ICoreObject GetLibraryTypeSystemFolder(ICoreObject libraryData)
        {
            Argument.VerifyNotNull(libraryData, nameof(libraryData));
            // The folder collection is disposed by the using block even when a match returns
            // early. Subtypes are compared by exact string equality, and a library without such a
            // folder raises InstanceNotFoundException.
            using (ICoreObjectCollection typeSystemFolders = libraryData.GetLinkedObjects(FolderParentData.Folders, (GetLinkedObjectsFlags)3))
            {
                foreach (ICoreObject typeSystemFolder in typeSystemFolders)
                {
                    ICoreAttributes attrs = (ICoreAttributes)typeSystemFolder.GetAttributeSet(typeof(ICoreAttributes));
                    if ("LibraryTypeSystemFolder".Equals(attrs.Subtype))
                    {
                        return typeSystemFolder;
                    }
                }
            }
            throw new InstanceNotFoundException();
        }

        /// <summary>
        /// Returns the TypeSystemFolder with the subtype "LibrarySystemTypeSystemFolder" under the <paramref name="libraryData"/>
        /// </summary>
        /// <param name="libraryData"></param>
        /// <returns></returns>
        internal static ICoreObject GetLibrarySystemTypeSystemFolder(ICoreObject libraryData)
        {
            Argument.VerifyNotNull(libraryData, nameof(libraryData));
            ICoreObject librarySystemTypeSystemFolder = null;
            // Unlike the search above, this loop does not stop at a match. If several folders
            // carry this subtype the last one is kept, and if none does the method returns null
            // rather than throwing, which CollectAllDcbLibraryTypesInProject relies on.
            using (ICoreObjectCollection typeSystemFolders = libraryData.GetLinkedObjects(FolderParentData.Folders, (GetLinkedObjectsFlags)3))
            {
                foreach (ICoreObject typeSystemFolder in typeSystemFolders)
                {
                    ICoreAttributes attrs = (ICoreAttributes)typeSystemFolder.GetAttributeSet(typeof(ICoreAttributes));
                    if ("LibrarySystemTypeSystemFolder".Equals(attrs.Subtype))
                    {
                        librarySystemTypeSystemFolder = typeSystemFolder;
                    }
                }
            }
            return librarySystemTypeSystemFolder;
        }

        /// <summary>
        /// Delegates to the recursive depth-first folder search, so the match may sit at any depth
        /// below the type system folder. Null means no folder of that name exists there.
        /// </summary>
        internal static ICoreObject GetLibraryFolder(ICoreObject typeSystemFolder, string libraryName) =>
             FindMatchingFolderInFolderStructure(typeSystemFolder, libraryName);

        /// <summary>
        /// Returns a core object of the dcb library version from a given object that stores a path to it.
        /// </summary>
        /// <param name="coreObject">actual core object</param>
        /// <returns>
        /// If core object is DcbBlockInstanceObject, a DcbLibObject that the DcbBlockInstanceObject points to, or null otherwise.
        /// Core object will return null for any other types.
        /// </returns>
        internal static ICoreObject GetDcbLibraryVersionObject(this ICoreObject coreObject)
        {
            Argument.VerifyNotNull(coreObject, nameof(coreObject));

            ICoreObject blockVersionObject = coreObject;

            // A library version object is already the answer and is returned before any link is
            // followed.
            if (coreObject.GetObjectType().Id == DcbLibraryVersionObjectData.TypeId)
            {
                return coreObject;
            }

            // Block instances resolve to their block version through IsInstanceOf, and block types
            // to their default version. An object of any other type is treated as a block version
            // itself.
            if (coreObject.GetObjectType().Id == DcbBlockInstanceObjectData.TypeId)
            {
                blockVersionObject = coreObject.GetLinkedObject(DcbBlockInstanceObjectData.IsInstanceOf);
            }
            else if (coreObject.GetObjectType().Id == DcbBlockTypeObjectData.TypeId)
            {
                blockVersionObject = GetDefaultBlockVersionObject(coreObject);
            }

            // The null-conditional covers a missing IsInstanceOf link or a missing default
            // version. Only exactly one DcbDependsOn link gives a result; zero or several links
            // give null.
            using (ICoreObjectCollection coreObjects = blockVersionObject?.GetLinkedObjects(DcbBlockVersionObjectData.DcbDependsOn))
            {
                if (coreObjects is not null && coreObjects.Count == 1)
                {
                    return coreObjects[0];
                }
            }

            return null;
        }
        /// <summary>
        /// Returns the used library from given <see cref="ICoreObject"/>
        /// </summary>
        /// <param name="coreObject">Namely DcbVersionLibObject or DcbBlockInstanceObject</param>
        /// <returns></returns>
        internal static ICoreObject GetDcbLibraryTypeObject(ICoreObject coreObject)
        {
            Argument.VerifyNotNull(coreObject, nameof(coreObject));

            ICoreObject libraryVersionObject = coreObject;
            // A library version object is used directly. Anything else goes through
            // GetDcbLibraryVersionObject, and a null there makes this method return null through
            // the null-conditional on the type link.
            if (coreObject.GetObjectType().Id != DcbLibraryVersionObjectData.TypeId)
            {
                libraryVersionObject = GetDcbLibraryVersionObject(coreObject);
            }

            return libraryVersionObject?.GetLinkedObject(DcbLibraryVersionObjectData.VersionObjectToTypeObject);
        }

        /// <summary>
        /// Gets the block version object of the provided <paramref name="blockInstanceObject"/>.
        /// </summary>
        /// <param name="blockInstanceObject"></param>
        /// <returns></returns>
        internal static ICoreObject GetBlockVersionObject(ICoreObject blockInstanceObject)
        {
            Argument.VerifyNotNull(blockInstanceObject, nameof(blockInstanceObject));
            // Any other object type fails this verification, so block types and version objects
            // must not be passed here; use GetDcbLibraryVersionObject for those.
            Argument.VerifyTrue(blockInstanceObject.GetObjectType().Id == DcbBlockInstanceObjectData.TypeId, "Wrong type, it must be DcbBlockInstanceObjectData");
            return blockInstanceObject.GetLinkedObject(DcbBlockInstanceObjectData.IsInstanceOf);
        }

        /// <summary>
        /// Returns all used dcb library versions for a given object. This is the library version objects
        /// of all block instances in all non-programmable plain-drive object charts of the device (runs over all
        /// non-programmable drive objects) and all dcb library versions in dcc chart container data, independent of fw version check result.
        /// The expected core object types currently are DccLogicProgram or dcblib_SINAMICS_S120_General_000400 CoreObjects.
        /// </summary>
        /// <param name="coreObject">a core object for which the dcb libraries at the dcc chart container will be looked up and returned</param>
        /// <returns>a collection of DcbLibraryVersion core objects</returns>
        internal static IEnumerable<ICoreObject> GetUsedDcbLibraryVersionObjects(ICoreObject coreObject)
        {
            // A HashSet collects the results, so a library version used by both plain and
            // protected charts appears only once.
            HashSet<ICoreObject> libraryVersionObjects = new HashSet<ICoreObject>();

            UDriveObject driveObject = new UDriveObject(coreObject);
            // Plain charts are found through the block type container of the device's main
            // non-programmable target. A device without a container adds nothing from this side.
            ICoreObject blockContainer = driveObject.UDevice.MainNonProgramableTarget.DcbBlockContainer;

            if (blockContainer != null)
            {
                libraryVersionObjects.UnionWith(GetDcbLibraryVersionObjectsUsedByPlainCharts(blockContainer));
            }

            IWorkingContext context = Utilities.GetWorkingContextOfCoreObject(coreObject);
            UChartContainer uChartContainer = driveObject.GetUResource(context);
            ICoreObject dccChartContainerData = driveObject.DccChartContainerData;

            // Protected charts are only examined when both the chart container resource for the
            // working context and the chart container data exist for the drive object.
            if (uChartContainer != null && dccChartContainerData != null)
            {
                libraryVersionObjects.UnionWith(GetDcbLibraryVersionObjectsUsedByProtectedCharts(uChartContainer, dccChartContainerData));
            }

            return libraryVersionObjects;
        }

        /// <summary>
        /// Gets all block instances of a device that are placed, but do not have a linked resource/chart.
        /// This happens when a DccChart gets deleted but the underlying device was in an unavailable state.
        /// </summary>
        internal static List<ICoreObject> GetUnusedDcbLibraryInstanceObjects(UDriveObject driveObject)
        {
            // Collects the block type objects themselves, not instance objects. A type counts when
            // its LinkableObjects collection exists and is empty. CleanupUnusedInstanceObjects
            // deletes exactly these objects.
            List<ICoreObject> unusedInstances = new List<ICoreObject>();

            ICoreObject blockContainer = driveObject.UDevice.MainNonProgramableTarget.DcbBlockContainer;
            if (blockContainer != null)
            {
                using (ICoreObjectCollection blockTypes = blockContainer.GetLinkedObjects(DcbBlockTypeContainerData.DcbBlockTypes))
                {
                    foreach (ICoreObject blockType in blockTypes)
                    {
                        using (ICoreObjectCollection blockInstances = blockType.GetLinkedObjects(ExternalObjectData.LinkableObjects))
                        {
                            // A null collection is skipped just like a non-empty one, so only a
                            // present but empty collection marks the type as unused.
                            if (blockInstances is not null && blockInstances.Count == 0)
                            {
                                unusedInstances.Add(blockType);
                            }
                        }
                    }
                }
            }

            return unusedInstances;
        }

        /// <summary>
        /// Get the default DcbLibObject of the CoreObject whose attributeSet contains an icoreddcobjecttype
        /// </summary>
        /// <param name="blockTypeObject">CoreObject with an icoreddcobjecttype attributeSet, dcb block type external object</param>
        /// <returns>DcbLibObj if one exists</returns>
        internal static ICoreObject GetDefaultBlockVersionObject(this ICoreObject blockTypeObject)
        {
            // Returns null when the object offers no ITypeObject service or when
            // TryGetDefaultVersion leaves the out value null. The bool result of
            // TryGetDefaultVersion is not inspected.
            ITypeObject typeObject = blockTypeObject.GetService<ITypeObject>();

            IVersionObject versionObject = null;

            typeObject?.TryGetDefaultVersion(out versionObject);

            return versionObject?.CoreObject;
        }

        /// <summary>
        /// Returns the concrete DcbLibObject in the dcbdependson relationship that exists between the
        /// dcblibobject and the target plain/protected device.
        /// </summary>
        /// <param name="blockVersionObject">Blockversion CoreObject, either an plain drive/protected drive/or a block type </param>
        /// <param name="device">The device the library is used on</param>
        /// <returns></returns>
        internal static ICoreObject GetUsedLibraryVersionObject(ICoreObject blockVersionObject, UDevice device)
        {
            // Resolves the library version the object depends on and wraps it in ULibrary to reach
            // its library type. It then asks which version of that type is in use on the device,
            // which can differ from the version the object points to. The result is that version's
            // core object, or null when no version is in use.
            IULibraryVersionObject uLibraryVersionObject = GetVersionOfLibraryUsedOnDevice(((IULibraryVersionObject)new ULibrary(GetDcbLibraryVersionObject(blockVersionObject))).LibraryTypeObject, device);
            if (uLibraryVersionObject == null)
            {
                return null;
            }

            return ((ULibrary)uLibraryVersionObject).LibraryCoreObject;
        }

        /// <summary>
        /// Get version object that is used on the device.
        /// </summary>
        /// <param name="libraryTypeObject">The library type object.</param>
        /// <param name="device">The target device.</param>
        /// <returns>The <see cref="IULibraryVersionObject"/> that is used.</returns>
        internal static IULibraryVersionObject GetVersionOfLibraryUsedOnDevice(IULibraryTypeObject libraryTypeObject, UDevice device)
        {
            // The target core object is cast to IBrowsable so that instance searches stay within
            // this device.
            IBrowsable deviceBrowsable = (IBrowsable)device.MainNonProgramableTarget.CoreObject;

            IWorkingContext workingContext = device.Device.GetWorkingContextOfCoreObject();
            // All root charts of all chart containers of the device are collected once before the
            // loops, because every block type version checks them again.
            List<UChart> allCharts = device.GetChartContainers(workingContext)
                .SelectMany(chartContainer => chartContainer.RootKhpUCharts)
                .ToList();

            // Versions are tried in the order GetVersionObjects yields them, and the first one in
            // use wins.
            foreach (IULibraryVersionObject libraryVersionObject in libraryTypeObject.GetVersionObjects())
            {
                foreach (IULibraryDcbTypeVersionObject dcbTypeVersionObject in libraryVersionObject.GetDefinedDcbTypeVerObjects())
                {
                    IVersionObject blockVersionObject = dcbTypeVersionObject.VersionObject;
                    // A version counts as in use when one of its block versions has instances in
                    // the project and at least one of them sits inside this device's target.
                    if (blockVersionObject.HasInstancesInProject() && blockVersionObject.GetInstancesInside(deviceBrowsable).Any())
                    {
                        return libraryVersionObject;
                    }

                    // A version also counts as in use when any root chart lists its OA descriptor
                    // GUID among its libraries. This test sits inside the inner loop, so a version
                    // that defines no block type versions is never returned, even if a chart
                    // references it.
                    if (allCharts.Any(chart => chart.GetChartsLibrariesInfo(true).ContainsKey(libraryVersionObject.OaDescriptor.Guid)))
                    {
                        return libraryVersionObject;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the imported library version matching the descriptor's library name and version
        /// numbers. It returns the first block version depending on it whose DcbName equals the
        /// block type name, or null if either step finds nothing.
        /// </summary>
        internal static ICoreObject GetBlockVersionObject(DccOaApplicationDescriptor libDescr, string blockTypeName, ICoreObject anyCoreObject)
        {
            ICoreObject libVersion = GetDcbLibraryVersionObject(anyCoreObject, libDescr);
            if (libVersion != null)
            {
                using (ICoreObjectCollection blockVersions = libVersion.GetLinkedObjects(DcbLibraryVersionObjectData.DcbDependsOnInverse))
                {
                    foreach (ICoreObject blockVersion in blockVersions)
                    {
                        IDcbBlockAttributeSet attrSet = (IDcbBlockAttributeSet)blockVersion.GetAttributeSet(typeof(IDcbBlockAttributeSet));
                        if (attrSet.DcbName == blockTypeName)
                        {
                            return blockVersion;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the root system directory of the dcb library files on disk.
        /// </summary>
        /// <returns>File path</returns>
        internal static DirectoryInfo GetSystemRootDirectoryOfLibraryFiles()
        {
            // Combines the base directory from Utilities with a fixed relative path ending in Dcc.
            // The DirectoryInfo is returned whether or not that directory exists.
            String tiaDirectory = Utilities.GetTiaDirectory();
            String filePath = Path.Combine(@"Data\Startdrive\FW\OA\", "Dcc");
            return new DirectoryInfo(Path.Combine(tiaDirectory, filePath));
        }

        internal static string GetBlockTypeDescriptionXmlFileName(DirectoryInfo extrasDirectory)
        {
            if (extrasDirectory == null)
            {
                return null;
            }

            // For each .ini file, checks for an .xml file with the same base name in the same
            // folder; for example, Lib.ini with Lib.xml beside it yields the full path of Lib.xml.
            // The first pair in GetFiles order wins, and no pair or a null directory gives null.
            foreach (FileInfo subfile in extrasDirectory.GetFiles("*.ini"))
            {
                FileInfo potentialExtraFile = new FileInfo(Path.ChangeExtension(subfile.FullName, "xml"));
                if (potentialExtraFile.Exists)
                {
                    return potentialExtraFile.FullName;
                }
            }

            return null;
        }
        internal static string GetFormattedVersionString(DccOaApplicationDescriptor oaDescriptor)
        {
            // Only major, minor and service pack are shown. The hotfix and interface versions of
            // the descriptor are left out.
            return GetFormattedVersionString(oaDescriptor.MajorVersion, oaDescriptor.MinorVersion, oaDescriptor.ServicePackVersion);
        }

        internal static string GetFormattedVersionString(byte majorVersion, byte minorVersion, byte servicePackVersion)
        {
            // Produces "V major.minor.servicepack", for example 5, 1, 2 gives "V 5.1.2".
            return string.Format("V {0}.{1}.{2}", majorVersion, minorVersion, servicePackVersion);
        }

        internal static string GetFormattedVersionStringWithUnknownSP(byte majorVersion, byte minorVersion)
        {
            // Shows X in place of the service pack, for example 5 and 1 give "V 5.1.X".
            return string.Format("V {0}.{1}.X", majorVersion, minorVersion);
        }

        internal static DcbPin GetDcbPinType(InternalModel.InternalObjects.ChartContainer container, PinIdentifier pinIdentifier)
        {
            // Returns null when the block identifier matches no block in the container. Otherwise
            // it resolves the block's type through the catalog and returns the pin with the
            // matching id, or null when the type has no such pin.
            var block = InternalModelNavigation.GetBlock(container, pinIdentifier.BlockIdentifier);

            if (block == null)
            {
                return null;
            }

            return GetDcbBlockType(block.BlockType).Pins
                .FirstOrDefault(pin => pin.Id == pinIdentifier.PinId);
        }

        internal static DcbType GetDcbBlockType(InternalModel.InternalObjects.BlockType blockType)
        {
            // The library is found by the block type's library GUID in DcbTypeCatalog, then the
            // type by name. The lookup result is used directly, so the library must be known to
            // the catalog.
            return DcbTypeCatalog.FindLibraryByGuid(blockType.Library.Guid).GetDcbType(blockType.Name);
        }

        internal static void DecryptFilesInDirectory(string directoryPath)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);
            foreach (FileInfo fileInfo in directoryInfo.GetFiles())
            {
                // The extension is lowercased with DccCultureInfo before comparing, so ".MPK"
                // matches as well.
                if (fileInfo.Extension.ToLower(DccConstants.DccCultureInfo) == ".mpk")
                {
                    // First decrypt, then delete the encrypted file
                    MpkHelper.DecryptMpkToDirectory(fileInfo.FullName, fileInfo.Directory.FullName);
                    // The encrypted file is deleted only after DecryptMpkToDirectory returns. If
                    // decryption throws, the .mpk stays and the rest of the walk stops.
                    File.Delete(fileInfo.FullName);
                }
            }

            // Decrypt all files in sub directories
            foreach (DirectoryInfo subDirectoryInfo in directoryInfo.GetDirectories())
            {
                // Subdirectories are listed after the file loop, so directories created by
                // decryption are visited too. New .mpk files written into the current folder are
                // not, because GetFiles was already taken.
                DecryptFilesInDirectory(subDirectoryInfo.FullName);
            }
        }

        internal static bool IsLibraryImported(ICoreObject folderObject, DccOaApplicationDescriptor oaDescriptor)
        {
            // Looks only at the direct aggregated elements of the folder, and only at library type
            // objects whose name equals the descriptor's library name.
            using (var objects = folderObject.GetLinkedObjects(FolderData.AggregatedElements))
            {
                foreach (ICoreObject obj in objects)
                {
                    if (obj.GetObjectType().Id != DcbLibraryTypeObjectData.TypeId)
                    {
                        continue;
                    }

                    var attrs = (ICoreAttributes)obj.GetAttributeSet(typeof(ICoreAttributes));

                    if (attrs.Name != oaDescriptor.LibraryName)
                    {
                        continue;
                    }
                    using (var verObjs = obj.GetLinkedObjects(DcbLibraryTypeObjectData.TypeObjectToVersionObject))
                    {
                        foreach (ICoreObject verObj in verObjs)
                        {
                            IVersionInfo verInfo = (IVersionInfo)verObj.GetAttributeSet(typeof(IVersionInfo));

                            // Build is compared with the service pack and the hotfix is ignored,
                            // so an imported 5.1.2 matches a 5.1.2 descriptor with any hotfix.
                            if (verInfo.Version.Major == oaDescriptor.MajorVersion &&
                                verInfo.Version.Minor == oaDescriptor.MinorVersion &&
                                verInfo.Version.Build == oaDescriptor.ServicePackVersion)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        internal static SinamicsResult IsDeviceSupportedByLibrary(DcbLibrary library, UDevice device, IWorkingContext workingContext)
        {
            // Standard libraries are always accepted. Only other libraries go through the device
            // type and firmware checks.
            return library.OaDescriptor.IsStandardLibrary ? SinamicsResult.Ok : AssertIsDeviceSupportedByLibrary(workingContext, device, library);
        }

        internal static SinamicsResult AssertIsDeviceSupportedByLibrary(IWorkingContext workingContext, UDevice device, DcbLibrary dcbLibrary)
        {
            // concrete block instances to handle are not present yet, so SdOaInfo is null due to lazy loading issues
            if (dcbLibrary.SdOaInfo == null || !dcbLibrary.DcbFolders.Any())
            {
                // The library is replaced by the provider's found or freshly loaded instance for
                // the same descriptor. A null from the provider makes the check fail with
                // OperationNotSupported.
                dcbLibrary = ExtensionDcbLibraryProvider.Instance.FindOrLoadDcbExtensionLibraryByOaDescriptor(device.Device, dcbLibrary.OaDescriptor);
            }

            if (dcbLibrary == null)
            {
                return SinamicsResult.OperationNotSupported;
            }

            var oaDescriptor = dcbLibrary.OaDescriptor;

            #region Device type check

            ushort nodeTypeId;

            // The device type check runs first. When it fails, the message lists every device type
            // the library's SD info declares.
            if (!IsDeviceTypeSupportedByLibrary(workingContext, device.Device, dcbLibrary, out nodeTypeId))
            {
                return new SinamicsResult(SinamicsResultCode.Error_DcbLibNotSupportedOnDevice, oaDescriptor.DisplayName, GetFormattedVersionString(oaDescriptor), GetSupportedDeviceTypes(dcbLibrary));
            }

            #endregion Device type check

            #region Device version check

            Version minimumExpectedFwVersion;
            // This compares the extension library's minimum firmware with the standard library's
            // minimum for the control unit, not with the device itself. The device firmware is
            // consulted only to pick the message.
            if (!IsDeviceFirmwareVersionSupportedByLibrary(workingContext, device, dcbLibrary, out minimumExpectedFwVersion))
            {
                // Check if FW version is unknown
                var deviceFirmwareVersion = device.GetFirmwareVersion(workingContext);
                // With unknown device firmware, or firmware already at or above the library
                // minimum, the generic error is used. Only firmware below the minimum names it: a
                // minimum of 5.2.0 with a device at 5.1.0 gives the firmware error, and a device
                // at 5.3.0 gives the generic one.
                if (deviceFirmwareVersion == null || deviceFirmwareVersion >= minimumExpectedFwVersion)
                {
                    return new SinamicsResult(SinamicsResultCode.Error_ExtLibraryNotSupportedOnDeviceGeneric, oaDescriptor.DisplayName, GetFormattedVersionString(oaDescriptor));
                }
                else
                {
                    return new SinamicsResult(SinamicsResultCode.Error_ExtLibraryNotSupportedOnFwVersion, oaDescriptor.DisplayName, GetFormattedVersionString(oaDescriptor), minimumExpectedFwVersion.ToString());
                }
            }

            #endregion Device version check

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Imports an archive file into a DcbLibrary. The out library is null on every check that
        /// returns before parsing. The parser's library is assigned before its result is checked,
        /// so a parser error can come back with a non-null library.
        /// </summary>
        internal static SinamicsResult LoadStudioLibrary(string archiveFilePath, IWorkingContext workingContext, out DcbLibrary library, bool silent)
        {
            library = null;
            DcbLibraryIniFile iniFile;

            try
            {
                // The file is opened read-only with shared read access. An IOException anywhere in
                // this block, including during parsing, becomes a FileAccess error carrying the
                // path.
                using (FileStream libFileStream = File.Open(archiveFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (Stream libEntryZip = DcbLibraryArchiveTools.UnzipLibraryZip(libFileStream, out iniFile))
                    {
                        // The unzip must yield both the inner library stream and the ini file,
                        // otherwise the archive counts as unparsable.
                        if (libEntryZip == null || iniFile == null)
                        {
                            return new SinamicsResult(SinamicsResultCode.LibraryImport_Error_CouldNotParseStudioLib);
                        }

                        if (iniFile.DisplayName == null)
                        {
                            return new SinamicsResult(SinamicsResultCode.LibraryImport_Error_UnsupportedLibraryType);
                        }

                        // A display name with the standard library prefix is refused because that
                        // library is already available. A name containing the second marker is
                        // refused as unsupported. Both tests are case-sensitive.
                        if (iniFile.DisplayName.StartsWith("dcblib_SINAMICS_"))
                        {
                            return new SinamicsResult(SinamicsResultCode.LibraryImport_Error_StandardLibAlreadyAvailable);
                        }

                        if (iniFile.DisplayName.Contains("_SIMOTION_"))
                        {
                            return new SinamicsResult(SinamicsResultCode.LibraryImport_Error_UnsupportedLibraryType);
                        }

                        // The archive-level integrity check comes before the inner signature check
                        // and may prompt the user. Its failure result is passed back unchanged.
                        SinamicsResult integrityVerificationResult = VerifyIntegrity(workingContext, iniFile, libFileStream, silent);
                        if (!integrityVerificationResult.IsOK)
                        {
                            return integrityVerificationResult;
                        }

                        // Then XmlSigner checks the signature on the inner library stream, and an
                        // invalid signature yields InvalidHash.
                        if (!new XmlSigner(libEntryZip, string.Empty).IsSignatureValid())
                        {
                            return new SinamicsResult(SinamicsResultCode.LibraryImport_Error_InvalidHash);
                        }
                        // Parsed as a non-standard library, using the major and minor version and
                        // OA name from the ini file.
                        DcbLibraryParser libraryParser = new(libEntryZip, isStandardLibrary: false, iniFile.MajorVersion, iniFile.MinorVersion, iniFile.OaName);
                        library = libraryParser.DcbLibrary;

                        // Only the three listed parser results are errors. Any other result falls
                        // through, and the text tables are loaded.
                        switch (libraryParser.Result)
                        {
                            case DcbParserResult.InvalidLibrary:
                                return new SinamicsResult(SinamicsResultCode.LibraryImport_Error_CouldNotParseStudioLib);

                            case DcbParserResult.TooManyGenerics:
                                // The limit in the message is the parser's static generic pin
                                // limit; the pin limit case below uses the overall pin limit the
                                // same way.
                                return new SinamicsResult(SinamicsResultCode.LibraryImport_Ext_Generic_LimitError, DcbLibraryParser.GenericPinLimit.ToString());

                            case DcbParserResult.TooManyPins:
                                return new SinamicsResult(SinamicsResultCode.LibraryImport_Ext_Pin_LimitError, DcbLibraryParser.OverallPinLimit.ToString());
                        }
                    }
                }
            }
            catch (IOException)
            {
                return new SinamicsResult(SinamicsResultCode.LibraryImport_Error_FileAccess, archiveFilePath);
            }

            // Loading text tables are only needed for error messages that will only be displayed on a project that uses this new library (not the importing project)
            using (FileStream libFileStream = File.Open(archiveFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The archive is opened a second time because the first stream was disposed when
                // the try block ended. An IOException raised here is not caught by the handler
                // above.
                LoadTextTables(iniFile, libFileStream, library);
            }

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Archives whose ini firmware version is 5.1.1 or higher always need a valid strong
        /// signature. For older ones the user confirms first, unless silent is set, and the SD info
        /// read from the archive then decides. For example, FwVersion 5.1.0 shows the prompt, and
        /// any answer other than Yes returns UserAborted.
        /// </summary>
        private static SinamicsResult VerifyIntegrity(IWorkingContext workingContext, DcbLibraryIniFile iniFile, FileStream archiveStream, bool silent)
        {
            var enforceStrongSignature = false;
            if (iniFile.FwVersion >= s_VersionIntroducingEnforcedSignature)
            {
                enforceStrongSignature = true;
            }
            else
            {
                if (!silent)
                {
                    var messageResult = ConfirmImportInMessageBox();
                    if (messageResult.MessageBoxDialogResult != MessageBoxDialogResult.Yes)
                    {
                        return new SinamicsResult(SinamicsResultCode.LibraryImport_Error_UserAborted);
                    }
                }

                // Check if this is a GF (strong signature) library

                IDccOaSdInfo oaSdInfo = ReadSdOaInfoFromArchive(workingContext, archiveStream);

                // An older archive without a readable SD entry counts as unparsable, even in
                // silent mode.
                if (oaSdInfo == null)
                {
                    return new SinamicsResult(SinamicsResultCode.LibraryImport_Error_CouldNotParseStudioLib);
                }

                enforceStrongSignature = oaSdInfo.Authentication == s_AuthenticationStrong;
            }

            // Without enforcement, no file signature check happens here. With it,
            // DcbLibSignatureChecker checks the files streamed from the archive, and a failure
            // yields IntegrityCheckFailed.
            if (enforceStrongSignature && !DcbLibSignatureChecker.IsStudioSignatureValidOnFiles(archiveStream.StreamFilesToSignatureCheck()))
            {
                return new SinamicsResult(SinamicsResultCode.LibraryImport_Error_IntegrityCheckFailed);
            }

            return SinamicsResult.Ok;
        }

        private static MessageResult ConfirmImportInMessageBox()
        {
            // Yes/No question built from the import resource texts, with the second button, No, as
            // the default.
            return MessageBox.Show(
                    LibraryImportResource.VersionNot52_CoreText,
                    LibraryImportResource.VersionNot52_MessageText,
                    LibraryImportResource.VersionNot52_Caption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    System.Windows.Forms.MessageBoxDefaultButton.Button2);
        }

        internal static DcbLibrary LoadStudioLibrary(ICoreObject anyCoreObject, DccOaApplicationDescriptor oaDescriptor)
        {
            // Finds the imported version object by library name and version numbers. Returns null
            // when that version is not imported, otherwise loads the library from the version's
            // stored zip.
            ICoreObject libObj = GetDcbLibraryVersionObject(anyCoreObject, oaDescriptor);
            if (libObj == null)
            {
                return null;
            }
            return LoadStudioLibrary(libObj);
        }

        private static DcbLibrary LoadStudioLibrary(ICoreObject coreObject)
        {
            Argument.VerifyNotNull(coreObject, nameof(coreObject));

            // For a version object this returns it unchanged; a block object resolves to its
            // single library dependency.
            var libVersionObject = GetDcbLibraryVersionObject(coreObject);
            if (libVersionObject == null)
            {
                return null;
            }

            var uLibrary = new ULibrary(libVersionObject);
            return LoadExtensionLibrary(uLibrary);
        }

        internal static DcbLibrary LoadExtensionLibrary(ULibrary library) =>
            GetStudioLibraryWithSdOaInfo(library.DcbZipFile, library.LibraryCoreObject);

        private static DcbLibrary GetStudioLibraryWithSdOaInfo(CoreBlob dcbZipFile, ICoreObject anyCoreObjectForContext)
        {
            try
            {
                // The blob is copied into one MemoryStream that is read twice: first for the block
                // XML and text tables, then for the SD info. Only IOException yields null; other
                // exceptions propagate.
                MemoryStream archiveStream = new MemoryStream(dcbZipFile.ReadToArray());
                DcbLibrary library = PopulateDcbFamiliesFromXml(archiveStream);
                LoadSdOaInfo(Utilities.GetWorkingContextOfCoreObject(anyCoreObjectForContext), archiveStream, library);
                return library;
            }
            catch (IOException)
            {
                return null;
            }
        }

        internal static DcbLibrary GetLibraryByOaDescriptor(UChartContainer chartContainer, DccOaApplicationDescriptor oaDescriptor)
        {
            // Standard libraries come from the chart container's type catalog, extension libraries
            // from the shared provider, keyed by the descriptor.
            return oaDescriptor.IsStandardLibrary ? chartContainer.DcbTypeCatalog.StandardLibrary : ExtensionDcbLibraryProvider.Instance.FindOrLoadDcbExtensionLibraryByOaDescriptor(chartContainer.DriveObject.CoreObject, oaDescriptor);
        }

        private static void LoadTextTables(DcbLibraryIniFile iniFile, Stream archiveStream, DcbLibrary library)
        {
            // For each supported language suffix, the suffix goes between the base name and the
            // extension of the library XML file name, so suffix S turns Lib.xml into LibS.xml.
            // Files not found in the archive are skipped.
            foreach (string suffix in DcbTextTable.SupportedLanguageSuffixes)
            {
                // Dot is already included in GetExtension
                string textFile = Path.GetFileNameWithoutExtension(iniFile.LibXmlFileName) + suffix + Path.GetExtension(iniFile.LibXmlFileName);
                Stream textFileStream = DcbLibraryArchiveTools.UnzipSingleFile(archiveStream, textFile);
                if (textFileStream != null)
                {
                    var textTable = DcbTextTableReader.LoadTextTable(textFileStream);
                    library.DcbTextTable.AddTextTable(suffix, textTable);
                }
            }
        }

        internal static bool GetPinInformation(string pinName, string blockTypeName, DcbLibrary dcbLibrary, out DccDataType pinDataType, out string pinDefaultValue, out uint pinId)
        {
            // On a miss the out values are BOOL, null and 0 and the method returns false, so
            // callers must check the result before using them.
            DcbPin pin = GetDcbPin(dcbLibrary, blockTypeName, pinName);
            if (pin == null)
            {
                pinDataType = DccDataType.BOOL;
                pinDefaultValue = null;
                pinId = 0;
                return false;
            }

            pinDataType = pin.DccDataType;
            pinDefaultValue = pin.DefaultValue;
            pinId = pin.Id;

            return true;
        }

        internal static DcbType GetDcbType(DcbLibrary library, string blockTypeName)
        {
            // Linear search over all folders and their block types. The first exact name match
            // wins, and no match gives null.
            foreach (DcbFolder folder in library.DcbFolders)
            {
                foreach (DcbType type in folder.BlockTypes)
                {
                    if (type.Name == blockTypeName)
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        internal static IEsResult CheckAndGetLocalBlockVersionObject(IWorkingContext workingContext, ref ICoreObject blockVersionObject, IDomainObject declaration, string dcbName)
        {
            //For Declarations inside FBs/DBs to ChartContainer the spP lib (blockVersionObject) may be in a different Persistence they partitions of the same project,
            //than those for Declarations within OBs (ChartContainerFolder). So, we expect a ChartContainer as top parent.
            ICoreObject DeclarationCO = declaration.MapToCoreObject();

            // A block version in the same persistence as the declaration is kept, and the method
            // returns Ok with the reference untouched.
            if (!blockVersionObject.IsInTheSamePersistence(DeclarationCO))
            {
                // Otherwise the referenced library is resolved, and the declaration's parent is
                // wrapped as the chart container, which the existing comment above expects.
                var uLib = new ULibrary(LibraryHelpers.GetDcbLibraryVersionObject(blockVersionObject));
                var uChartContainer = new UChartContainer(declaration.GetParent());

                DccOaApplicationDescriptor prefLib;
                // Availability is determined for the device of that container with interface
                // compatibility checked, and the preferred library descriptor comes back in
                // prefLib.
                switch (LibraryAvailabilityChecker.DetermineExtensionLibraryAvailability(uChartContainer.DriveObject.UDevice, uLib.OaDescriptor, out prefLib, checkInterfaceCompatibility: true))
                {
                    case LibraryAvailability.Available:
                    case LibraryAvailability.CanBeUpdated: // No need to update in Ydb version context
                        // The replacement is looked up by block name in the preferred library
                        // within the declaration's project. It is null when that version is not
                        // imported or lacks the block, and null is still assigned to the
                        // reference.
                        blockVersionObject = LibraryHelpers.GetBlockVersionObject(prefLib, dcbName, declaration.MapToCoreObject());
                        break;
                    case LibraryAvailability.CannotBeUsed:
                        return new SinamicsResult(SinamicsResultCode.DccOperationNotSupported);
                    case LibraryAvailability.NotAvailable:
                        return new SinamicsResult(SinamicsResultCode.Error_LibraryIsMissingForBlockType, uLib.OaDescriptor.DisplayName, GetFormattedVersionString(uLib.OaDescriptor), dcbName);
                }
            }

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Opens the archive file read-only and fills the library's SD info. Exceptions accepted by
        /// ExceptionHandlerForSQ.IsException go to EmptyExceptionSink and are not rethrown; all
        /// others propagate.
        /// </summary>
        internal static void LoadSdOaInfo(IWorkingContext workingContext, string archiveFileName, DcbLibrary library)
        {
            try
            {
                using (FileStream archiveStream = new FileStream(archiveFileName, FileMode.Open, FileAccess.Read))
                {
                    LoadSdOaInfo(workingContext, archiveStream, library);
                }
            }
            catch (Exception exception) when (ExceptionHandlerForSQ.IsException(exception))
            {
                DummyFunctionForSQ.EmptyExceptionSink(exception);
            }
        }

        internal static void CleanupUnusedInstanceObjects(UDriveObject driveObject)
        {
            // The list is built before any deletion, so deleting does not disturb the collection
            // being walked.
            List<ICoreObject> unusedInstances = GetUnusedDcbLibraryInstanceObjects(driveObject);
            foreach (ICoreObject instance in unusedInstances)
            {
                instance.Delete();
            }
        }

        internal static void LoadAllStudioLibsWithCacheUpdate(ICorePersistence corePersistence)
        {
            // Queries every object of the library version type or a type derived from it in the
            // persistence.
            IQueryExpression query = corePersistence.CreateQuery("SELECT OBJECTS FROM DERIVED(" + DcbLibraryVersionObjectData.FullName + ")");
            ICoreObjectCollection libraryVersionObjects = corePersistence.ProjectContext.GetCoreObjectCollection(query, default(CollectionFlag));
            // The provider first drops cached libraries not backed by this set, then every
            // remaining version is found or loaded so the cache matches the project.
            ExtensionDcbLibraryProvider.Instance.PurgeUnavailableLibsFromCache(libraryVersionObjects);
            foreach (ICoreObject libraryVersionObject in libraryVersionObjects)
            {
                ULibrary uLibrary = new ULibrary(libraryVersionObject);
                ExtensionDcbLibraryProvider.Instance.FindOrLoadDcbExtensionLibraryByOaDescriptor(libraryVersionObject, uLibrary.OaDescriptor);
            }
        }

        private static DcbPin GetDcbPin(DcbLibrary library, string blockTypeName, string pinName)
        {
            var blockType = GetDcbType(library, blockTypeName);

            if (blockType == null)
            {
                return null;
            }
            foreach (DcbPin dcbPin in blockType.Pins)
            {
                // A pin matches by its name, or, for generic pins, by its generic CFC name; the
                // first match in pin order wins.
                if (dcbPin.Name == pinName || (dcbPin.IsGeneric && dcbPin.GenericCfcName == pinName))
                {
                    return dcbPin;
                }
            }

            return null;
        }

        private static ICoreObject GetDcbLibraryVersionObject(ICoreObject anyProjectCoreObjectForContext, DccOaApplicationDescriptor oaDescriptorAsKey)
        {
            // Versions are looked up by library name only. Both a missing library type (null) and
            // a type whose versions are all zombies (empty) give null here.
            var dcbLibVersions = LibraryHelpers.GetImportedLibraryVersionsByLibName(anyProjectCoreObjectForContext.Context, oaDescriptorAsKey.LibraryName);
            if (dcbLibVersions == null || !dcbLibVersions.Any())
            {
                return null;
            }

            // The first version whose major, minor, service pack and hotfix all equal the
            // descriptor's is used. The GUID is not compared.
            var foundLibVersion = FindLibVersionByDescriptor(dcbLibVersions, oaDescriptorAsKey);

            return foundLibVersion?.LibraryCoreObject;
        }

        /// <summary>
        /// Exact, case-sensitive comparison with the OA name of the catalog's standard library. A
        /// null name gives false.
        /// </summary>
        internal static bool IsStandardLibrary(UChartContainer uChartContainer, string dcbLibOaName) => uChartContainer.DcbTypeCatalog.StandardLibrary.OaDescriptor.OaName.Equals(dcbLibOaName);

        /// <summary>
        /// The caller supplies the GUID, as GetDcbLibraryVersionObjectsUsedByProtectedCharts does
        /// with the dictionary key. InterfaceVersion is cast to uint.
        /// </summary>
        internal static DccOaApplicationDescriptor GetDccOaApplicationDescriptor(this DcbLibraryData libraryData, Guid libraryGuid) =>
            new DccOaApplicationDescriptor(
                libraryData.OaName,
                libraryData.Name,
                libraryGuid,
                libraryData.MajorVersion,
                libraryData.MinorVersion,
                libraryData.ServicePackVersion,
                libraryData.HotfixVersion,
                (uint)libraryData.InterfaceVersion);

        private static DcbLibrary PopulateDcbFamiliesFromXml(Stream archiveStream)
        {
            // Same unzip as the file import. A missing inner stream or ini file gives null without
            // parsing.
            using (Stream dcbXmlStream = DcbLibraryArchiveTools.UnzipLibraryZip(archiveStream, out DcbLibraryIniFile iniFile))
            {
                if (dcbXmlStream == null || iniFile == null)
                {
                    return null;
                }

                IDcbLibraryParser libParser = new DcbLibraryParser(dcbXmlStream, isStandardLibrary: false, iniFile.MajorVersion, iniFile.MinorVersion, iniFile.OaName);

                // The parser result is verified against Ok through Result.VerifyEqualValue before
                // text tables are added from the same archive stream.
                Result.VerifyEqualValue(libParser.Result, DcbParserResult.Ok, string.Empty);
                
                LoadTextTables(iniFile, archiveStream, libParser.DcbLibrary);

                return libParser.DcbLibrary;
            }
        }

        internal static IEnumerable<ICoreObject> GetBlockVersionObjectsFromDcbLibVersion(ICoreObject dcbLibraryVersion)
        {
            // Deferred iterator: the linked collection is only fetched when enumeration starts,
            // and it is disposed when enumeration ends or is abandoned.
            using (ICoreObjectCollection blockVersionObjects = dcbLibraryVersion.GetLinkedObjects(DcbLibraryVersionObjectData.DcbDependsOnInverse))
            {
                foreach (ICoreObject blockVersion in blockVersionObjects)
                {
                    yield return blockVersion;
                }
            }
        }

        #region returns hits of all dcb libs of all family types

        internal static List<ICoreObject> CollectAllDcbLibraryTypesInProject(ICoreContext coreContext)
        {
            // The capacity of 16 is only a starting size. A project without a library system
            // folder returns an empty list.
            var importedDcbLibs = new List<ICoreObject>(16);

            var dcbLibTypesFolder = GetDcbLibraryTypesFolder(coreContext);
            if (dcbLibTypesFolder is null)
            {
                return importedDcbLibs;
            }

            using (var families = dcbLibTypesFolder.GetLinkedObjects(FolderData.AggregatedElements))
            {
                foreach (ICoreObject family in families)
                {
                    // Only direct children of the folder with exactly the library type object's
                    // type id count. Other elements and nested folders are ignored.
                    if (family.GetObjectType().Id == DcbLibraryTypeObjectData.TypeId)
                    {
                        importedDcbLibs.Add(family);
                    }
                }
            }
            return importedDcbLibs;
        }

        internal static IEnumerable<IULibraryTypeObject> GetAllDcbLibraryTypesInProject(ICoreContext coreContext) =>
            CollectAllDcbLibraryTypesInProject(coreContext).Select(typeObject => new ULibraryTypeObject(typeObject));

        internal static IEnumerable<IULibraryVersionObject> GetAllDcbLibrariesInProject(ICoreContext coreContext) =>
            GetAllDcbLibraryTypesInProject(coreContext).SelectMany(typeObject => typeObject.GetVersionObjects());

        #endregion

        /// <summary>
        /// Reads the Name attribute of the core attributes set; the
        /// GetDcbLibraryTypesWithSearchedName filter compares against it exactly.
        /// </summary>
        internal static string GetDcbLibraryTypeName(ICoreObject dcbLibraryType) => ((ICoreAttributes)dcbLibraryType.GetAttributeSet(typeof(ICoreAttributes))).Name;

        /// <returns>Multiple library types may have the same searched name</returns>
        private static IEnumerable<ICoreObject> GetDcbLibraryTypesWithSearchedName(List<ICoreObject> dcbLibraryTypes, string libraryName) =>
            dcbLibraryTypes.Where(libTypeObj => GetDcbLibraryTypeName(libTypeObj) == libraryName);


        /// <summary>
        /// Returns the first matching type or null; any further types with the same name are
        /// ignored.
        /// </summary>
        private static ICoreObject GetDcbLibraryTypeWithSearchedName(List<ICoreObject> dcbLibraryTypes, string libraryName)
        {
            // only one library type can have the same name(so there is only one concrete library type with the same name)
            return GetDcbLibraryTypesWithSearchedName(dcbLibraryTypes, libraryName).ToList().FirstOrDefault();
        }

        private static bool IsZombieDcbExtLibVersion(ICoreObject dcbLibraryVersion) =>
           !GetBlockVersionObjectsFromDcbLibVersion(dcbLibraryVersion).Any();

        /// <summary>
        /// Collects all imported dcb libs in given family. With already removed zombys.
        /// </summary>
        /// <param name="dcbLibraryType">Searched family 
        /// eg. SINAMICS_S120_General</param>
        /// <returns>Imported dcb libs of given family.
        /// eg. [SINAMICS_S120_General_000501, SINAMICS_S120_General_000502, SINAMICS_S120_General_00600]</returns>
        private static List<ICoreObject> GetVersionObjectsOfDcbLib(ICoreObject dcbLibraryType)
        {
            var dcbLibs = new List<ICoreObject>();
            using (var libVersionCoLl = dcbLibraryType.GetLinkedObjects(DcbLibraryTypeObjectData.TypeObjectToVersionObject))
            {
                foreach (ICoreObject libVersionObj in libVersionCoLl)
                {
                    // Zombie versions are dropped here, so every lookup by library name only sees
                    // versions that still have block versions.
                    if (IsZombieDcbExtLibVersion(libVersionObj))
                    {
                        continue;
                    }
                    dcbLibs.Add(libVersionObj);
                }
            }
            return dcbLibs;
        }

        /// <summary>
        /// Returns the imported versions of the library type with the given name, or null if no such library type exists.
        /// </summary>
        internal static List<ICoreObject> GetImportedLibraryVersionsByLibName(ICoreContext coreContext, string libName)
        {
            // Null means no library type with this name; an empty list means the type exists but
            // all its versions are zombies.
            var allLibTypes = LibraryHelpers.CollectAllDcbLibraryTypesInProject(coreContext);
            var dcbLibFamily = GetDcbLibraryTypeWithSearchedName(allLibTypes, libName);

            if (dcbLibFamily is null)
            {
                return null;
            }

            // all imported dcb libs of given library type/libName
            return GetVersionObjectsOfDcbLib(dcbLibFamily);
        }

        /// <summary>
        /// Tries to find the library version whose version numbers match those of the given descriptor.
        /// </summary>
        /// <returns></returns>
        private static ULibrary FindLibVersionByDescriptor(List<ICoreObject> importedDcbLibVersions, DccOaApplicationDescriptor keyToDcbLibToFind)
        {
            foreach (var importedDcbLibVersion in importedDcbLibVersions)
            {
                var uDcbLib = new ULibrary(importedDcbLibVersion);
                // Only version numbers are compared. The list is already limited to one library
                // name, so the first equal version is the match.
                if (CompareDcbExtLibVersionNumbers(uDcbLib.OaDescriptor, keyToDcbLibToFind) != 0)
                {
                    continue; // not this one, go for next version
                }

                return uDcbLib; // found one that matches comparison criteria
            }

            return null;
        }

        internal static int CompareDcbExtLibVersionNumbers(DccOaApplicationDescriptor descA, DccOaApplicationDescriptor descB)
        {
            if (descA.MajorVersion > descB.MajorVersion)
            {
                return 1;
            }
            if (descA.MajorVersion < descB.MajorVersion)
            {
                return -1;
            }
            if (descA.MinorVersion > descB.MinorVersion)
            {
                return 1;
            }
            if (descA.MinorVersion < descB.MinorVersion)
            {
                return -1;
            }
            if (descA.ServicePackVersion > descB.ServicePackVersion)
            {
                return 1;
            }
            if (descA.ServicePackVersion < descB.ServicePackVersion)
            {
                return -1;
            }
            if (descA.HotfixVersion > descB.HotfixVersion)
            {
                return 1;
            }
            if (descA.HotfixVersion < descB.HotfixVersion)
            {
                return -1;
            }
            return 0;
        }

        internal static bool IsLibraryTheNewest(ICoreContext coreContext, DccOaApplicationDescriptor oaDescriptor, ICoreObject libraryToSkip = null)
        {
            // A library that is not imported, or has only zombie versions, counts as newest.
            var importedByLibNameDcbLibVersions = GetImportedLibraryVersionsByLibName(coreContext, oaDescriptor.LibraryName);
            if (importedByLibNameDcbLibVersions == null)
            {
                return true;
            }

            foreach (var libVersion in importedByLibNameDcbLibVersions) // note: also contains libs with servicePackages that are NOT on device!
            {
                // Returns false as soon as any imported version is strictly newer in major, minor
                // or service pack. Hotfix is not considered.
                if (IsLibraryVersionNewerThanInOaDescriptor((IVersionInfo)libVersion.GetAttributeSet(typeof(IVersionInfo)), oaDescriptor))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Load library to retrieve additional library infos from the sd file in archive
        /// </summary>
        private static void LoadSdOaInfo(IWorkingContext workingContext, Stream archiveStream, DcbLibrary library)
        {
            // A null or unreadable stream leaves SdOaInfo unchanged.
            var upgradeableArchive = archiveStream != null && archiveStream.CanRead;
            if (!upgradeableArchive)
            {
                return;
            }

            // Overwrites SdOaInfo, possibly with null when the archive has no SD entry.
            library.SdOaInfo = ReadSdOaInfoFromArchive(workingContext, archiveStream);
        }

        internal static IDccOaSdInfo ReadSdOaInfoFromArchive(IWorkingContext workingContext, Stream archiveStream)
        {
            // Extract sd file to temp folder
            using (MemoryStream sdFileMemoryStream = DcbLibraryArchiveTools.UnzipSingleFile(archiveStream, Path.Combine(s_SdFolderName, s_SdFileName)))
            {
                // No SD entry in the archive gives null, without touching the file system.
                if (sdFileMemoryStream == null)
                {
                    return null;
                }

                // The SD reader takes a file name, so the extracted bytes are written to a
                // temporary file first.
                string sdFilePath = GenerateRandomTempFilePath();

                try
                {
                    File.WriteAllBytes(sdFilePath, sdFileMemoryStream.ToArray());
                    return GetOaInfoFromSdFile(workingContext, sdFilePath);
                }
                finally
                {
                    // The temporary file is deleted even when reading throws, and also after the
                    // successful return.
                    File.Delete(sdFilePath);
                }
            }
        }

        private static string GenerateRandomTempFilePath()
        {
            // Random file name with the .acx extension in the user's temp folder. New names are
            // drawn until one does not exist.
            string randomFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".acx");

            while (File.Exists(randomFilePath))
            {
                randomFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".acx");
            }

            return randomFilePath;
        }

        private static IDccOaSdReader GetOaSdReader(IWorkingContext workingContext)
        {
            // The SD reader is reached by loading the service accessor DLC from the working
            // context and asking it for the reader service.
            return workingContext.DlcManager.Load(DccBasisDlcServiceIds.s_DccSdrServiceAccessorDlc)
                                            .GetService<IDccSdrServiceAccessor>()
                                            .GetService<IDccOaSdReader>();
        }

        private static IDccOaSdInfo GetOaInfoFromSdFile(IWorkingContext workingContext, string sdFileName)
        {
            return GetOaSdReader(workingContext).ReadSdInfo(sdFileName);
        }

        private static ICoreObject GetDcbLibraryTypesFolder(ICoreContext coreContext)
        {
            // Throws when the context has no LibraryData root, and returns null when the library
            // data has no system type system folder.
            return GetLibrarySystemTypeSystemFolder(GetLibraryData(coreContext));
        }

        private static IEnumerable<ICoreObject> GetDcbLibraryVersionObjectsUsedByPlainCharts(ICoreObject dcbBlockTypeContainer)
        {
            HashSet<ICoreObject> libVersions = new HashSet<ICoreObject>();

            using (ICoreObjectCollection coreObjects = dcbBlockTypeContainer.GetLinkedObjects(DcbBlockTypeContainerData.DcbBlockTypes))
            {
                foreach (ICoreObject coreObject in coreObjects)
                {
                    using (ICoreObjectCollection blockVersions = coreObject.GetLinkedObjects(ExternalObjectData.LinkableObjects))
                    {
                        // Only block types with at least one linkable object add their library
                        // version. Unplaced types are skipped.
                        if (blockVersions is not null && blockVersions.Count > 0)
                        {
                            // The library version is resolved from the block type through its
                            // default version. Types whose default version does not have exactly
                            // one dependency add nothing.
                            ICoreObject dcbLibVersion = GetDcbLibraryVersionObject(coreObject);

                            if (dcbLibVersion is not null)
                            {
                                libVersions.Add(dcbLibVersion);
                            }
                        }
                    }
                }
            }

            return libVersions;
        }

        private static IEnumerable<ICoreObject> GetDcbLibraryVersionObjectsUsedByProtectedCharts(UChartContainer uChartContainer, ICoreObject dccChartContainerDataCoreObject)
        {
            HashSet<ICoreObject> libVersions = new HashSet<ICoreObject>();

            // The standard library's GUID is taken from the catalog once so that its entries can
            // be skipped in every chart.
            Guid standardLibraryGuid = uChartContainer.DcbTypeCatalog.StandardLibrary.OaDescriptor.Guid;
            UDccChartContainerData uDccChartContainerData = new UDccChartContainerData(dccChartContainerDataCoreObject);

            foreach (UDccChartData chartData in uDccChartContainerData.UDccChartDataObjects)
            {
                foreach (KeyValuePair<Guid, DcbLibraryData> library in chartData.DcbLibraries)
                {
                    Guid libGuid = library.Key;
                    DcbLibraryData libData = library.Value;
                    if (standardLibraryGuid.Equals(libGuid))
                    {
                        continue; // Skipp standard lib
                    }

                    DccOaApplicationDescriptor oaDescriptor = libData.GetDccOaApplicationDescriptor(libGuid);
                    // Each entry is turned into a descriptor and matched against the imported
                    // versions by name and version numbers. Libraries not imported in the project
                    // are left out.
                    ICoreObject versionObject = GetDcbLibraryVersionObject(uChartContainer.DriveObject.CoreObject, oaDescriptor);

                    if (versionObject is not null)
                    {
                        libVersions.Add(versionObject);
                    }
                }
            }

            return libVersions;
        }

        private static bool IsDeviceTypeSupportedByLibrary(IWorkingContext workingContext, ICoreObject anyCoreObj, DcbLibrary dcbLibrary, out ushort nodeTypeId)
        {
            // The node type id is read before the list check, so the out value is set on every
            // return.
            nodeTypeId = UMainNonProgramableTarget.GetNodeTypeId(workingContext, anyCoreObj);

            // A missing or empty list of supported type ids means the library accepts every device
            // type.
            if (dcbLibrary.SdOaInfo.SupportedSinamicsTypeIdsList.IsNullOrEmpty())
            {
                return true;
            }

            if (dcbLibrary.SdOaInfo.SupportedSinamicsTypeIdsList.Contains(nodeTypeId))
            {
                return true;
            }

            return false;
        }

        private static bool IsDeviceFirmwareVersionSupportedByLibrary(IWorkingContext workingContext, UDevice device, DcbLibrary dcbLibrary, out Version minimumFwVersionExpectedByLibrary)
        {
            var libMinimumDevFwVersion = dcbLibrary.OaDescriptor.MinDccOaFirmwareVersion;
            // The library minimum is reduced to major, minor and service pack so it can be
            // compared as a Version.
            minimumFwVersionExpectedByLibrary = new Version(libMinimumDevFwVersion.MajorVersion, libMinimumDevFwVersion.MinorVersion, libMinimumDevFwVersion.ServicePackVersion);

            var standardDcbLib = StandardDcbLibraryProvider.GetStandardLibrary(workingContext, device.GetControlUnit());

            // If this is the case, we did not yet load the standard library with its OA-descriptor.
            // This is not expected, since the user should be aware of the standard libraries when upgrading Startdrive.
            // Therefore, we just return 'incompatible'.
            if (standardDcbLib == null)
            {
                return false;
            }

            var standardDcbLibMinDevFwVersion = standardDcbLib.Library.OaDescriptor.MinDccOaFirmwareVersion;
            var standardFwVersion = new Version(standardDcbLibMinDevFwVersion.MajorVersion, standardDcbLibMinDevFwVersion.MinorVersion, standardDcbLibMinDevFwVersion.ServicePackVersion);

            // Supported when the standard library's minimum firmware is at or above the
            // extension's: a standard minimum of 5.2.0 accepts an extension needing 5.1.0 and
            // rejects one needing 5.3.0.
            return standardFwVersion >= minimumFwVersionExpectedByLibrary;
        }

        /// <summary>
        /// True only when the imported version is strictly newer in major, then minor, then build
        /// (service pack). Hotfix is ignored, so 5.2.1 is newer than a 5.2.0 descriptor, while
        /// 5.2.0 is not newer than 5.2.0.
        /// </summary>
        private static bool IsLibraryVersionNewerThanInOaDescriptor(IVersionInfo importedLibraryVersionInfo, DccOaApplicationDescriptor oaDescriptorComparedTo) =>
            ((importedLibraryVersionInfo.Version.Major > oaDescriptorComparedTo.MajorVersion)
            || (importedLibraryVersionInfo.Version.Major == oaDescriptorComparedTo.MajorVersion &&
               (importedLibraryVersionInfo.Version.Minor > oaDescriptorComparedTo.MinorVersion ||
               (importedLibraryVersionInfo.Version.Minor == oaDescriptorComparedTo.MinorVersion && importedLibraryVersionInfo.Version.Build > oaDescriptorComparedTo.ServicePackVersion))));

        /// <summary>
        /// Joins all supported devices with its IDs' in a string with commas as separator
        /// </summary>
        /// <param name="dcbLibrary">DcbLibrary</param>
        /// <returns>String with all supported devices</returns>
        private static string GetSupportedDeviceTypes(DcbLibrary dcbLibrary)
        {
            // Reads the supported ids from the SD info; the caller reaches this only after the
            // device type check failed against a non-empty list.
            var suportedDeviceIdAndDeviceTypePairs = dcbLibrary.SdOaInfo.SupportedSinamicsTypeIdsList;
            List<string> supportedDeviceTypeNames = new List<string>();

            foreach (ushort typeId in suportedDeviceIdAndDeviceTypePairs)
            {
                string typeName;
                if (deviceNodeIDAndTypeNamePairs.TryGetValue(typeId, out typeName))
                {
                    supportedDeviceTypeNames.Add(typeName);
                }
                else
                {
                    // Ids without a known name are shown as "ID" plus the number, so the list
                    // stays complete.
                    supportedDeviceTypeNames.Add(string.Format("ID{0}", typeId));
                }
            }

            // For example, ids 70 and 99 give the mapped name for 70, then ", ID99", in the order
            // of the SD info list.
            return string.Join(", ", supportedDeviceTypeNames);
        }

        /// <summary>
        /// Traverses the FolderData hierarchy recursive down to find a CoreObject with the expected library name in the attribute set.
        /// </summary>
        /// <param name="parentFolder">A coreObject with an IcoreFolder attribute set.</param>
        /// <param name="soughtLibraryName">The name of the library.</param>
        /// <returns>ICoreObject if found otherwise null.</returns>
        private static ICoreObject FindMatchingFolderInFolderStructure(ICoreObject parentFolder, string soughtLibraryName)
        {
            using (ICoreObjectCollection coreObjects = parentFolder.GetLinkedObjects(FolderData.AggregatedElements))
            {
                // The linked elements are copied to an array and filtered to folder objects, so
                // non-folder elements are neither matched nor searched.
                foreach (var icoreFolderObj in coreObjects.ToArray().Where(coreObject => coreObject.IsTypeOf(FolderData.TypeId)))
                {
                    // Get attribute with folder name.
                    var currentName = ((ICoreAttributes)icoreFolderObj.GetAttributeSet(typeof(ICoreAttributes))).Name;

                    // Return, if the soughtLibraryName was found as a folder name.
                    if (currentName == soughtLibraryName)
                    {
                        return icoreFolderObj;
                    }

                    // Depth-first: a folder's whole subtree is searched before its next sibling,
                    // so a deeper match under an earlier folder beats a shallower one under a
                    // later sibling.
                    ICoreObject hitOfSubLayer = FindMatchingFolderInFolderStructure(icoreFolderObj, soughtLibraryName);
                    if (hitOfSubLayer != null)
                    {
                        return hitOfSubLayer;
                    }
                }
            }
            return null;
        }

        #endregion Methods
    }
}
