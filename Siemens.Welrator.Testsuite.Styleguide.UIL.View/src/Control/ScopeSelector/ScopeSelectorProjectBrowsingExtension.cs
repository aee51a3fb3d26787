namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector {
    using System;

    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.Common.Services.BrowsableMgmt.Browsable;
    using Siemens.Welrator.Testsuite.Common.TargetProvider;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;

    /// <summary>
    /// Supplies scope-selector children starting from the project root, through the TslApp target
    /// UI data provider. It mirrors the PLC extension except for the final provider call.
    /// </summary>
    internal class ScopeSelectorProjectBrowsingExtension : IGenericBrowserBrowsingExtension {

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
            // parentBrowsable is not checked here. GetChildren rejects a null parent.
            if (relationNames == null) {
                throw new ArgumentNullException("relationNames");
            }

            // This routes to this class's own GetChildren. With no target collection the behavior
            // is All. Otherwise the existing collection's behavior is kept.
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
        public IBrowsableCollection GetChildren(IBrowsable parentBrowsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior) {
            if (relationNames == null) {
                throw new ArgumentNullException("relationNames");
            }
            if (parentBrowsable == null) {
                throw new ArgumentNullException("parentBrowsable");
            }
            // Resolved from the target repository on every call. Nothing is cached between calls.
            var targetDataProvider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.SPL);
            if(targetDataProvider == null ) {
                // A missing data provider gives InvalidOperationException, while a missing UI
                // provider below gives InvalidCastException.
                throw new InvalidOperationException("Target configuration not available");
            }
            var targetUiDataProvider = targetDataProvider.GetUIDataProvider();
            if(targetUiDataProvider == null) {
                throw new InvalidCastException("Target-UI Configuration not available");
            }
            // Unlike the PLC extension, this asks for the targets under the project root. All
            // browsing arguments are passed through unchanged.
            return new BrowsableCollection(targetUiDataProvider.GetTargetFromProjectRoot(parentBrowsable, relationNames, filter, sorter, collectionBehavior));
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
