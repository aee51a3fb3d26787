/*
 * Supplies browsing data for SPL injection targets to the UI. Project tree queries are checked and
 * then handed to a new BrowsableSupport.BrowsableFilter, and PLC device lists become a read-only
 * collection sorted by name. Data block lookups get the block service through the target's working
 * context and ask it for data blocks. Network details come from a device item named "PROFINET
 * interface_1": its configuration leads to a node of type 3, and the IP address, subnet mask and
 * router are read from that node. The class has no fields, so nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Welrator.Lang.API.TypeSystem;
using Siemens.Welrator.Lang.Model;
using Siemens.Welrator.Lang.Model.Blocks;
using Siemens.Welrator.PlcLanguages.BlockLogic;
using Siemens.Welrator.HwConfiguration.Basics.Basics;
using Siemens.Welrator.HwConfiguration.Basics.Utilities.Networks;
using Siemens.Welrator.HwConfiguration.Model;
using Siemens.Welrator.Testsuite.Common.Services.Utility;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.UI
{
    class UiDataProvider : ITargetUiDataProvider
    {
        /// <summary>
        /// Rejects a null parent, and a null or empty relation name array, with an exception before
        /// any browsing happens. The filter, sorter and collection behavior go to
        /// GetSupportedBlocks unchanged.
        /// </summary>
        public List<IBrowsable> GetSupportedBrowsables(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            if (parent == null) throw new ArgumentNullException("parent", "Parent object can not be null");
            if (relationNames == null || relationNames.Length == 0) throw new ArgumentException("Relation names are mandatory");

            return new BrowsableSupport.BrowsableFilter().GetSupportedBlocks(parent, relationNames, filter, sorter, collectionBehavior);
        }

        /// <summary>
        /// Uses the same argument checks as GetSupportedBlocks, then forwards to the filter's
        /// GetSupportedTarget.
        /// </summary>
        public List<IBrowsable> GetSupportedTarget(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            if (parent == null) throw new ArgumentNullException("parent", "Parent object can not be null");
            if (relationNames == null || relationNames.Length == 0) throw new ArgumentException("Relation names are mandatory");

            return new BrowsableSupport.BrowsableFilter().GetSupportedTarget(parent, relationNames, filter, sorter, collectionBehavior);
        }
        
        /// <summary>
        /// Uses the same argument checks as the other browsing methods, then forwards to the
        /// filter's GetTargetFromProjectRoot.
        /// </summary>
        public List<IBrowsable> GetTargetFromProjectRoot(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            if (parent == null) throw new ArgumentNullException("parent", "Parent object can not be null");
            if (relationNames == null || relationNames.Length == 0) throw new ArgumentException("Relation names are mandatory");

            return new BrowsableSupport.BrowsableFilter().GetTargetFromProjectRoot(parent, relationNames, filter, sorter, collectionBehavior);
        }

        public IBrowsableCollection GetAllSupportedPlc(IBrowsable folderBrowsable)
        {
            if (folderBrowsable == null)
                throw new ArgumentNullException("folderBrowsable");

            // Gathers the PLC core objects found under the folder and keeps only the devices that
            // ProviderUtility.FilterSupportedDevices returns. The result is then wrapped and
            // sorted by ConvertCoreObjectToBrowsableCollection.
            var deviceList = ProviderUtility.FilterSupportedDevices(ProviderUtility.GetAvailablePlcCoreObjects(folderBrowsable));
            return ConvertCoreObjectToBrowsableCollection(deviceList);
        }

        /// <summary>
        /// Has no argument check of its own; the list goes straight to the filter.
        /// </summary>
        public bool IsAnyTargetOnline(IList<IBrowsable> selectedScopeBrowsables)
        {
            return new BrowsableSupport.BrowsableFilter().IsAnyTargetOnline(selectedScopeBrowsables);
        }

        /// <summary>
        /// Returns the collection of TIA UI Browsable objects
        /// </summary>
        /// <param name="selectedScopeBrowsables"></param>
        /// <param name="objectSelector"></param>
        /// <returns>Collection of TIA UI Browsable objects</returns>
        public IList<IBrowsable> GetChildrenObjects(IList<IBrowsable> selectedScopeBrowsables, string objectSelector)
        {
            return new BrowsableSupport.BrowsableFilter().GetChildrenObjects(selectedScopeBrowsables, objectSelector);
        }

        public ITiaUiObject GetTiaUiObject(IBrowsable parentBrowsable, string childId, string objectSelector)
        {
            ITiaUiObject tiaUiObject = null;
            
            // Handles only the tag and constant tag table selectors, matched case-sensitively by
            // ordinal comparison. Any other selector returns null.
            if (String.Compare(objectSelector, "PLCTagTable_Tags", StringComparison.Ordinal) == 0 ||
                String.Compare(objectSelector, "PLCTagTable_Constants", StringComparison.Ordinal) == 0)
            {
                // Builds a new tag table object on each call and returns only the child matching
                // childId.
                tiaUiObject = new SplUiTagTableObject(parentBrowsable, objectSelector, true).GetChild(childId);
            }
            return tiaUiObject;
        }
        
        public void GetPropertyNodeIdAndControlId(IBrowsable selectedTarget, string propertyName, out string nodeId, out string controlId)
        {
            if (selectedTarget == null)
                throw new ArgumentNullException("selectedTarget", "Selected Target can't be null");
            if (propertyName == null)
                throw new ArgumentNullException("propertyName", "Property Name can't be null");
            // Remaps only SetENOAutomatically. Every other property name goes to the dialog info
            // unchanged.
            if (propertyName == "SetENOAutomatically")
            {
                // GRAPH blocks use their own property entry
                var iCoreObject = (ICoreObject)selectedTarget;
                // The cast above throws if the target is not an ICoreObject. The IECPL object is
                // then tested as a block.
                var selectedIecplObject = iCoreObject.GetIECPLObject();
                var iBlock = selectedIecplObject as IBlock;
                // A non-block object, or a block in any language other than GRAPH, keeps the name
                // SetENOAutomatically.
                if(iBlock != null && iBlock.Language == ProgrammingLanguage.GRAPH) 
                    propertyName = "SetENOAutomatically_Graph";
            }
            SplPropertyDialogInfo splPropertyDialogInfo = new SplPropertyDialogInfo();
            // Both out values are filled from the name, which may have been remapped.
            splPropertyDialogInfo.SetPropertyNodeIdAndControlId(propertyName, out nodeId, out controlId);
        }

        public List<IBrowsable> RetrieveDbCollection(IBrowsable plcBrowsable)
        {
            // A null PLC gives an empty list instead of an exception.
            if (plcBrowsable == null)
                return new List<IBrowsable>();
            // The lookup runs on the object returned by GetTarget, not on the browsable itself.
            // The cast throws if the browsable is not an ICoreObject.
            ICoreObject coreObject = ((ICoreObject)plcBrowsable).GetTarget();
            IBlockService blockService = coreObject.GetService<IWorkingContextProvider>().WorkingContext.DlcResolver.Get<IBlockService>();
            // Asks for BlockClass.DataBlock with ProgrammingLanguage.Undefined. Each result is
            // then cast to IBrowsable.
            var dataBlocks = ((IBlockLookupLegacy)blockService).GetBlocksByTypeAndLanguage(coreObject, BlockClass.DataBlock, ProgrammingLanguage.Undefined);
            return dataBlocks.Cast<IBrowsable>().ToList();
        }

        public string GetDbMemberName(IBrowsable plcBrowsable, string userEnteredDbName)
        {
            // A null PLC or an empty name returns the same empty string as a failed search, so
            // callers cannot tell the two apart.
            if (plcBrowsable == null || string.IsNullOrEmpty(userEnteredDbName))
                return string.Empty;

            ICoreObject coreObject = ((ICoreObject)plcBrowsable).GetTarget();
            IBlockService blockService = coreObject.GetService<IWorkingContextProvider>().WorkingContext.DlcResolver.Get<IBlockService>();
            BlockClass blockClass = BlockClass.DataBlock;
            ProgrammingLanguage programmingLanguage = ProgrammingLanguage.Undefined;
            var blocksByTypeAndLanguage = ((IBlockLookupLegacy)blockService).GetBlocksByTypeAndLanguage(coreObject, blockClass, programmingLanguage);

            // Returns the first data block whose name matches under current-culture
            // case-insensitive comparison, using its stored spelling. For example, an input of
            // "mydb" returns "MyDB" if a block with that name exists.
            foreach (var dbMember in blocksByTypeAndLanguage)
            {
                ICoreObject db = dbMember as ICoreObject;
                if (db.GetName().Equals(userEnteredDbName, StringComparison.CurrentCultureIgnoreCase))
                {
                     return db.GetName();
                }
            }
            return string.Empty;
        }

        #region Private methods

        /// <summary>
        /// Throws on a null list. An empty list gives an empty read-only collection.
        /// </summary>
        private IBrowsableCollection ConvertCoreObjectToBrowsableCollection(List<ICoreObject> supportedDevices)
        {
            if (supportedDevices == null)
                throw new ArgumentNullException("supportedDevices");

            IBrowsableCollection browsableCollection = new BrowsableCollection(BrowsableCollectionBehavior.ReadOnly);
            foreach (var coreObject in supportedDevices)
            {
                // Each item is added as the result of an as-cast to IBrowsable.
                IBrowsable browsable = coreObject as IBrowsable;
                browsableCollection.Add(browsable);
            }
            // Sorts by the ICoreAttributes.Name attribute in ascending order, so devices appear
            // alphabetically.
            browsableCollection.ApplySorter(new BrowsingSorter(new SortOrder("Siemens.Automation.ObjectFrame.ICoreAttributes.Name", sortDirection: SortDirection.Ascending)));
            return browsableCollection;
        }

        /// <summary>
        /// Returns null when the browsable is not an ICoreObject, has no device items, or has no
        /// device item named "PROFINET interface_1". Only the first matching interface is read.
        /// </summary>
        public NetworkDetails GetPlcIpAddress(IBrowsable plcBrowsable)
        {
            ICoreObject coreObject = plcBrowsable as ICoreObject;
            // The null-conditional call also returns null when the browsable is not an
            // ICoreObject. That case falls into the null check below.
            ICoreObjectCollection coreObjectCollection = coreObject?.GetLinkedObjects(HWObjectData.DeviceItems, GetLinkedObjectsFlags.NeglectImplicitlyClosed);
            if (coreObjectCollection == null)
                return null;
            // The working context is fetched once, before the loop, and used to resolve the
            // hardware facade for the matching item.
            var workingContext = plcBrowsable.GetService<IWorkingContextProvider>().WorkingContext;
            foreach (ICoreObject item in coreObjectCollection)
            {
                // Matches the name exactly and case-sensitively, so an interface named differently
                // is never read.
                if (item.GetName() == "PROFINET interface_1")
                {
                    // Gets the interface's configuration object. GetPNNode then walks from it to
                    // the linked node.
                    IConfigBase interfaceConfig = workingContext.DlcResolver.Get<IHwcnBasicsFacade>().GetConfigObject(item);
                    IConfigBase nodeConfig = GetPNNode(interfaceConfig);
                    IPAddress ipAddress = new IPAddress(nodeConfig);
                    IPSubnetMask iPSubnetMask = new IPSubnetMask(nodeConfig);
                    IPDefaultRouterAddress iPDefaultRouterAddress = new IPDefaultRouterAddress(nodeConfig);

                    // Builds the result from the string form of each value, in this order: IP
                    // address, subnet mask, default router.
                    return new NetworkDetails(ipAddress.AsString, iPSubnetMask.AsString, iPDefaultRouterAddress.AsString);          
                }
            }
            return null;
        }       

        /// <summary>
        /// Walks the module's DeviceItemNodes in-relations and returns the configuration of the
        /// first item whose NodeType is 3. A null module or a null collection returns null.
        /// </summary>
        private IConfigBase GetPNNode(IConfigObject module)
        {
            IConfigObjectCollection inRelations = module?.LinkAccess.GetObjectCollection((int)NodeData.InRelations.DeviceItemNodes);
            if (inRelations == null)
                return null;

            foreach (IConfigObject item in inRelations)
            {
                // An item without a NodeType attribute reads as -1, so it is skipped like any
                // other node type.
                if (item.AttributeAccess.GetAnyAttribute<int>("NodeType", new AttributeAccessCode(), -1) == 3)
                    return item.ConfigObject;
            }
            return null;
        }
        #endregion
    }    
}
