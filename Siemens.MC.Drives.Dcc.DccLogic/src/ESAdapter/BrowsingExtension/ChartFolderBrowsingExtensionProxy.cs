/*
 * Dispatches browsing requests to the chart-folder browsing extension created by whichever
 * boundary component factory is responsible for the parent object. For each call it resolves that
 * factory through ESAdapterUtility using the inherited WorkingContext. It forwards the call if a
 * factory is found and otherwise returns an empty BrowsableCollectionContainer.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.ESAdapter.BrowsingExtension
{
    public class ChartFolderBrowsingExtensionProxy : AbstractDlcBase, IGenericBrowserBrowsingExtension
    {
        public bool SupportsMultiRelationQuery
        {
            get
            {
                // Does not go through a factory: it builds a ChartFolderBrowsingExtension directly
                // on every read, and a null WorkingContext gives false without building one.
                return WorkingContext != null
                       && (new ChartFolderBrowsingExtension(WorkingContext)).SupportsMultiRelationQuery;
            }
        }

        public IBrowsableCollection GetAdditionalChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            var itf = GetResponsibleBrowsingExtension(parentBrowsable);
            if (itf != null)
            {
                return itf.GetAdditionalChildren(parentBrowsable, relationNames, filter, sorter, targetCollection);
            }
            
            // Verified only on the fallback path, where its Behavior is read; on the delegated
            // path the argument goes to the extension unchecked.
            ArgumentForSQ.VerifyNotNull(targetCollection, nameof(targetCollection));
            return new BrowsableCollectionContainer(targetCollection.Behavior);
        }

        public IBrowsableCollection GetChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter,
            BrowsableCollectionBehavior collectionBehavior)
        {
            var itf = GetResponsibleBrowsingExtension(parentBrowsable);
            if (itf != null)
            {
                return itf.GetChildren(parentBrowsable, relationNames, filter, sorter, collectionBehavior);
            }
            
            return new BrowsableCollectionContainer(collectionBehavior);
        }

        private IGenericBrowserBrowsingExtension GetResponsibleBrowsingExtension(IBrowsable parentBrowsable)
        {
            // Parents that are not core objects, including null, and parents with no responsible
            // factory yield null, which sends callers to the empty fallback.
            var parentCoreObj = parentBrowsable as ICoreObject;
            if (parentCoreObj != null)
            {
                var factory = ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(WorkingContext, parentCoreObj);
                if (factory != null)
                {
                    // The explicit cast throws if the responsible factory does not implement
                    // IChartFolderBrowserExtensionFactory; a new extension is created on every
                    // call.
                    return ((IChartFolderBrowserExtensionFactory)factory).CreateChartFolderBrowsingExtension(WorkingContext);
                }
            }

            return null;
        }
    }
}
