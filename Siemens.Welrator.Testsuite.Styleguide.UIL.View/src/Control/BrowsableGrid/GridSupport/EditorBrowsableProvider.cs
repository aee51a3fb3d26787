namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport {
    using System;

    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;


    /// <summary>
    /// Provider class for the browsables in the grid
    /// </summary>
    internal class EditorBrowsableProvider : IBrowsableProvider {

        /// <summary>
        /// Default constructor for the EditorBrowsableProvider class.
        /// </summary>
        /// 
        /// <param name="genericBrowser">
        /// The generic browser that should be used.
        /// </param>
        /// 
        /// <param name="childCollectionBehavior">
        /// The behavior of the child collection.
        /// </param>
        /// 
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="genericBrowser" /> is <see langword="null" />.
        /// </exception>
        internal EditorBrowsableProvider(
         IGenericBrowser genericBrowser,
         BrowsableCollectionBehavior childCollectionBehavior = BrowsableCollectionBehavior.All) {

            // Every member reads GenericBrowser without checking it, so a null browser is rejected
            // here rather than failing on first use.
            if (genericBrowser == null) {
                throw new ArgumentNullException("genericBrowser");
            }

            this.GenericBrowser = genericBrowser;
            // Fixed at construction and handed to every GetChildren call, so child lists and the
            // HasChildren answer use the same collection behavior.
            m_ChildCollectionBehavior = childCollectionBehavior;
        }

        //
        // Method: OnGetRealPropertyName
        //
        /// <summary>
        /// Returns the real name for a property name in a
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable" /> object.
        /// Typically, this method is used when a custom alias name is set for a property
        /// and the real property name is needed to access this property.
        /// If the <paramref name="propertyName" /> doesn't have an alias,
        /// this method returns the same name.
        /// </summary>
        /// 
        /// <param name="browsable">
        /// The browsable that contains the property.
        /// </param>
        /// 
        /// <param name="propertyName">
        /// The current name of the property.
        /// </param>
        /// 
        /// <returns>
        /// The real name of the property name. This is the name as defined
        /// in the <see cref="Siemens.Automation.DomainServices.Interfaces.IDomainObject" />.
        /// </returns>
        protected string OnGetRealPropertyName(
         IBrowsable browsable, string propertyName) {

            // Starting from the given name makes a null or empty answer from the browser fall back
            // to it. For example, "Name" with no alias stays "Name".
            string result = propertyName;

            string attributeName = GenericBrowser.GetRealAttributeName(browsable, propertyName);
            if (!String.IsNullOrEmpty(attributeName)) {
                result = attributeName;
            }

            return result;
        }

        //
        // Method: OnGetChildren
        //
        /// <summary>
        /// Returns a collection of children for a
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable" /> object in the tree.
        /// </summary>
        /// 
        /// <param name="parent">
        /// The parent object whose children should be returned.
        /// </param>
        /// 
        /// <returns>
        /// A collection of children of type
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsableCollection" />.
        /// </returns>
        protected IBrowsableCollection OnGetChildren(
         IBrowsable parent) {

            // OnFilter is null until someone sets it through IBrowsableProvider.Filter.
            var children =
               GenericBrowser.GetChildren(
                parent, OnFilter, childCollectionBehavior: m_ChildCollectionBehavior);

            return children;
        }

        //
        // Method: OnHasChildren
        //
        /// <summary>
        /// Returns whether or not a browsable object has child objects.
        /// </summary>
        /// 
        /// <param name="parent">
        /// The object that child elements should be returned for.
        /// </param>
        /// 
        /// <returns>
        /// <see langword="true" /> if the object has children and <see langword="false" />
        /// if it is a leaf.
        /// </returns>
        protected Boolean OnHasChildren(
         IBrowsable parent) {

            // the IGenericBrowser.GetChildren method is too expensive to use only to tell if an object has children

            // calling GenericBrowser.IsLeaf only gives a quick hint, but in case a leaf
            // returns it's leaf property false it doesn't work
            if (GenericBrowser.IsLeaf(parent)) {
                // A true from IsLeaf is taken as final. A false is not, so the code falls through
                // to a real child fetch.
                return false;
            }

            bool result = false;

            // in some instances there might be hints in the relations between objects, but honestly
            // the only way to find out if something has children is calling get children and count
            var children = ((IBrowsableProvider)this).GetChildren(parent);
            // A null collection counts as having no children.
            if (children != null && 0 < children.Count) {
                result = true;
            }

            return result;
        }

        //
        // Method: OnGetParent
        //
        /// <summary>
        /// Returns the parent object for a
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable" /> object in the tree.
        /// </summary>
        /// 
        /// <param name="child">
        /// The child whose parent object should be returned.
        /// </param>
        /// 
        /// <returns>
        /// A <see cref="Siemens.Automation.Basics.Browsing.IBrowsable" /> object representing
        /// the parent. If the <paramref name="child" /> doesn't have a parent,
        /// <see langword="null" /> is returned.
        /// </returns>
        protected IBrowsable OnGetParent(
         IBrowsable child) {

            // Returns null for a child without a parent, which the grid treats as a root.
            return GenericBrowser.GetParent(child);
        }

        #region IBrowsableProvider Members

        //
        // Method: GetRealPropertyName
        //
        /// <summary>
        /// Returns the real name for a property name in a
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable" /> object.
        /// Typically, this method is used when a custom alias name is set for a property
        /// and the real property name is needed to access this property.
        /// If the <paramref name="propertyName" /> doesn't have an alias,
        /// this method returns the same name.
        /// </summary>
        /// 
        /// <param name="browsable">
        /// The browsable that contains the property.
        /// </param>
        /// 
        /// <param name="propertyName">
        /// The current name of the property.
        /// </param>
        /// 
        /// <returns>
        /// The real name of the property name. This is the name as defined
        /// in the <see cref="Siemens.Automation.DomainServices.Interfaces.IDomainObject" />.
        /// </returns>
        String IBrowsableProvider.GetRealPropertyName(
         IBrowsable browsable, String propertyName) {

            // Only browsable is checked. propertyName is passed on as given.
            if (browsable == null) {
                throw new ArgumentNullException("browsable");
            }

            return OnGetRealPropertyName(browsable, propertyName);
        }

        //
        // Method: GetChildren
        //
        /// <summary>
        /// Returns a collection of children for a
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable" /> object in the tree.
        /// </summary>
        /// 
        /// <param name="parent">
        /// The parent object whose children should be returned.
        /// </param>
        /// 
        /// <returns>
        /// A collection of children of type
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsableCollection" />.
        /// </returns>
        IBrowsableCollection IBrowsableProvider.GetChildren(
         IBrowsable parent) {

            // Both OnGetChildren and OnHasChildren rely on this check, so neither repeats it.
            if (parent == null) {
                throw new ArgumentNullException("parent");
            }

            return OnGetChildren(parent);
        }

        //
        // Method: HasChildren
        //
        /// <summary>
        /// Returns whether or not a browsable object has child objects.
        /// </summary>
        /// 
        /// <param name="parent">
        /// The object that child elements should be returned for.
        /// </param>
        /// 
        /// <returns>
        /// <see langword="true" /> if the object has children and <see langword="false" />
        /// if it is a leaf.
        /// </returns>
        Boolean IBrowsableProvider.HasChildren(
         IBrowsable parent) {

            if (parent == null) {
                throw new ArgumentNullException("parent");
            }

            return OnHasChildren(parent);
        }

        //
        // Method: GetParent
        //
        /// <summary>
        /// Returns the parent object for a
        /// <see cref="Siemens.Automation.Basics.Browsing.IBrowsable" /> object in the tree.
        /// </summary>
        /// 
        /// <param name="child">
        /// The child whose parent object should be returned.
        /// </param>
        /// 
        /// <returns>
        /// A <see cref="Siemens.Automation.Basics.Browsing.IBrowsable" /> object representing
        /// the parent. If the <paramref name="child" /> doesn't have a parent,
        /// <see langword="null" /> is returned.
        /// </returns>
        IBrowsable IBrowsableProvider.GetParent(
         IBrowsable child) {

            if (child == null) {
                throw new ArgumentNullException("child");
            }

            return OnGetParent(child);
        }

        #endregion
        

        /// <summary>
        /// Overridable property that gets or sets the sorter.
        /// Default value is <see langword="null" />.
        /// </summary>
        protected IBrowsingSorter OnSorter {
            // Auto-property that starts as null. The interface Sorter property reads and writes
            // this same value.
            get;
            set;
        }

        /// <summary>
        /// Overridable property that gets or sets the filter.
        /// Default value is <see langword="null" />.
        /// </summary>
        protected IBrowsingFilter OnFilter {
            get;
            set;
        }

        #region IBrowsableProvider Member
        /// <summary>
        /// These explicit interface members map straight onto the On* properties, so both access
        /// paths share one sorter and one filter.
        /// </summary>
        IBrowsingSorter IBrowsableProvider.Sorter {
            get {
                return this.OnSorter;
            }
            set {
                this.OnSorter = value;
            }
        }

        IBrowsingFilter IBrowsableProvider.Filter {
            get {
                return this.OnFilter;
            }
            set {
                this.OnFilter = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets the current available GenericBrowser instance.
        /// </summary>
        protected internal IGenericBrowser GenericBrowser {
            get;
            private set;
        }

        /// <summary>
        /// Readonly, so the collection behavior cannot change after construction.
        /// </summary>
        private readonly BrowsableCollectionBehavior m_ChildCollectionBehavior;
    }
}
