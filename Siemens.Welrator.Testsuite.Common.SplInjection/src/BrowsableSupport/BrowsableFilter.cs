/*
 * Narrows browsable project objects for a scope and object selector: it keeps supported blocks and
 * folders, finds S7 controller targets under devices, group folders and the project root, reports
 * whether any selected controller is online, and lists blocks, data blocks, PLC data types or tag
 * tables below a chosen scope. For GetChildrenObjects, the scope goes to GetSelectedPLCs, which
 * uses a generic browser set to the ScopeSelector view to expand it to leaf browsables.
 * GetPlcChildren then turns these into model objects and their direct folder children, and a
 * selector-specific filter runs last. For the online check, each selected object is sorted by
 * kind, its controller targets are collected, and the online service is asked about each one until
 * one reports a connection. The only state is a set of readonly selector lookup tables, so calls
 * don't depend on each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Automation.DomainModel;
using Siemens.Automation.DomainServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Testsuite.UIL.Controls.Browsing;
using Siemens.Welrator.HwConfiguration.Basics.Browsing;
using Siemens.Welrator.HwConfiguration.Model;
using Siemens.Welrator.Lang.API.TypeSystem;
using Siemens.Welrator.Lang.Model;
using Siemens.Welrator.Lang.Model.Blocks;
using Siemens.Welrator.Lang.Model.ProgUnit;
using Siemens.Welrator.PlcLanguages.BlockLogic;
using Siemens.Welrator.PlcLanguages.Utilities.Toolbox;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.BrowsableSupport
{
    /// <summary>
    /// Matches each selector string by plain string comparison against the lookup tables below; a
    /// selector found in none of them yields an empty result.
    /// </summary>
    internal class BrowsableFilter
    {
        #region Private Fields

        /// <summary>
        /// Relation name read from a controller target's core object; GetSupportedPLCs keeps a
        /// controller only when this relation links at least one object.
        /// </summary>
        private const string FoldersRelation = "Siemens.Automation.DomainModel.FolderParentData.Folders";
        /// <summary>
        /// Browser id passed to InitBrowser before the ScopeSelector view scope is defined; leaf
        /// and child queries in GetDeviceBrowsables depend on this setup.
        /// </summary>
        private const string m_ScopeSelectorGBId = "ScopeSelector";

        /// <summary>
        /// View scope handed to DefineViewScope right after InitBrowser, in
        /// InitializeGenericBrowser.
        /// </summary>
        private readonly string[] m_ScopeSelectorGBScopes = new[] {"ScopeSelector"};
        /// <summary>
        /// Selectors that filter by exact block class, for example "CodeBlock_OB" keeps only
        /// objects whose language block reports BlockClass.OB; GetChildrenObjects checks this table
        /// before any other.
        /// </summary>
        private readonly Dictionary<string, BlockClass> m_ObjectSelectorBlockTypeCollection = new Dictionary<string, BlockClass>
        {
            {"CodeBlock_FB", BlockClass.FB},
            {"CodeBlock_FC", BlockClass.FC},
            {"CodeBlock_OB", BlockClass.OB}
        };

        /// <summary>
        /// Selectors that keep every child whose browsable type name contains CodeBlockData,
        /// without looking at block class or interface section.
        /// </summary>
        private readonly List<string> m_BlockType = new List<string> {
            "CodeBlock_FB_FC_OB",
            "CodeBlock_Interface_Input",
            "CodeBlock_Interface_Output",
            "CodeBlock_Interface_InOut",
            "CodeBlock_Interface_Input_Output_InOut",
            "CodeBlock_Interface_Constant",
            "CodeBlock_Interface_Static",
            "CodeBlock_Interface_Temp"
        };

        /// <summary>
        /// Selectors that keep children whose browsable type name contains EAMTZTagTableData; this
        /// is the last table GetChildrenObjects tries.
        /// </summary>
        private readonly List<string> m_PlcTagType = new List<string> {
            "PLCTagTable_Constants",
            "PLCTagTable_Tags",
            "PLCTagTable"
        };

        /// <summary>
        /// Selectors that keep data blocks accepted by CheckValidGlobalDB.
        /// </summary>
        private readonly List<string> m_GlobalDB = new List<string> {
            "GlobalDataBlock",
            "GlobalDataBlock_Static"
        };

        /// <summary>
        /// Selectors that keep children whose browsable type name contains UserTypeData.
        /// </summary>
        private readonly List<string> m_PlcDataType = new List<string> {
                "PLCDataType",
                "PLCDataType_Member"
        };
        
         #endregion Private Fields

        #region Internal Methods

        /// <summary>
        /// Get block supported by the dll from the given parent
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="relationNames"></param>
        /// <param name="filter"></param>
        /// <param name="sorter"></param>
        /// <param name="collectionBehavior"></param>
        /// <returns>List of supported blocks</returns>
        internal List<IBrowsable> GetSupportedBlocks(IBrowsable parent, string[] relationNames,
            IBrowsingFilter filter = null, IBrowsingSorter sorter = null, BrowsableCollectionBehavior collectionBehavior = BrowsableCollectionBehavior.None)
        {
            // Keeps the related objects in their original order; nothing is deduplicated.
            var returnBrowsableList = new List<IBrowsable>();
            foreach (IBrowsable child in parent.GetRelatedObjects(relationNames, filter, sorter, null, collectionBehavior))
            {
                var coreObject = child as ICoreObject;
                // Folders and units pass straight through so the caller can keep browsing into
                // them, whether or not they hold supported blocks.
                if (coreObject != null && (coreObject.IsTypeOf(typeof(FolderData)) || coreObject.IsTypeOf(typeof(UnitData))))
                {
                    returnBrowsableList.Add(child);
                    continue;
                }
                // Every other child is kept only when it resolves to a language object that
                // reports IsSupported(true); a child that does not resolve is dropped.
                var plcLanguageBlock = IecplUtilities.GetIECPLObject(coreObject);
                if (plcLanguageBlock != null && plcLanguageBlock.IsSupported(true))
                    returnBrowsableList.Add(child);
            }
            return returnBrowsableList;
        }

        /// <summary>
        /// Get a target from Deviceitem or Inside Project Root
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="relationNames"></param>
        /// <param name="filter"></param>
        /// <param name="sorter"></param>
        /// <param name="collectionBehavior"></param>
        /// <returns>List of supported blocks</returns>
        internal List<IBrowsable> GetTargetFromProjectRoot(IBrowsable parent, string[] relationNames,
            IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            var supportedBrowsables = new List<IBrowsable>();
            // Only the ToDeviceLevelBrowsables relation is answered; any other first relation name
            // returns an empty list. relationNames must have at least one entry or the index
            // throws.
            if (relationNames[0] == "Siemens.Welrator.HwConfiguration.Basics.Browsing.ToDeviceLevelBrowsables")
            {
                // The browser comes from the parent's working context, so the parent must be a
                // core object that provides an IWorkingContextProvider.
                var genericBrowser = (parent as ICoreObject).GetService<IWorkingContextProvider>().WorkingContext.DlcResolver
                    .Get<IGenericBrowser>();
                // The DeviceSelector view decides which children GetChildren returns;
                // non-persisted objects are included too.
                genericBrowser.InitBrowser("DeviceSelector");
                foreach (var child in genericBrowser.GetChildren(parent, null, null, null,
                    BrowsableCollectionBehavior.IncludeNonPersistedObjects).Cast<IBrowsable>().ToList())
                {
                    // A device node does not hold its controllers directly: the
                    // DeviceDCToPrimaryDC relation leads to its primary domain contexts, and each
                    // one is checked.
                    if (child.GetBrowsableType().TypeName
                        == "Siemens.Welrator.HwConfiguration.DomainContext.Device.")
                    {
                        foreach (var domainContext in child.GetRelatedObjects(
                            new[] { "Siemens.Welrator.HwConfiguration.DomainContext.DeviceDCToPrimaryDC" }, null, null, null,
                            BrowsableCollectionBehavior.IncludeNonPersistedObjects)
                            .OfType<IDomainContext>().ToList())
                            GetSupportedPLCs(domainContext, supportedBrowsables);
                        // Device nodes are fully handled above; skipping here keeps the
                        // primary-context check below from running on the same child.
                        continue;
                    }
                    // A primary domain context that is a direct child is checked as it is.
                    if (child.GetBrowsableType().TypeName
                        == "Siemens.Welrator.HwConfiguration.DomainContext.Primary.")
                        GetSupportedPLCs(child as IDomainContext, supportedBrowsables);
                }
            }
            return supportedBrowsables;
        }

        private static void GetSupportedPLCs(IDomainContext primaryDomainContext,
            List<IBrowsable> supportedBrowsables)
        {
            // A null context or a context without a model representation adds nothing.
            var primaryDomainContextBrowsable = primaryDomainContext?.ModelRepresentation;
            if (primaryDomainContextBrowsable == null) return;
            // Two checks on the model representation: its runtime class name must be
            // S7ControllerTargetDataImplementation, and FoldersRelation must link at least one
            // object. A null link collection counts as 0, so it is rejected. The domain context is
            // added, not its model object.
            if (primaryDomainContextBrowsable.GetType().Name == "S7ControllerTargetDataImplementation" &&
                primaryDomainContextBrowsable is ICoreObject s7ControllerCoreObject &&
                ((s7ControllerCoreObject.GetLinkedObjects(FoldersRelation, GetLinkedObjectsFlags.Default)?.Count ?? 0) > 0))
                supportedBrowsables.Add(primaryDomainContext as IBrowsable);
        }


        /// <summary>
        /// Get target supported by the dll from the given parent
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="relationNames"></param>
        /// <param name="filter"></param>
        /// <param name="sorter"></param>
        /// <param name="collectionBehavior"></param>
        /// <returns>List of supported target</returns>
        internal List<IBrowsable> GetSupportedTarget(IBrowsable parent, string[] relationNames,
            IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            var returnBrowsableList = new List<IBrowsable>();
            // The three relation-name checks are independent `if`s, each appending at most one
            // entry. An entry may be null, for example when the parent is not a domain context.
            if (relationNames[0] == "TestsuiteDeviceItems")
            {
                // TestsuiteDeviceItems maps a domain context to its underlying model object.
                var domainContext = (parent as IDomainContext);
                var coreObject = domainContext?.ModelRepresentation;
                returnBrowsableList.Add(coreObject);
            }

            if (relationNames[0] == "PrimaryDomainContext")
            {
                // PrimaryDomainContext maps a model object to its primary domain context. If none
                // is found, the object itself is returned.
                var coreObject = parent as ICoreObject;
                var workingContext = coreObject.GetService<IWorkingContextProvider>().WorkingContext;
                var primaryDomainContext = GetPrimaryDomainContextBrowsable(coreObject, workingContext);
                returnBrowsableList.Add(primaryDomainContext);
            }

            // AnyDCParent climbs from the domain context's model object to the nearest project or
            // folder ancestor.
            if (relationNames[0] == "Siemens.Welrator.HwConfiguration.DomainContext.Relation.BaseFeature.AnyDCParent")
            {
                 var coreObject = (((parent as IDomainContext)?.ModelRepresentation) as ICoreObject);
              
                // The loop stops on the runtime implementation class name of a project or folder.
                // If no such ancestor is found before GetParent yields null, null is added to the
                // result.
                while (coreObject != null && coreObject.GetType().FullName !="PE.Siemens.Automation.DomainModel.ProjectDataImplementation"
                    && coreObject.GetType().FullName != "PE.Siemens.Automation.DomainModel.FolderDataImplementation")
                {
                    coreObject = coreObject.GetParent();
                }
                
                returnBrowsableList.Add(coreObject as IBrowsable);
            }

            return returnBrowsableList;
        }

        private static IBrowsable GetPrimaryDomainContextBrowsable(ICoreObject coreObject, IWorkingContext workingContext)
        {
            IBrowsable primaryDomainContext = null;
            // Objects without browsing attributes skip every lookup and fall back to themselves at
            // the end.
            var browsingAttributes = coreObject.GetAttributeSet(typeof(IBrowsingAttributes), false) as IBrowsingAttributes;
            if (browsingAttributes != null)
            {
                // The browsing extension is loaded through the DLC manager and used to follow the
                // model-representation-to-domain-context relation.
                var browsingExtension = workingContext.DlcManager.Load(PublicConstants.DlcId_BrowsingExtensionModelRepresentation) as IGenericBrowserBrowsingExtension;
                primaryDomainContext = GetDomainContext(coreObject, browsingExtension);
                if (primaryDomainContext == null)
                {
                    // When the object has no single domain context of its own, its logical
                    // elements are searched. The search stops at the first element that has
                    // browsing attributes, even if that element's lookup also returns null.
                    foreach (ICoreObject child in coreObject.GetLinkedObjects(DeviceData.LogicalElements))
                    {
                        var browsingAttributesForChild = child.GetAttributeSet(typeof(IBrowsingAttributes), false) as IBrowsingAttributes;
                        if (browsingAttributesForChild != null)
                        {
                            primaryDomainContext = GetDomainContext(child, browsingExtension);
                            break;
                        }
                    }
                }
            }
            // Falls back to the object itself as a browsable, so the caller gets a non-null result
            // whenever coreObject implements IBrowsable.
            return primaryDomainContext ?? coreObject as IBrowsable;
        }

        private static IBrowsable GetDomainContext(ICoreObject coreObject, IGenericBrowserBrowsingExtension browsingExtension)
        {
            IBrowsable returnValue = null;
            var domainContexts = browsingExtension?.GetChildren(coreObject as IBrowsable, new[] { PublicConstants.BrowsingExtensionRelationName_ModelRepresentationToDomainContext }, null, null, BrowsableCollectionBehavior.None);

            // Only an unambiguous match counts: one domain context is returned, while none or, for
            // example, two contexts give null, and the caller then tries other sources.
            if (domainContexts != null && domainContexts.Count == 1)
            {
                returnValue = domainContexts[0];
            }

            return returnValue;
        }

        /// <summary>
        ///  Returns true if at least one of the selected plc is online
        /// </summary>
        /// <param name="selectedScopeBrowsables"></param>
        /// <returns>True if atleast one plc is online otherwise False</returns>
        internal bool IsAnyTargetOnline(IList<IBrowsable> selectedScopeBrowsables)
        {
            // Any state other than NotConnected counts as online.
            return (GetSelectedPlcsOnlineState(selectedScopeBrowsables) != TargetOnlineState.NotConnected);
        }

        private TargetOnlineState GetSelectedPlcsOnlineState(IList<IBrowsable> selectedScopeBrowsables)
        {
            // Each call to GetTargetOnlineState overwrites this through its out parameter. The
            // loop only continues after a call that returned false, so the state is NotConnected
            // whenever the next object is examined.
            var targetState = TargetOnlineState.NotConnected;
            foreach (ICoreObject selectedObject in selectedScopeBrowsables.Cast<ICoreObject>().ToList())
            {
                var isFolder = IsFolder(selectedObject as IBrowsable);

                // The project root is recognized by its model object type, while the controller
                // check below compares the runtime implementation class name.
                if (selectedObject.GetObjectType().FullName == "Siemens.Automation.DomainModel.ProjectData")
                {
                    // Gathers controllers from the project's group folders and devices; the first
                    // connected one ends the search.
                    var coreObjects = GetPLCsFromProjectRoot(selectedObject);
                    if (coreObjects == null)
                        return targetState;

                    foreach (var coreObject in coreObjects)
                    {
                        if (GetTargetOnlineState(coreObject, out targetState))
                            return targetState;
                    }
                    continue;
                }
                else if (selectedObject.GetType().FullName == "PE.Siemens.Welrator.HwConfiguration.Model.S7ControllerTargetDataImplementation")
                {
                    if (!GetTargetOnlineState(selectedObject, out targetState))
                        continue;
                    return targetState;
                }
                else if (isFolder)
                {
                    // Group folders are searched recursively for controllers under their devices.
                    // Any stops at the first connected one, so targetState holds that controller's
                    // state.
                    var deviceDatas = GetGroupDeviceData(selectedObject, new List<ICoreObject>());
                    if (deviceDatas == null)
                        return targetState;

                    if (!deviceDatas.Any(device => GetTargetOnlineState(device, out targetState)))
                        continue;
                    
                    return targetState;
                }
                else
                {
                    // Other objects, such as blocks or units, are queried through the target
                    // returned by GetTarget. A null target makes GetTargetOnlineState throw.
                    if (GetTargetOnlineState(selectedObject.GetTarget(), out targetState))
                        return targetState;
                }
            }

            return targetState;
        }

        private bool GetTargetOnlineState(ICoreObject device, out TargetOnlineState targetState)
        {
            // The online service is resolved through the device's own working context. A null
            // device, or one that provides no context, ends up here with a null service.
            var workingContext = ((device as IServiceProvider)
                ?.GetService(typeof(IWorkingContextProvider)) as IWorkingContextProvider)?.WorkingContext;
            var onlineService = (IOnlineService)workingContext?.DlcManager.Load("Siemens.Automation.DomainServices.OnlineService");

            if (onlineService == null)
            {
                // A missing online service ends the whole scan with an exception instead of being
                // read as offline.
                throw new InvalidDataException("onlineService");
            }

            targetState = onlineService.GetOnlineState(device);
            return targetState != TargetOnlineState.NotConnected;
        }


        /// <summary>
        /// Recurses through nested folders and fills the list the caller passed in; the same list
        /// instance is returned.
        /// </summary>
        private static List<ICoreObject> GetGroupDeviceData(ICoreObject folderCoreObject,
            List<ICoreObject> listofDevice)
        {
            // Only devices and folders are fetched from the folder's aggregated elements,
            // including non-persisted objects and relations.
            var deviceType = folderCoreObject.Context.Meta.GetObjectType(DeviceData.FullName);
            var folderType = folderCoreObject.Context.Meta.GetObjectType(FolderData.FullName);
            var types = new[] { deviceType, folderType };
            using (var deviceColl = folderCoreObject.GetLinkedObjects(
                FolderData.AggregatedElements, types,
                GetLinkedObjectsFlags.ConsiderNonPersistedObjects | GetLinkedObjectsFlags.ConsiderNonPersistedRelations))
            {
                foreach (ICoreObject deviceItem in deviceColl)
                {
                    // Subfolders recurse into the same list; devices add their controller targets
                    // through GetAllPLC.
                    if (deviceItem.GetObjectType().IsTypeOf(FolderData.FullName))
                    {
                        GetGroupDeviceData(deviceItem, listofDevice);
                    }
                    else
                    {
                        listofDevice.AddRange(GetAllPLC(deviceItem));
                    }
                }
            }

            return listofDevice;
        }

        private static List<ICoreObject> GetPLCsFromProjectRoot(ICoreObject selectedObject)
        {
            var listofDevice = new List<ICoreObject>();
            var coreType = selectedObject.Context.Meta.GetObjectType(DeviceData.FullName);
            var folderType = selectedObject.Context.Meta.GetObjectType(FolderData.FullName);
            var types = new[] { coreType, folderType };
            // Top-level folders of the project: only those whose browsable type is a device group
            // folder are expanded. Other folder kinds and devices returned by this relation are
            // skipped here.
            using (var deviceColl = selectedObject.GetLinkedObjects(ProjectData.Folders, types,
                GetLinkedObjectsFlags.ConsiderNonPersistedObjects | GetLinkedObjectsFlags.ConsiderNonPersistedRelations))
            {
                foreach (ICoreObject deviceItem in deviceColl)
                {
                    if (IsFolder(deviceItem as IBrowsable))
                    {
                        var listofData = GetGroupDeviceData(deviceItem, new List<ICoreObject>());
                        if (listofData != null)
                            listofDevice.AddRange(listofData);
                    }
                }
            }
            
            // Devices linked directly to the project are expanded as well. A controller reachable
            // both ways would appear twice, because the list isn't deduplicated.
            using (var coreDevContext = selectedObject.GetLinkedObjects(ProjectData.Devices,
                GetLinkedObjectsFlags.ConsiderNonPersistedObjects | GetLinkedObjectsFlags.ConsiderNonPersistedRelations))
            {
                foreach (ICoreObject deviceItem in coreDevContext)
                { 
                    listofDevice.AddRange(GetAllPLC(deviceItem)); 
                }
            }
            
            return listofDevice;
        }

        private static List<ICoreObject> GetAllPLC(ICoreObject selectedCoreObject)
        {
            var listOfData = new List<ICoreObject>();
            // Controller targets are found at two depths: under each device item of the device,
            // and directly under the device.
            var controllerTargetType = selectedCoreObject.Context.Meta.GetObjectType(ControllerTargetData.FullName);
            var deviceItemType = selectedCoreObject.Context.Meta.GetObjectType(DeviceItemData.FullName);
            
            using (var coreDevColl = selectedCoreObject.GetLinkedObjects(DeviceData.DeviceItems, deviceItemType,
                GetLinkedObjectsFlags.ConsiderNonPersistedObjects | GetLinkedObjectsFlags.ConsiderNonPersistedRelations))
            {
                foreach (ICoreObject deviceItem in coreDevColl)
                {
                    // The DeviceItems relation is read on the device item itself, filtered to
                    // controller targets.
                    using (var coreConColl = deviceItem.GetLinkedObjects(DeviceData.DeviceItems, controllerTargetType,
                        GetLinkedObjectsFlags.ConsiderNonPersistedObjects | GetLinkedObjectsFlags.ConsiderNonPersistedRelations))
                    {
                        listOfData.AddRange(coreConColl.Cast<ICoreObject>());
                    }
                }
            }
           
            // Second pass: controller targets linked directly to the device.
            using (var deviceItemCollection = selectedCoreObject.GetLinkedObjects(DeviceData.DeviceItems, controllerTargetType,
                GetLinkedObjectsFlags.ConsiderNonPersistedObjects | GetLinkedObjectsFlags.ConsiderNonPersistedRelations))
            {
                listOfData.AddRange(deviceItemCollection.Cast<ICoreObject>());
            }
      
            return listOfData;
        }

        private static bool IsFolder(IBrowsable browsable)
        {
            // Only device group folders count; other folder kinds return false.
            return browsable.GetBrowsableType().IsTypeOf("Siemens.Automation.DomainModel.FolderData.DeviceGroupFolder");
        }

        /// <summary>
        /// Gets the PLCs target device's children objects say FB, FC, DB
        /// </summary>
        /// <param name="selectedScopeBrowsables"> folder and device target objects</param>
        /// <param name="objectSelector"> block or plcTag</param>
        /// <returns> </returns>
        internal IList<IBrowsable> GetChildrenObjects(IList<IBrowsable> selectedScopeBrowsables, string objectSelector)
        {
            // The scope is expanded and its children collected before the selector is checked, so
            // an unknown selector still does this work and then returns an empty list.
            var listOfSelectedPlC = GetSelectedPLCs(selectedScopeBrowsables);
            var listOfContainerChildren = GetPlcChildren(listOfSelectedPlC);
            var listOfSupportedBrowsables = new List<IBrowsable>();
            // The exact block-class table is checked first, so "CodeBlock_FB" filters by block
            // class and never reaches the broader code-block name match below.
            if (m_ObjectSelectorBlockTypeCollection.ContainsKey(objectSelector)) 
            {
                return GetRelevantBlocksForScope(objectSelector, listOfContainerChildren);
            }

            if (m_BlockType.Contains(objectSelector))
            {
                // Matches on a substring of the browsable type name, so any type whose name
                // contains CodeBlockData passes.
                return listOfContainerChildren.Where(x => x.GetBrowsableType().TypeName.Contains("Siemens.Welrator.Lang.Model.Blocks.CodeBlockData")).ToList();
            }

            if (m_GlobalDB.Contains(objectSelector))
            {
                listOfSupportedBrowsables.AddRange(listOfContainerChildren.Where(scopeBrowsable => CheckValidGlobalDB(scopeBrowsable)));
                return listOfSupportedBrowsables;
            }

            if (objectSelector == "InstanceDataBlock")
            {
                // InstanceDataBlock is matched by exact string, not through a table.
                return GetRelevantInstanceBlocksForScope(listOfContainerChildren);
            }
            if (m_PlcDataType.Contains(objectSelector))
            {
                return listOfContainerChildren.Where(x => x.GetBrowsableType().TypeName.Contains("Siemens.Welrator.Lang.Model.Blocks.UserTypeData")).ToList();
            }

            if (m_PlcTagType.Contains(objectSelector))
            {
                
                return listOfContainerChildren.Where(x => x.GetBrowsableType().TypeName.Contains("Siemens.Automation.DomainModel.EAMTZTagTableData")).ToList();
            }

            return listOfSupportedBrowsables;
        }
        #endregion Internal Methods

        # region Private Methods

        private static IList<IBrowsable> GetRelevantInstanceBlocksForScope(IList<IBrowsable> scopeBrowsables)
        {
            return scopeBrowsables.Where(x =>
            {
                // Children that don't resolve to a data block are excluded.
                var t = IecplUtilities.GetIECPLObject((ICoreObject)x) as IDataBlock;
                if (t != null)
                {
                    // All three conditions must hold: the type name contains DataBlockData, IsIDB
                    // is true, and the data block type is neither Instance_Data_Block_Id nor
                    // GlobalDBCreatedFromUDT.
                    return (x.GetBrowsableType().TypeName.Contains("Siemens.Welrator.Lang.Model.Blocks.DataBlockData")
                            && t.IsIDB
                            && (!(t.DatablockType.Type == DatablockType.Instance_Data_Block_Id) && !(t.DatablockType.Type == DatablockType.GlobalDBCreatedFromUDT)));
                }
                
                return false;
            }).ToList();
        }

        private IList<IBrowsable> GetRelevantBlocksForScope(string objectSelector, IList<IBrowsable> scopeBrowsables)
        {

            // The selector is known to be a key, because GetChildrenObjects checks ContainsKey
            // first; the indexer throws for any other string.
            var blockType = m_ObjectSelectorBlockTypeCollection[objectSelector];
            var listOfSupportedBrowsables = new List<IBrowsable>();
            foreach (var scopeBrowsable in scopeBrowsables)
            {
                // Every scope browsable must be an ICoreObject, or the cast throws. Objects with
                // no language block are skipped.
                var blockObject = IecplUtilities.GetIECPLObject((ICoreObject)scopeBrowsable);
                if (blockObject != null && blockObject.Blocktype == blockType)
                {
                    listOfSupportedBrowsables.Add(scopeBrowsable);
                }
            }

            return listOfSupportedBrowsables;
        }

        private bool CheckValidGlobalDB(IBrowsable scopeBrowsable)
        {
            var isValidGlobalDB = false;
            // Anything that does not resolve to a data block is rejected at once.
            if (!(IecplUtilities.GetIECPLObject((ICoreObject)scopeBrowsable) is IDataBlock dataBlock))
            {
                return false;
            }
            // Accepts exactly these four data block types; every other type falls through and
            // stays false.
            switch (dataBlock.DatablockType.Type)
            {
                case DatablockType.No_Data_Block_Id:
                case DatablockType.Data_Block_Id:
                case DatablockType.Instance_Data_Block_Id:
                case DatablockType.GlobalDBCreatedFromUDT:
                    isValidGlobalDB = true;
                    break;

            }
            return isValidGlobalDB;
        }

        private IList<IBrowsable> GetSelectedPLCs(IList<IBrowsable> selectedScopeBrowsables)
        {
            foreach (var scopeBrowsable in selectedScopeBrowsables)
            {
                // Every scope browsable must be an ICoreObject, or the cast throws.
                var coreobject = (ICoreObject)scopeBrowsable;
                var fullName = scopeBrowsable.GetType().FullName;
                // If any entry is a project, a controller target, a folder or a unit, the whole
                // list is expanded to leaf devices. Reassigning the variable does not change the
                // enumeration already running over the original list.
                if ((coreobject.GetObjectType().FullName == "Siemens.Automation.DomainModel.ProjectData")
                    || fullName == "PE.Siemens.Welrator.HwConfiguration.Model.S7ControllerTargetDataImplementation"
                    || fullName == "PE.Siemens.Automation.DomainModel.FolderDataImplementation"
                    || fullName == "PE.Siemens.Welrator.Lang.Model.ProgUnit.UnitDataImplementation")
                {
                    selectedScopeBrowsables = GetAllDevices(selectedScopeBrowsables);
                }
            }
            return selectedScopeBrowsables;
        }

        private IList<IBrowsable> GetAllDevices(IList<IBrowsable> devices)
        {
            // Empty or null input returns an empty list without creating a browser.
            if (devices == null || devices.Count == 0)
            {
                return new List<IBrowsable>();
            }

            // The browser must be set up before browsing, because IsLeaf and GetChildren depend on
            // its ScopeSelector view.
            var scopeSelectorGenericBrowser = InitializeGenericBrowser(devices);

            return GetDeviceBrowsableCollection(
                    devices, BrowsableCollectionBehavior.ExcludeNonPersistedObjects,
                    scopeSelectorGenericBrowser, false).ToList();
        }
        private IGenericBrowser InitializeGenericBrowser(IList<IBrowsable> devices)
        {
            IWorkingContext workingContext = null;
            if (devices.Count > 0)
            {
                // The working context comes from the first device only; the whole list is browsed
                // within it.
                workingContext = (devices[0] as IServiceProvider)?.GetService(typeof(IWorkingContextProvider)) is IWorkingContextProvider contextProvider
                    ? contextProvider.WorkingContext
                    : null;
            }

            var scopeSelectorGenericBrowser = workingContext?.DlcResolver.Get<IGenericBrowser>("Siemens.Automation.CommonServices.GenericBrowser");

            if (scopeSelectorGenericBrowser != null)
            {
                scopeSelectorGenericBrowser.InitBrowser(m_ScopeSelectorGBId);
                scopeSelectorGenericBrowser.DefineViewScope(m_ScopeSelectorGBScopes);
            }
            else
            {
                // No working context, or no generic browser service, stops the call with an
                // exception.
                throw new FrameApplicationException("GenericBrowser couldn't be initialized");
            }

            return scopeSelectorGenericBrowser;
        }

        private IEnumerable<IBrowsable> GetDeviceBrowsableCollection(
            IEnumerable<IBrowsable> browsableCollection, BrowsableCollectionBehavior browsableCollectionBehavior,
            IGenericBrowser scopeSelectorGenericBrowser, bool throwException = true)
        {
            if (browsableCollection == null)
            {
                throw new ArgumentNullException("browsableCollection");
            }

            if (scopeSelectorGenericBrowser == null)
            {
                throw new ArgumentNullException("scopeSelectorGenericBrowser");
            }

            // Copying into a List runs the lazy traversal at once, so any exception from
            // GetDeviceBrowsables surfaces here. The stated collection behavior is then applied by
            // BrowsableCollection.
            return new BrowsableCollection(
                new List<IBrowsable>(
                    GetDeviceBrowsables(
                        browsableCollection, scopeSelectorGenericBrowser, throwException)),
                browsableCollectionBehavior).Cast<IBrowsable>();
        }


        private IEnumerable<IBrowsable> GetDeviceBrowsables(IEnumerable<IBrowsable> browsableCollection,
        IGenericBrowser scopeSelectorGenericBrowser, bool throwException)
        {
            // Breadth-first traversal: the inputs are queued in order and children are appended
            // behind them. Leaves are yielded in queue order.
            var deviceAndGroupFolderBrowsables = new Queue<IBrowsable>(browsableCollection);

            while (deviceAndGroupFolderBrowsables.Any())
            {
                var browsable = deviceAndGroupFolderBrowsables.Dequeue();

                // Leaves are yielded, and their children are still queued. Anything a leaf returns
                // from GetChildren is visited too.
                if (scopeSelectorGenericBrowser.IsLeaf(browsable))
                {
                    yield return browsable;
                }
                else if (throwException && !IsFolder(browsable))
                {
                    throw new FrameApplicationException(
                        "ScopeSelector GB BrowsableCollection contains a Browsable, which is neither GroupFolder Browsablenor a Leaf Browsable.");
                }

                using (var children = scopeSelectorGenericBrowser.GetChildren(browsable, BrowsableCollectionBehavior.None))
                {
                    // A node with no children adds nothing; the continue still disposes the child
                    // collection through the using block.
                    if (children == null || children.Count <= 0) continue;

                    foreach (IBrowsable childBrowsable in children)
                    {
                        deviceAndGroupFolderBrowsables.Enqueue(childBrowsable);
                    }
                }
            }
        }

        private IList<IBrowsable> GetPlcChildren(IList<IBrowsable> browsableCollection)
        {
            IList<ICoreObject> browsableValue = new List<ICoreObject>(browsableCollection.Count);
            foreach (IBrowsable currentBrowsable in browsableCollection)
            {
                // Deleted browsables are dropped before their model object is looked up.
                if (!currentBrowsable.IsDeleted)
                {
                    IBrowsable modelObject = BrowsableHelper.GetModelObject(currentBrowsable);
                    // The model object must be an ICoreObject, or this cast throws.
                    browsableValue.Add((ICoreObject)modelObject);
                }
            }
            // Each model object is replaced by its direct items and the results are flattened into
            // one list. For example, a folder with three elements and one device give four
            // entries.
            return (browsableValue.SelectMany(deviceItem => GetDeviceItems(deviceItem))).ToList().Cast<IBrowsable>().ToList();
        }

        private IList<ICoreObject> GetDeviceItems(ICoreObject devices)
        {
            IList<ICoreObject> deviceItems = new List<ICoreObject>();
            // A folder contributes only its direct aggregated elements, without recursing. Any
            // other object contributes itself.
            if (devices.GetObjectType().IsTypeOf(FolderData.FullName))
            {
                using (var childrenDeviceItemsCollection = devices.GetLinkedObjects(FolderData.AggregatedElements))
                {
                    foreach (ICoreObject childDeviceItems in childrenDeviceItemsCollection)
                    {
                        deviceItems.Add(childDeviceItems);
                    }
                }
            }
            else
            {
                deviceItems.Add(devices);
            }

            return deviceItems;
        }
        #endregion Private Methods
    }
}
