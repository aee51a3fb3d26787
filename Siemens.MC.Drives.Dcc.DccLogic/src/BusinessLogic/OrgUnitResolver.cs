namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    using System.Windows.Forms;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices.ClipboardService;
    using Siemens.Automation.CommonServices.Library;
    using Siemens.Automation.ObjectFrame;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.MC.Drives.Dcc.Common;
    using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
    using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
    using Siemens.MC.Drives.Dcc.DccLogic.HookHandlers;
    using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
    using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
    using Siemens.Welrator.ES.ErrorHandling;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

    /// <summary>
    /// Encapsulates logic around the hook "OrgUnit.ResolveInput" aka "IOrgUnit::ResolveInput"
    /// </summary>
    internal static class OrgUnitResolver
    {
        /// <summary>
        /// Class id of block type domain objects
        /// </summary>
        private const int BlockTypeClassId = 7;

        /// <summary>
        /// The method called in the case of "IOrgUnit::ResolveInput"-Hook execution
        /// </summary>
        /// <param name="workingContext">The working context</param>
        /// <param name="mode">The resolution mode</param>
        /// <param name="context">The context</param>
        /// <returns>The result in case of <code>IOrgUnit::ResolveInput</code> being executed
        /// Siemens.Welrator.ES.ErrorHandling.Result containing ResultCode
        /// Error: if the block selected can not be ised</returns>
        internal static IEsResult ResolveInputOrgUnit(IWorkingContext workingContext, ResolutionMode mode, IBlockTypeResolutionContext context)
        {
            // Items are resolved in order. The first failure returns at once, so earlier items
            // keep their ResolvedObject and later items are never touched.
            foreach (ResolutionItem resolutionItem in context.GetPendingItems())
            {
                IEsResult result = ResolveInputOrgUnitImpl(workingContext, mode, resolutionItem.Identifier, context, out var resolvedObject);
                if (result.IsOK)
                {
                    resolutionItem.ResolvedObject = resolvedObject;
                }
                else
                {
                    return result;
                }
            }

            // An empty pending list also ends here with Ok.
            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Adds a link from typeVersionObject to the ExtensionLibrary from libraryVersionObject and updates all references.
        /// </summary>
        /// <param name="workingContext">workingContext</param>
        /// <param name="targetBlockVersionObject">targetBlockVersionObject</param>
        /// <param name="targetDevice">targetDevice</param>
        /// <param name="functionBlock">functionBlock</param>
        /// <returns>result</returns>
        internal static IEsResult AssignLibraryAndUpdate(IWorkingContext workingContext, ICoreObject targetBlockVersionObject, UDevice targetDevice, IDomainObject functionBlock)
        {
            // The instance is always linked to the target version first. The library update
            // follows only when the device already uses a different library version object.
            UMainNonProgramableTarget targetData = targetDevice.MainNonProgramableTarget;
            ICoreObject usedLibraryVersionObject = LibraryHelpers.GetUsedLibraryVersionObject(targetBlockVersionObject, targetDevice);
            ICoreObject dcbLibraryVersionObject = LibraryHelpers.GetDcbLibraryVersionObject(targetBlockVersionObject);
            UBlockType blockType = new UBlockType(functionBlock);
            blockType.CreateAndLinkToInstanceOfVersionObject(targetBlockVersionObject, targetData);
            // When the device uses no library version object for this block, linking alone is the
            // whole job.
            if (usedLibraryVersionObject != null && usedLibraryVersionObject != dcbLibraryVersionObject)
            {
                ULibrary library = new ULibrary(usedLibraryVersionObject);
                ULibrary dcbLibrary = new ULibrary(dcbLibraryVersionObject);
                LibraryUpdater updater = new LibraryUpdater(workingContext);
                return updater.UpdateLibrary(library, dcbLibrary, targetData.CoreObject);
            }

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Tries to update the CoreObject version of the BlockType specified and if actually taken place, updates the object to the targetBlockVersionObject
        /// </summary>
        /// <param name="blockType">the UBlockType instance to be checked/updated</param>
        /// <param name="targetBlockVersionObject">target BlockType</param>
        /// <param name="dcbLibrary">The DcbLibrary corresponding to the CorObject used in GetInstanceTagForInstanceData</param>
        /// <param name="targetDevice">targetData</param>
        /// <param name="workingContext">workingContext</param>
        /// <returns>if the block type got updated</returns>
        internal static bool TryUpdateBlockTypeVersionObject(UBlockType blockType, ICoreObject targetBlockVersionObject, DcbLibrary dcbLibrary, UDevice targetDevice, IWorkingContext workingContext)
        {
            // The catalog must hold a type for this name and version, since its Params are read
            // directly.
            DcbLibType dcbLibType = blockType.UChartContainer.DcbTypeCatalog.GetDcbLibType(blockType.Name, targetBlockVersionObject);
            bool blockTypeUpdated = blockType.UpdateType(dcbLibType.Params, workingContext, dcbLibrary);
            // The version link is renewed only when UpdateType reports a change.
            if (blockTypeUpdated)
            {
                blockType.CreateAndLinkToInstanceOfVersionObject(targetBlockVersionObject, targetDevice.MainNonProgramableTarget);
            }

            return blockTypeUpdated;
        }

        /// <summary>
        /// Checks if the specified block and lib version are supported on the specified device
        /// </summary>
        /// <param name="dcbLibraryType">Block to be used with library version</param>
        /// <param name="onDevice">Drive Device used</param>
        /// <param name="fromLibraryVersion">On device used library version of the device associated with the dcbLibraryType</param>
        /// <returns>Result code indicating whether the type can be used without requiring a type update</returns>
        internal static IEsResult IsTypeUsableOnDeviceWithoutTypeUpdate(LibraryBlockType dcbLibraryType, UDevice onDevice, out IULibraryVersionObject fromLibraryVersion)
        {
            fromLibraryVersion = null;

            // Device and library support are checked first, so an unsupported device fails before
            // any version comparison.
            IEsResult result = IsTypeUsableOnDevice(dcbLibraryType.BlockTypeData, onDevice, onDevice.Device.GetWorkingContextOfCoreObject());
            if (!result.IsOK)
            {
                return result;
            }

            // Check if type usage is possible without online/offline type update
            bool typeUpdateRequired = WouldUsageRequireTypeUpdate(dcbLibraryType, onDevice, out fromLibraryVersion);
            if (typeUpdateRequired)
            {
                // The message names the block and the library version on the device as "<library
                // name> <formatted version>".
                return new OpennessResult(OpennessResultCode.BlockCreation_Error_MissingBlockType, dcbLibraryType.BlockTypeData.Name, fromLibraryVersion.LibraryTypeObject.Name + " " + LibraryHelpers.GetFormattedVersionString(fromLibraryVersion.OaDescriptor));
            }

            return SinamicsResult.Ok;
        }

        private static IEsResult ResolveInputOrgUnitImpl(IWorkingContext workingContext, ResolutionMode mode, object identifier, IBlockTypeResolutionContext context, out IDomainObject resolvedObject)
        {
            resolvedObject = null;

            // Type already exists at input, this is ok. Otherwise the behaviour is:
            // Access from UI: create type *IN BLOCKSFOLDER OF CHART* if cannot be found anywhere
            // Access from API: create type *IN PROJECT ROOT*, unless its a contained library
            // Access from ClipboardUtility: fail if type is not found
            if (mode != ResolutionMode.Output && mode != ResolutionMode.Input)
            {
                // Any other mode reports success but leaves the item unresolved with a null
                // object.
                return SinamicsResult.Ok;
            }

            // The permission check runs before any catalog lookup or type creation. A refusal
            // aborts the whole batch through the caller.
            if (!DccPrivilegeChecker.MayRequestChange(workingContext))
            {
                return new SinamicsResult(SinamicsResultCode.Error_UserHasInsufficientPermission);
            }

            DcbTypeCatalog dcbCatalog = UChartContainer.GetUChartContainer(context.Destination).DcbTypeCatalog;

            // Special treatment for blockparamter dialog
            if (identifier is IClipboardUtility)
            {
                return ResolveOrgUnitFromClipboard(mode, context, identifier, workingContext, dcbCatalog, out resolvedObject);
            }

            // Copy-Paste into proper folders is handled in ResolveOrgUnitFromCopyPaste.
            // Copy-Paste of SINAMICS types elsewhere falls back to PROJECT.
            if (identifier is IDomainObject identifierDomainObject)
            {
                return ResolveOrgUnitFromCopyPaste(identifierDomainObject, context.Destination, workingContext, dcbCatalog, new ResolveBlockTypeHookParameter(context), out resolvedObject);
            }

            // Identifiers of any other kind count as success with a null resolved object.
            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Resolve org unit (where to paste the block) from clipboard (i.e. block param selection dialog)
        /// </summary>
        /// <param name="mode">Resolution mode</param>
        /// <param name="context">The provided context</param>
        /// <param name="identifier">possible source for name of DCB-Type</param>
        /// <param name="workingContext">The working context</param>
        /// <param name="dcbCatalog">The DCB library type catalog</param>
        /// <param name="resolvedObject">Resolved object (parameter to set)</param>
        /// <returns>Siemens.Welrator.ES.ErrorHandling.Result containing ResultCode = Error, in case we could not resolve the clipboard</returns>
        private static IEsResult ResolveOrgUnitFromClipboard(ResolutionMode mode, IBlockTypeResolutionContext context, object identifier, IWorkingContext workingContext, DcbTypeCatalog dcbCatalog, out IDomainObject resolvedObject)
        {
            resolvedObject = null;
            // This stays the result when nothing in the list resolves, including an empty list.
            IEsResult result = new SinamicsResult(SinamicsResultCode.Error_BlockTypeCreation);
            IClipboardUtility clipboard = identifier as IClipboardUtility;

            if (clipboard != null)
            {
                // Formatter may be null. A null formatter, or clipboard objects of another list
                // type, gives OperationNotSupported.
                ITargetClipboardObjectList objectList = clipboard.Formatter?.GetClipboardObjects() as ITargetClipboardObjectList;
                if (objectList == null)
                {
                    return SinamicsResult.OperationNotSupported;
                }

                // The first object that yields a non-null type wins. Each failed attempt
                // overwrites result, so the error returned is the one from the last attempt.
                foreach (ITargetClipboardObject tco in objectList)
                {
                    GenericClipboardFormattable formattable = tco.RealObject as GenericClipboardFormattable;

                    if (formattable != null)
                    {
                        // The formattable's Data string is taken as the DCB type name.
                        result = ResolveStandardBlockType(new ResolveBlockTypeHookParameter(context), mode, formattable.Data, context.Destination, dcbCatalog, workingContext, out resolvedObject);

                        if (result.IsOK && resolvedObject != null)
                        {
                            return result;
                        }
                    }

                    // A formattable that did not resolve is still tried as a core object.
                    ICoreObject typeObject = tco.RealObject as ICoreObject;

                    if (typeObject != null)
                    {
                        // Only block type and block version objects are tried; other core objects
                        // leave result unchanged.
                        if (typeObject.GetObjectType().Id == DcbBlockTypeObjectData.TypeId || typeObject.GetObjectType().Id == DcbBlockVersionObjectData.TypeId)
                        {
                            result = ResolveExtensionLibraryType(mode, workingContext, typeObject, context.Destination, new ResolveBlockTypeHookParameter(context), out resolvedObject);

                            // In Input mode a success carries a null object, so the loop goes on
                            // and that Ok can be the value returned at the end.
                            if (result.IsOK && resolvedObject != null)
                            {
                                return result;
                            }
                        }
                    }
                }
            }

            return result;
        }

        private static IEsResult ResolveStandardBlockType(ResolveBlockTypeHookParameter context, ResolutionMode mode, string dcbTypeName, IDomainObject destination, DcbTypeCatalog dcbCatalog, IWorkingContext workingContext, out IDomainObject resolvedObject)
        {
            resolvedObject = null;
            // A null version object means the lookup goes by name alone.
            DcbLibType dcbLibraryType = dcbCatalog.GetDcbLibType(dcbTypeName, null);

            if (dcbLibraryType == null)
            {
                return new SinamicsResult(SinamicsResultCode.OperationNotSupported);
            }

            return GetOrVersionlesslyCreateFunctionBlockType(context, mode, destination, dcbLibraryType, workingContext, out resolvedObject);
        }

        private static IEsResult ResolveExtensionLibraryType(ResolutionMode mode, IWorkingContext workingContext, ICoreObject libraryObject, IDomainObject destination, ResolveBlockTypeHookParameter context, out IDomainObject resolvedObject)
        {
            resolvedObject = null;
            // Input mode never creates or links anything and leaves resolvedObject null. Only
            // objects already in the project library are accepted.
            if (mode == ResolutionMode.Input)
            {
                if (libraryObject.IsInProjectLibrary())
                {
                    return SinamicsResult.Ok;
                }
                else
                {
                    return SinamicsResult.OperationNotSupported;
                }
            }

            ICoreObject dcbBlockVersionObject = libraryObject;
            // A block type object is replaced by its default version, so everything below works on
            // a version object.
            if (libraryObject.GetObjectType().Id == DcbBlockTypeObjectData.TypeId)
            {
                dcbBlockVersionObject = dcbBlockVersionObject.GetDefaultBlockVersionObject();
            }

            string dcbName = (dcbBlockVersionObject.GetAttributeSet(typeof(IDcbBlockAttributeSet)) as IDcbBlockAttributeSet).DcbName;

            // The version object is passed by ref and may be replaced here. All later steps use
            // the replaced object.
            IEsResult result = LibraryHelpers.CheckAndGetLocalBlockVersionObject(workingContext, ref dcbBlockVersionObject, destination, dcbName);
            if (!result.IsOK)
            {
                return result;
            }

            UDriveObject driveObjectViaDestination = GetDriveObjectViaDomainObject(destination);

            DcbLibType dcbLibraryType = UChartContainer.GetUChartContainer(destination).DcbTypeCatalog.GetDcbLibType(dcbName, dcbBlockVersionObject);

            // Make sure library is supported on device
            result = IsTypeUsableOnDevice(dcbLibraryType, driveObjectViaDestination.UDevice, workingContext);
            if (!result.IsOK)
            {
                return result;
            }

            result = GetOrVersionlesslyCreateFunctionBlockType(context, mode, destination, dcbLibraryType, workingContext, out resolvedObject);

            // Add the library link, update all references to control and write back to destination
            if (mode == ResolutionMode.Output && result.IsOK)
            {
                UBlockType blockType = new UBlockType(resolvedObject);
                ICoreObject dcbBlock = blockType.DcbBlockInstanceObject;

                // Without a DCB instance the type is linked to the version fresh. Otherwise the
                // existing instance is relinked and its library updated.
                if (dcbBlock == null)
                {
                    result = AssignLibraryAndUpdate(workingContext, dcbBlockVersionObject, driveObjectViaDestination.UDevice, resolvedObject);
                }
                else
                {
                    result = UpdateLibrary(workingContext, dcbBlockVersionObject, dcbBlock, driveObjectViaDestination);
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if a DCB library block type can be used on a device.
        /// - The library must be supported on the device
        /// - The device must support the specific block type
        /// </summary>
        /// <param name="dcbLibraryType"></param>
        /// <param name="onDevice"></param>
        /// /// <param name="workingContext"></param>
        /// <returns></returns>
        private static IEsResult IsTypeUsableOnDevice(DcbLibType dcbLibraryType, UDevice onDevice, IWorkingContext workingContext)
        {
            // Make sure library is supported on device
            IEsResult result = LibraryHelpers.IsDeviceSupportedByLibrary(dcbLibraryType.Parent.Folder.Library, onDevice, workingContext);
            if (!result.IsOK)
            {
                return result;
            }

            // Check if device supports the block type
            DccOaApplicationDescriptor appliedLibrary;
            LibraryAvailability libAvailability = LibraryAvailabilityChecker.DetermineExtensionLibraryAvailability(onDevice, dcbLibraryType.Parent.Folder.Library.OaDescriptor, out appliedLibrary);
            if (libAvailability == LibraryAvailability.CannotBeUsed)
            {
                return new SinamicsResult(SinamicsResultCode.DccOperationNotSupported);
            }

            return result;
        }

        /// <summary>
        /// Checks if the library used on the device is lower version then the type library
        /// </summary>
        /// <param name="dcbLibraryType">DCB library type to be checked</param>
        /// <param name="onDevice">Drive Device to where to block is connected</param>
        /// <param name="fromLibraryVersion">On device used library version of the device associated with the dcbLibraryType</param>
        /// <returns>True if target type library differs on device from dcbLibraryType</returns>
        private static bool WouldUsageRequireTypeUpdate(LibraryBlockType dcbLibraryType, UDevice onDevice, out IULibraryVersionObject fromLibraryVersion)
        {
            fromLibraryVersion = null;

            // Get the DCB type library
            IULibraryVersionObject dcbLibrary = dcbLibraryType.BlockVersionObject?.ULibraryVersionObject;
            if (dcbLibrary == null)
            {
                return false;
            }

            IULibraryVersionObject deviceDccLibraryVersion = LibraryHelpers.GetVersionOfLibraryUsedOnDevice(dcbLibrary.LibraryTypeObject, onDevice);

            // Check if a DCB type library of the same version is used on the device
            if (deviceDccLibraryVersion == null || deviceDccLibraryVersion.Equals(dcbLibrary))
            {
                return false;
            }

            fromLibraryVersion = deviceDccLibraryVersion;
            return true;
        }

        private static IEsResult GetOrVersionlesslyCreateFunctionBlockType(ResolveBlockTypeHookParameter context, ResolutionMode mode, IDomainObject destination, DcbLibType dcbLibraryType, IWorkingContext workingContext, out IDomainObject resolvedObject)
        {
            // The lookup runs in every mode, so in Input mode the caller receives either the
            // existing type or null.
            resolvedObject = destination.LookupChild(new[] { BlockTypeClassId }, dcbLibraryType.Name);
            if (mode != ResolutionMode.Output)
            {
                return SinamicsResult.Ok;
            }
            else
            {
                if (resolvedObject == null)
                {
                    // The online gatekeeper is consulted only when a new type has to be created on
                    // an online device.
                    IDccCompatibleDevice iDccDevice = context.GetDevice(workingContext);
                    if (iDccDevice.IsOnline())
                    {
                        SinamicsResult onlineCheck;
                        if (!OnlineChangeGatekeeper.Instance.MayRequestChange(context, iDccDevice, workingContext, out onlineCheck, false))
                        {
                            return onlineCheck;
                        }
                    }

                    ICreationResult creationResult = destination.CreateChild(dcbLibraryType.Params);
                    if (!creationResult.IsOK)
                    {
                        // User errors are passed through unchanged. Every other failure is traced
                        // and reported as a generic creation error.
                        if (creationResult.Flags.HasFlag(ResultFlags.IsUserError))
                        {
                            return creationResult;
                        }

                        Siemens.MC.Drives.Dcc.Common.Tools.Trace.GetTrace("Siemens.MC.Drives.Dcc").TraceError("resolveInput", $"The block could not be created, an error occured [{creationResult.Code}]");
                        return new SinamicsResult(SinamicsResultCode.Error_BlockTypeCreation);
                    }

                    resolvedObject = creationResult.Object;
                }
                else
                {
                    // A type of the same name may be reused only when it comes from a library of
                    // the same name. Its version may differ, which is what makes this path
                    // versionless.
                    if (!IsBlockFromAlreadyUsedLibrary(resolvedObject, dcbLibraryType))
                    {
                        return new SinamicsResult(SinamicsResultCode.Error_StudioLibBlockWithSameNameNotSupported);
                    }
                }
            }

            return SinamicsResult.Ok;
        }

        private static bool IsBlockFromAlreadyUsedLibrary(IDomainObject resolvedObject, DcbLibType dcbLibraryType)
        {
            UBlockType blockType = new UBlockType(resolvedObject);
            string existingLib = dcbLibraryType.Parent.Folder.Library.OaDescriptor.LibraryName;
            // A type with no library never matches. Names are compared with ordinal string
            // equality.
            if (blockType.ULibrary == null || !blockType.ULibrary.OaDescriptor.LibraryName.Equals(existingLib))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolve org unit (where to paste the block) from copy-paste action the user invoked. It looks for the block at the target location first
        /// and picks the block version nearest to the one the user has required.
        /// </summary>
        /// <param name="input">The input BlockType, either of mode standard block, extension library block or mixed</param>
        /// <param name="destination">The destination in the chart, i.e. the chart</param>
        /// <param name="dcbCatalog">The DCB library type catalog to be used for looking up the DCB type</param>
        /// <param name="workingContext">The project to use for evaluating the installed DCB libraries</param>
        /// <param name="context">The provided context</param>
        /// <param name="resolvedObject">Resolved object out parameter</param>
        /// <returns>Siemens.Welrator.ES.ErrorHandling.Result containing ResultCode = Error, in case we could not resolve the clipboard</returns>
        private static IEsResult ResolveOrgUnitFromCopyPaste(IDomainObject input, IDomainObject destination, IWorkingContext workingContext, DcbTypeCatalog dcbCatalog, ResolveBlockTypeHookParameter context, out IDomainObject resolvedObject)
        {
            resolvedObject = null;
            // Types from outside SINAMICS cannot be pasted here.
            if (!input.IsDomainObjectUnderSinamics())
            {
                return SinamicsResult.ErrorTargetSystemIncompatible;
            }

            // Other pasted objects need no type, so they succeed with a null resolved object.
            if (!input.IsTypeOf(BlockTypeClassId))
            {
                // No type (i.e. IfThenElse) => nothing to do
                return SinamicsResult.Ok;
            }

            UBlockType blockType = new UBlockType(input);
            IEsResult creationResult = null;
            // A DCB version object selects the extension library path; otherwise the type is found
            // by name in the standard catalog. Copy-paste always resolves in Output mode.
            if (blockType.DcbBlockVersionObject != null)
            {
                creationResult = ResolveExtensionLibraryType(ResolutionMode.Output, workingContext, blockType.DcbBlockVersionObject, destination, context, out resolvedObject);
            }
            else
            {
                creationResult = ResolveStandardBlockType(context, ResolutionMode.Output, blockType.Name, destination, dcbCatalog, workingContext, out resolvedObject);
            }

            return creationResult;
        }

        /// <summary>
        /// Method for handling the UpdateLibrary with the correct parameters.
        /// </summary>
        /// <param name="workingContext">The workingContext to use</param>
        /// <param name="targetBlockVersionObject">The target block version object data to use</param>
        /// <param name="dcbBlockInstanceObject">The instanceObject to use</param>
        /// <param name="driveObject">The driveObject to use</param>
        /// <returns>The result</returns>
        private static IEsResult UpdateLibrary(IWorkingContext workingContext, ICoreObject targetBlockVersionObject, ICoreObject dcbBlockInstanceObject, UDriveObject driveObject)
        {
            ICoreObject mainNonProgrammableTargetData = DccDeviceNavigation.GetMainNonProgrammableTargetData(driveObject.CoreObject);
            ICoreObject instanceBlockVersion = LibraryHelpers.GetBlockVersionObject(dcbBlockInstanceObject);
            ICoreObject usedLibraryVersionObject;

            // An instance with no version link is linked to the target now, and the library in use
            // is taken from the device.
            if (instanceBlockVersion == null)
            {
                dcbBlockInstanceObject.AddLink(DcbLibraryVersionObjectData.IsInstanceOf, targetBlockVersionObject);
                usedLibraryVersionObject = LibraryHelpers.GetUsedLibraryVersionObject(targetBlockVersionObject, driveObject.UDevice);
                if (usedLibraryVersionObject == null)
                {
                    return SinamicsResult.Ok;
                }
            }
            else
            {
                usedLibraryVersionObject = LibraryHelpers.GetDcbLibraryVersionObject(instanceBlockVersion);
            }

            // When the instance already refers to the target version, no update is made.
            if (instanceBlockVersion != targetBlockVersionObject)
            {
                ULibrary library = new ULibrary(usedLibraryVersionObject);
                ULibrary dcbLibrary = new ULibrary(LibraryHelpers.GetDcbLibraryVersionObject(targetBlockVersionObject));

                // A different library name is rejected with the same error as a same-name clash.
                if (!library.OaDescriptor.LibraryName.Equals(dcbLibrary.OaDescriptor.LibraryName))
                {
                    return new SinamicsResult(SinamicsResultCode.Error_StudioLibBlockWithSameNameNotSupported);
                }

                DcbLibrary dcbLibraryHandle = new DcbLibrary(dcbLibrary.OaDescriptor);
                // Device support for the target library is asserted before anything is rewritten.
                IEsResult result = LibraryHelpers.AssertIsDeviceSupportedByLibrary(workingContext, driveObject.UDevice, dcbLibraryHandle);
                if (!result.IsOK)
                {
                    return result;
                }

                LibraryUpdater updater = new LibraryUpdater(workingContext);
                return updater.UpdateLibrary(library, dcbLibrary, mainNonProgrammableTargetData);
            }

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Method for getting the UDriveObject via a IDomainObject
        /// </summary>
        /// <param name="domainObject">the domain object</param>
        /// <returns>the drive object</returns>
        private static UDriveObject GetDriveObjectViaDomainObject(IDomainObject domainObject)
        {
            return UChartContainer.GetUChartContainer(domainObject).DriveObject;
        }
    }
}
