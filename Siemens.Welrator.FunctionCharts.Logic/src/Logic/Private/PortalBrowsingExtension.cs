/*
 * Answers the charts virtual folder relation of a portal node by flattening a folder hierarchy
 * into one collection. GetPortalCollection takes the parent's children and keeps only function
 * chart folders. FindSubfolders then walks each folder recursively, adding every folder's
 * organization unit collection to one container before descending into its subfolders. Both
 * relation lookups go through a FolderBrowsingExtension loaded once per query. Every other
 * relation yields null.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{

    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.FunctionCharts.Logic.Common;


    /// <summary>
    /// Browsing extension for CPU portal navigation.
    /// </summary>
    internal sealed class PortalBrowsingExtension : AbstractDlcBase, IGenericBrowserBrowsingExtension
    {
        #region fields and constructors

        /// <summary>
        /// Singleton constructor.
        /// </summary>
        private PortalBrowsingExtension()
        {
        }

        #endregion

        #region private methods

        /// <summary>
        /// Create the collection of CPU portal elements: Functional charts.
        /// </summary>
        /// <param name="parent">CPU folder with all its objects.</param>
        /// <param name="filter">Apply this filter.</param>
        /// <param name="sorter">Use this sorter.</param>
        /// <returns>Containing IBrowsableCollection instances.</returns>
        private IBrowsableCollection GetPortalCollection(IBrowsable parent, IBrowsingFilter filter, IBrowsingSorter sorter)
        {
            // The caller's filter and sorter already apply at this first level. This weak children
            // collection is disposed once the walk is done.
            var childrenUnfiltered = parent.GetRelatedObjects(new[] { "Children" }, filter, sorter, null, BrowsableCollectionBehavior.WeakCollection);
            // Loaded once and passed down the recursion, so every folder reuses the same instance.
            var folderExtension = Tools.LoadDlc<FolderBrowsingExtension>(this.WorkingContext, "Siemens.Welrator.FunctionCharts.Logic.FolderBrowsingExtension");
            // A strong container that gathers one sub-collection per visited folder; it is handed
            // to the caller as the result.
            var result = new BrowsableCollectionContainer(BrowsableCollectionBehavior.StrongCollection);
            foreach (IBrowsable child in childrenUnfiltered)
            {
                // only use folder objects
                if (child.GetBrowsableType().TypeName == "Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder")
                {
                    this.FindSubfolders(result, child, filter, sorter, folderExtension);
                }
            }

            childrenUnfiltered.Dispose();
            return result;
        }

        /// <summary>
        /// Recursive run through all folders.
        /// </summary>
        private void FindSubfolders(BrowsableCollectionContainer container, IBrowsable folder, IBrowsingFilter filter, IBrowsingSorter sorter, FolderBrowsingExtension folderExtension)
        {
            // collect organization units as well
            var organizationUnitRelation = new string[] { "OrganizationUnits" };
            // Units are added before descending, so a folder's organization units precede those of
            // its subfolders in the container.
            container.AddCollection(folderExtension.GetChildren(folder, organizationUnitRelation, filter, sorter, BrowsableCollectionBehavior.StrongCollection), true);

            var subFolderRelation = new string[] { "AggregatedFolders" };
            // A weak collection used only to drive the recursion and disposed afterwards. The
            // recursion depth equals the folder nesting depth.
            var subFolders = folderExtension.GetChildren(folder, subFolderRelation, filter, sorter, BrowsableCollectionBehavior.WeakCollection);
            foreach (IBrowsable subfolder in subFolders)
            {
                this.FindSubfolders(container, subfolder, filter, sorter, folderExtension);
            }

            subFolders.Dispose();
        }

        #endregion

        #region IGenericBrowserBrowsingExtension Members

        /// <summary>
        /// Not supported; only GetChildren is served.
        /// </summary>
        public IBrowsableCollection GetAdditionalChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            throw new System.NotSupportedException();
        }

        public IBrowsableCollection GetChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            IBrowsableCollection result = null;
            // Only the first relation name is read. Anything other than the charts virtual folder
            // relation leaves the result null.
            switch (relationNames[0])
            {
                case "VirtualFolderChartsRelation":
                    result = this.GetPortalCollection(parentBrowsable, filter, sorter);
                    break;
            }

            return result;
        }
        public bool SupportsMultiRelationQuery
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
