/*
 * Adds chart children under drive objects during browsing by delegating to the folder service, but
 * only where the drive object supports DCC. Every member fetches the folder service anew through
 * the FolderService property. Each falls back to an empty BrowsableCollectionContainer when the
 * service is missing, or, for additional children, when the parent does not qualify. GetChildren
 * does not look at the parent at all and simply forwards whenever the service exists.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;

namespace Siemens.MC.Drives.Dcc.DccLogic.ESAdapter.BrowsingExtension
{

    /// <summary>
    /// Provides the capability to enhance the default folder browsing behavior.
    /// Default is: add no Charts.
    /// Special: add Charts to drive objects that support them.
    /// </summary>
    internal class ChartFolderBrowsingExtension : IGenericBrowserBrowsingExtension
    {
        /// <summary>
        /// Used both to load the folder service and to build the DccChartDoPartManager; it is not
        /// checked for null here.
        /// </summary>
        private readonly IWorkingContext m_WorkingContext;

        #region ctor
        public ChartFolderBrowsingExtension(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
        }
        #endregion

        private IGenericBrowserBrowsingExtension FolderService
        {
            // Loaded on each read, not cached. A null service stays null through the cast, but a
            // service that does not implement IGenericBrowserBrowsingExtension makes the explicit
            // cast throw.
            get { return (IGenericBrowserBrowsingExtension)Utilities.LoadService<IFolderService>(m_WorkingContext); }
        }

        #region IGenericBrowserBrowsingExtension
        public bool SupportsMultiRelationQuery
        {
            get
            {
                var itf = FolderService;
                return itf != null && itf.SupportsMultiRelationQuery;
            }
        }

        public IBrowsableCollection GetAdditionalChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            // Checked up front because both paths use it: it is passed on to the folder service or
            // its Behavior seeds the empty fallback.
            ArgumentForSQ.VerifyNotNull(targetCollection, nameof(targetCollection));

            // A parent that is not an ICoreObject, or one already deleted, keeps extendWithChart
            // false and ends at the empty fallback.
            var parentCoreObj = parentBrowsable as ICoreObject;
            bool extendWithChart = false;
            if (parentCoreObj != null && !parentCoreObj.IsDeleted)
            {
                // add children of parent
                #region add children of parent
                //Add charts under drive objects if charts are supported
                if (parentCoreObj.IsDriveObject())
                {
                    DccChartDoPartManager doManager = new DccChartDoPartManager(m_WorkingContext, parentCoreObj);
                    extendWithChart = doManager.IsDccSupported();
                }
                #endregion
            }

            // Read once into a local so the service is loaded a single time for both the null
            // check and the call.
            IGenericBrowserBrowsingExtension itf = FolderService;
            if (extendWithChart && itf != null)
            {
                return itf.GetAdditionalChildren(parentBrowsable, relationNames, filter, sorter, targetCollection);
            }

            // An empty collection with the same behavior as the target, so callers get a usable
            // result instead of null.
            return new BrowsableCollectionContainer(targetCollection.Behavior);
        }

        public IBrowsableCollection GetChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            var itf = FolderService;
            if (itf != null)
            {
                return itf.GetChildren(parentBrowsable, relationNames, filter, sorter, collectionBehavior);
            }

            return new BrowsableCollectionContainer(collectionBehavior);
        }
        #endregion
    }
}
