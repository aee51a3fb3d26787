/*
 * Supplies children for folder relations in a browser tree and decides each query by the first
 * relation name only. Organization unit and subfolder relations are resolved from the folder's
 * aggregated elements, filtered by target type, and wrapped so that each element is converted on
 * access. Virtual folder relations are mapped to the core object and handed to a folder service
 * extension loaded by name. Parent relations return a one-element collection holding the parent
 * folder when that folder has the required type. Any other relation, or a parent of the wrong
 * type, yields null.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{

    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.Welrator.FunctionCharts.Logic.Common;


    /// <summary>
    /// Browsing extension for CPU folder navigation.
    /// </summary>
    internal sealed class FolderBrowsingExtension : AbstractDlcBase, IGenericBrowserBrowsingExtension
    {
        #region fields and constructors

        /// <summary>
        /// Singleton constructor.
        /// </summary>
        private FolderBrowsingExtension()
        {
        }

        #endregion

        #region IGenericBrowserBrowsingExtension Members

        /// <summary>
        /// Always throws NotSupportedException; only GetChildren is served.
        /// </summary>
        public IBrowsableCollection GetAdditionalChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Only relationNames[0] is examined, which matches SupportsMultiRelationQuery returning
        /// false. An empty array throws IndexOutOfRangeException.
        /// </summary>
        public IBrowsableCollection GetChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            // Determines the organization unit and subfolder children and the parent folders;
            // the virtual folder relations are passed to the FolderService

            switch (relationNames[0])
            {
                case "OrganizationUnits":
                    {
                        // get all organization unit proxies and convert them
                        var proxyFilter = new TargetTypeFilter("Siemens.Welrator.FunctionCharts.CoreModel.OrgUnitProxyData");
                        // Only the type filter applies to the raw query. The caller's filter and
                        // sorter go to the wrapping collection, together with the proxy converter.
                        var proxies = parentBrowsable.GetRelatedObjects(new[] { "AggregatedElements" }, proxyFilter, null, null, collectionBehavior);
                        return new WrappedBrowsableCollection(proxies, ConvertProxyToOrgUnitBrowsable, filter, sorter, WorkingContext);
                    }
                case "AggregatedFolders":
                    {
                        // get all subfolders and convert them
                        var subfoldersFilter = new TargetTypeFilter("Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder.Subfolder");
                        var subfolders = parentBrowsable.GetRelatedObjects(new[] { "AggregatedElements" }, subfoldersFilter, null, null, collectionBehavior);
                        // Subfolders are converted into folder browsables through BrowsableHelper
                        // rather than being returned raw.
                        return new WrappedBrowsableCollection(subfolders, BrowsableHelper.ConvertCoreToFolderBrowsable, filter, sorter, WorkingContext);
                    }
                case "VirtualFolderOthersRelation":
                case "VirtualFolderChartsRelation":
                case "VirtualFolderGroupsRelation":
                    {
                        // map to domain object
                        var domainBrowsable = (IBrowsable)Tools.MapToCoreObject(parentBrowsable);
                        // A parent that maps to no core object yields no children.
                        if (domainBrowsable == null)
                        {
                            return null;
                        }

                        // The folder service extension is loaded on each such query and receives
                        // the original relation names and behavior unchanged.
                        var service = Tools.LoadDlc<IGenericBrowserBrowsingExtension>(WorkingContext, "Siemens.Automation.DomainServices.FolderService");
                        return service.GetChildren(domainBrowsable, relationNames, filter, sorter, collectionBehavior);
                    }

                case "ParentSystemFolder":
                    {
                        var core = Tools.MapToCoreObject(parentBrowsable);
                        // If mapping fails, the parent is null and is passed to GetFolderType as
                        // is.
                        var parent = core?.GetParent();
                        var folderType = FolderHelper.GetFolderType(parent);
                        // Only a system folder parent is returned; otherwise the switch breaks and
                        // the method falls through to null.
                        if (folderType == FolderHelper.FolderType.System)
                        {
                            return BrowsableHelper.MakeCollection((IBrowsable)parent, collectionBehavior);
                        }
                        break;
                    }
                case "ParentSubfolder":
                    {
                        var core = Tools.MapToCoreObject(parentBrowsable);
                        var parent = core?.GetParent();
                        var folderType = FolderHelper.GetFolderType(parent);
                        // Only a user folder parent qualifies. The cast below throws if the
                        // converter returns anything other than a FolderSnapIn.
                        if (folderType == FolderHelper.FolderType.User)
                        {
                            // to display the sub folder and its proper icon we need to convert it into a folder snapin
                            var folder = (FolderSnapIn)BrowsableHelper.ConvertCoreToFolderBrowsable((IBrowsable)parent);
                            return BrowsableHelper.MakeCollection(folder, collectionBehavior);
                        }
                        break;
                    }
            }

            // for default the browsable collection is empty (no corresponding folder equivalent)
            return null;
        }
        /// <summary>
        /// False tells callers to query one relation at a time, since only the first name is read.
        /// </summary>
        public bool SupportsMultiRelationQuery
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Converter for proxies. It resolves the proxy's browsing master, returns a program
        /// appearance browsable when the master maps to a Program, and otherwise returns the
        /// OrganizationUnit mapping, which may be null. A proxy that maps to no core object gives
        /// null.
        /// </summary>
        private static IBrowsable ConvertProxyToOrgUnitBrowsable(IBrowsable proxy)
        {
            var realProxy = Tools.MapToCoreObject(proxy);
            if (realProxy == null)
            {
                return null;
            }

            var target = FolderHelper.GetBrowsingMaster(realProxy);

            // if this is a program object, create a program appearance browsable
            var program = DomainFactory.Map<Program>(target, false);
            if (program != null)
            {
                return PNVProgram.Create(program);
            }

            return DomainFactory.Map<OrganizationUnit>(target, false);
        }

        #endregion
    }
}
