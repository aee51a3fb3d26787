namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector {
    using System;

    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.Common.Services.BrowsableMgmt.Browsable;
    using Siemens.Welrator.Testsuite.Common.TargetProvider;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;

    /// <summary>
    /// Supplies scope-selector children from the supported targets of the TslApp target data
    /// provider. No filtering is done here beyond what that provider applies.
    /// </summary>
    internal class ScopeSelectorPlcBrowsingExtension : IGenericBrowserBrowsingExtension {

        /// <summary>
        /// Gets all "additional children" of an
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable" /> object.
        /// </summary>
        /// 
        /// <param name="parentBrowsable">
        /// The parent whose children should be returned.
        /// </param>
        /// 
        /// <param name="relationNames">
        /// An array of relationnames the calls will be passed trough.
        /// </param>
        /// 
        /// <param name="filter">
        /// A filter.
        /// </param>
        /// 
        /// <param name="sorter">
        /// A sorter.
        /// </param>
        /// 
        /// <param name="targetCollection">
        /// The 
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsableCollection" />
        /// to which the objects should be added.
        /// </param>
        /// 
        /// <returns>
        /// The children
        /// in an instance of 
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsableCollection" />.
        /// </returns>
        /// 
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="relationNames" /> is
        /// <see langword="null" />.
        /// </exception>
        public IBrowsableCollection GetAdditionalChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection) {
            // parentBrowsable is not checked here. GetChildren checks it.
            if (relationNames == null) {
                throw new ArgumentNullException("relationNames");
            }

            // The interface cast calls this class's own GetChildren. A null target collection
            // means All. Otherwise the caller's collection behavior is inherited, so added
            // children match the collection they join.
            return ((IGenericBrowserBrowsingExtension)this).GetChildren(
                parentBrowsable,
                relationNames,
                filter,
                sorter,
                targetCollection == null
                    ? BrowsableCollectionBehavior.All
                    : targetCollection.Behavior);
        }

        /// <summary>
        /// Gets all "children" of an
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable" /> object.
        /// </summary>
        /// 
        /// <param name="parentBrowsable">
        /// The parent whose children should be returned.
        /// </param>
        /// 
        /// <param name="relationNames">
        /// An array of relationnames the calls will be passed trough.
        /// </param>
        /// 
        /// <param name="filter">
        /// A filter.
        /// </param>
        /// 
        /// <param name="sorter">
        /// A sorter.
        /// </param>
        /// 
        /// <param name="collectionBehavior">
        /// The
        /// <see cref="Siemens.Automation.Basics.Browsing.BrowsableCollectionBehavior" />
        /// to use for the returned collection.
        /// </param>
        /// 
        /// <returns>
        /// The children
        /// in an instance of 
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsableCollection" />.
        /// </returns>
        /// 
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="relationNames" /> or <paramref name="parentBrowsable" /> is
        /// <see langword="null" />.
        /// </exception>
        public IBrowsableCollection GetChildren( IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior) {
            if (relationNames == null) {
                throw new ArgumentNullException("relationNames");
            }
            if (parentBrowsable == null) {
                throw new ArgumentNullException("parentBrowsable");
            }

            // The provider is looked up again on every call.
            var targetDataProvider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.SPL);
            if(targetDataProvider == null) {
                // A missing data provider throws InvalidOperationException, but a missing UI
                // provider throws InvalidCastException. Callers that catch one type do not catch
                // the other.
                throw new InvalidOperationException("Target configuration not available");
            }
            var targetUiDataProvider = targetDataProvider.GetUIDataProvider();
            if(targetUiDataProvider == null) {
                throw new InvalidCastException("Target-UI Configuration not available");
            }
            // The parent, relations, filter, sorter and behavior are all passed through unchanged.
            // The result is wrapped in a new BrowsableCollection.
            return new BrowsableCollection(targetUiDataProvider.GetSupportedTarget(parentBrowsable, relationNames, filter, sorter, collectionBehavior));
        }

        /// <summary>
        /// Gets a value indicating whether 
        /// <see cref="Siemens.Automation.CommonServices.IGenericBrowser" />
        /// supports a multi-relation query.
        /// </summary>
        /// 
        /// <returns>
        /// <see langword="true" /> if a multi-relation queries is supported,
        /// otherwise <see langword="false" />.
        /// </returns>
        public bool SupportsMultiRelationQuery {
            get {
                // Reports that multi-relation queries are not supported.
                return false;
            }
        }
    }
}
