using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Common {
    /// <summary>
    /// Helper class used for <see cref="IBrowsable"/>.
    /// </summary>
    public static class BrowsableHelper {
        /// <summary>
        /// An empty array of base types.
        /// </summary>
        public static readonly IBrowsableTypeInfo[] EmptyBaseTypes = new IBrowsableTypeInfo[0];

        /// <summary>
        /// Determines the IBrowsable to a DomainObject or Siemens.ES WorkingContext.
        /// Returns the stringified object if the IBrowsable is not available.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>
        /// The displayable name of the object
        /// </returns>
        public static String GetName(object obj) {
            // The name is resolved in this order: the object's own IBrowsable service, then the
            // browsable of its domain context's model representation, and finally the plain string
            // form of the object.
            IBrowsable browsable = Tools.GetService<IBrowsable>(obj);
            if (browsable == null) {
                Siemens.Automation.Basics.Browsing.IDomainContext dc = Tools.GetService<Siemens.Automation.Basics.Browsing.IDomainContext>(obj);
                // When no domain context is found, the lookup is made on null instead of the
                // context's model representation.
                browsable = Tools.GetService<IBrowsable>(dc == null ? null : (object)dc.ModelRepresentation);
                if(browsable == null) {
                    return Tools.ConvertToString(obj);
                }
            }
            // Because browsable is typed IBrowsable, this call binds to the IBrowsable overload
            // below and does not recurse into this method.
            return GetName(browsable);
        }

        /// <summary>
        /// Retrieves the (cultural invariant) name of the IBrowsable/DomainObject, if existing
        /// or returns the localized type name if the Name property is not available.
        /// </summary>
        /// <param name="browsable"></param>
        /// <returns></returns>
        public static String GetName(this IBrowsable browsable) {
            // A null browsable yields no type info and no name adapter, so the result is an empty
            // string.
            IBrowsableTypeInfo typeInfo = browsable == null ? null: browsable.GetBrowsableType();
            IPropertyAdapter nameAdapter = GetNameAdapter(browsable, typeInfo);
            // An empty name is treated like a missing one, so an object whose name is "" shows its
            // localized type name instead.
            var objectName = nameAdapter == null? null : nameAdapter.PropertyValue?.ToString();
            if (String.IsNullOrEmpty(objectName)) {
                // The result is never null. It falls back to an empty string when neither a name
                // nor a localized type name is available.
                objectName = typeInfo == null ? string.Empty : typeInfo.GetLocalizedTypeName(false)?.ToString() ?? string.Empty;
            }
            return objectName;
        }

        /// <summary>
        /// Retrieves the (cultural invariant) name of the IBrowsable/DomainObject
        /// as <see cref="IPropertyAdapter"/>, if existing, otherwise null
        /// </summary>
        /// <param name="browsable"></param>
        /// <returns></returns>
        public static IPropertyAdapter GetNameAdapter(this IBrowsable browsable) {
            IBrowsableTypeInfo typeInfo = browsable == null ? null : browsable.GetBrowsableType();
            return GetNameAdapter(browsable, typeInfo);
        }

        /// <summary>
        /// Retrieves the (cultural invariant) name of the IBrowsable/DomainObject
        /// as <see cref="IPropertyAdapter"/>, if existing, otherwise null
        /// </summary>
        /// <param name="browsable"></param>
        /// <param name="browsableTypeInfo"></param>
        /// <returns></returns>
        private static IPropertyAdapter GetNameAdapter(IBrowsable browsable, IBrowsableTypeInfo browsableTypeInfo) {
            // The property to read is the one the type info declares as its name attribute.
            // Without type info, or with a null attribute name, no adapter is returned.
            string nameForNameProperty = browsableTypeInfo == null ? null : browsableTypeInfo.GetNameOfNameAttribute();
            if (nameForNameProperty == null) {
                return null;
            }

            // The container is obtained as a service of the browsable, not by casting, so it may
            // be a separate object.
            IPropertyContainer propertyContainer = Tools.GetService<IPropertyContainer>(browsable);
            if (propertyContainer == null) {
                return null;
            }

            // The container's indexer decides what an unknown name yields. For example,
            // AutoCompletionSolution returns null for anything other than "Name".
            return propertyContainer[nameForNameProperty];
        }

        /// <summary>
        /// Converts the given browsable that browses a core object to a browsable object that browses 
        /// a domain object.
        /// </summary>
        /// <param name="browsable">
        /// A browsable object that browses a core object.
        /// </param>
        /// <returns>
        /// A browsable object that browses a domain object.
        /// </returns>
        internal static IBrowsable ConvertCoreToDomainBrowsable(IBrowsable browsable) {
            return Siemens.Welrator.FunctionCharts.Logic.Private.DomainFactory.Map<Siemens.Welrator.FunctionCharts.Logic.Private.DomainObject>(browsable, true);
        }

        /// <summary>
        /// Converts the given browsable that browses a core object to a browsable object that browses 
        /// the corresponding folder.
        /// </summary>
        /// <param name="browsable">
        /// A browsable object that browses a core object.
        /// </param>
        /// <returns>
        /// A browsable object that browses a folder.
        /// </returns>
        internal static IBrowsable ConvertCoreToFolderBrowsable(IBrowsable browsable) {
            // Null is returned when the browsable cannot be mapped to a core object.
            var coreObject = Tools.MapToCoreObject(browsable);
            if (coreObject == null) {
                return null;
            }

            // Precondition: the mapped core object must implement IBusinessLogicConnector.
            // Otherwise the direct cast throws InvalidCastException.
            var businessLogic = ((IBusinessLogicConnector)coreObject).GetBusinessLogic();
            return Tools.GetService<IBrowsable>(businessLogic);
        }

        /// <summary>
        /// Gets the related objects of the given core object. Note, that the IBrowsable core service 
        /// is used to implement this browsability.
        /// </summary>
        /// <param name="coreObject">
        /// The core object to get the related objects of.
        /// </param>
        /// <param name="relationNames">
        /// Names of relation to traverse to get from the current object to related browsable objects. 
        /// May be null. The relation names may contain wildcards, i.e. '*' characters.
        /// </param>
        /// <param name="filter">
        /// A filter to get only browsables that matches the given criteria. May be null to get all 
        /// browsables.
        /// </param>
        /// <param name="sorter">
        /// A sorter to sort the result. May be null for unsorted browsables.
        /// </param>
        /// <param name="preloadAttributes">
        /// Attributes to preload to avoid separate get calls. May be null.
        /// </param>
        /// <param name="collectionBehavior">
        /// The collection behavior to use.
        /// </param>
        /// <returns>
        /// Browsables representing the related objects of the given core browsable.
        /// </returns>
        public static IBrowsableCollection GetRelatedCoreBrowsables(this ICoreObject coreObject, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior) {
            if (coreObject != null) {
                // The core object's IBrowsable core service is used, and the as-cast turns a
                // service of another type into null.
                IBrowsable browsable = coreObject.GetCoreService(typeof(IBrowsable)) as IBrowsable;
                if (browsable != null) {
                    return browsable.GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
                }
            }
            // Null, not an empty collection, is returned when there is no core object or no
            // IBrowsable service.
            return null;
        }

        /// <summary>
        /// Gets the related objects of the given core object. Note, that the IBrowsable core service 
        /// is used to implement this browsability. The retrieved browsables are converted to browsables 
        /// that browse a domain object. 
        /// </summary>
        /// <param name="coreObject">
        /// The core object to get the related objects of.
        /// </param>
        /// <param name="relationNames">
        /// Names of relation to traverse to get from the current object to related browsable objects. 
        /// May be null. The relation names may contain wildcards, i.e. '*' characters.
        /// </param>
        /// <param name="filter">
        /// A filter to get only browsables that matches the given criteria. May be null to get all 
        /// browsables.
        /// </param>
        /// <param name="sorter">
        /// A sorter to sort the result. May be null for unsorted browsables.
        /// </param>
        /// <param name="collectionBehavior">
        /// The collection behavior to use.
        /// </param>
        /// <returns>
        /// Browsables representing the related objects of the given core browsable.
        /// </returns>
        public static IBrowsableCollection GetRelatedDomainBrowsables(this ICoreObject coreObject, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior) {
            // Filter, sorter and preload attributes are withheld from the core query. The filter
            // and sorter are handed to the wrapper instead, so they act on the converted domain
            // browsables rather than on core ones.
            IBrowsableCollection coreBrowsable = GetRelatedCoreBrowsables(coreObject, relationNames, null, null, null, collectionBehavior);
            if (coreBrowsable != null)
            {
                // The working context is derived from the core object itself and is given to the
                // wrapper for mapping.
                return new Siemens.Welrator.FunctionCharts.Logic.Private.WrappedBrowsableCollection(coreBrowsable, ConvertCoreToDomainBrowsable, filter, sorter, Tools.GetWorkingContext(coreObject));
            }
            return null;
        }

        /// <summary>
        /// Creates a browsable collection containing the given browsable. The provided collection behavior 
        /// is used to tell whether this collection offers sorting, filtering etc... Note, the sorting and 
        /// filtering is NOT applied (to save some time)!
        /// </summary>
        /// <param name="browsable">
        /// The browsable to use.
        /// </param>
        /// <param name="collectionBehavior">
        /// The browsable collection behavior.
        /// </param>
        /// <returns>
        /// A browsable collection that contains only the given browsable.
        /// </returns>
        public static BrowsableCollection MakeCollection(IBrowsable browsable, BrowsableCollectionBehavior collectionBehavior) {
            // A null browsable is not rejected and still produces a one-element collection that
            // holds null.
            return new BrowsableCollection(new IBrowsable[] { browsable }, collectionBehavior);
        }

        /// <summary>
        /// Creates a browsable collection containing the given browsable. The filtering and sorting are 
        /// applied on the created collection. Using these optimized methods are faster than adding filters 
        /// and sorters afterwards and the behavior is stated in the provided collectionBehavior.
        /// </summary>
        /// <param name="browsable">
        /// The browsable to use.
        /// </param>
        /// <param name="collectionBehavior">
        /// The browsable collection behavior.
        /// </param>
        /// <param name="filter">
        /// The browsable filter.
        /// </param>
        /// <param name="sorter">
        /// The browsable sorter.
        /// </param>
        /// <returns>
        /// A browsable collection that applies the given filter and sorting.
        /// </returns>
        public static BrowsableCollection MakeCollection(IBrowsable browsable, BrowsableCollectionBehavior collectionBehavior, IBrowsingFilter filter, IBrowsingSorter sorter) {
            // The collection constructor takes the sorter before the filter, the reverse of this
            // method's parameter order.
            return new BrowsableCollection(new IBrowsable[] { browsable }, sorter, filter, collectionBehavior);
        }

        /// <summary>
        /// Wraps the given browsable collection using the provided converter, filter and sorter. The 
        /// given filter and sorter are used in addition to the filter and sorter present in the browsable 
        /// collection. The given workingContext may be null and is used to help mapping ObjectService objects to CoreObject.
        /// </summary>
        /// <param name="source">
        /// Browsable collection to wrap.
        /// </param>
        /// <param name="converter">
        /// Converter that converts the browsables in the wrapped collection. May be null. If the source 
        /// collection is null an <see cref="System.ArgumentNullException"/> will be thrown.
        /// </param>
        /// <param name="filter">
        /// Filter to apply. May be null.
        /// </param>
        /// <param name="sorter">
        /// Sorter to apply. May be null.
        /// </param>
        /// <param name="workingContext">
        /// The working context, that may be null.
        /// </param>
        /// <returns>
        /// A wrapped browsable collection.
        /// </returns>
        public static IBrowsableCollection WrapBrowsableCollection(IBrowsableCollection source, Converter<IBrowsable, IBrowsable> converter, IBrowsingFilter filter, IBrowsingSorter sorter, IWorkingContext workingContext) {
            // A null source is rejected here, before the wrapper is constructed.
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            
            return new Siemens.Welrator.FunctionCharts.Logic.Private.WrappedBrowsableCollection(source, converter, filter, sorter, workingContext);
        }

        /// <summary>
        /// Wraps a given domain collection to a browsable collection.
        /// </summary>
        /// <param name="source">the source ro wrap</param>
        /// <returns>browsable collection based on the given <paramref name="source"/></returns>
        public static IBrowsableCollection WrapDomainCollection(IDomainObjectCollection source) {
            if (source == null) {
                throw new ArgumentNullException(nameof(source));
            }
            // The wrapper takes ownership of the source: disposing the wrapper disposes the
            // source.
            return new WrappedDomainCollection(source);
        }

        /// <summary>
        /// Checks whether a particular browsable type is of type name.
        /// </summary>
        /// <param name="browsable">The browsable to check.</param>
        /// <param name="name">The type to check for.</param>
        /// <returns>True, if this particular browsable matches the type name.</returns>
        public static bool IsTypeOf(this IBrowsable browsable, string name) {
            if (browsable == null) {
                return false;
            }

            // An empty or null type name never matches any type.
            if (string.IsNullOrEmpty(name)) {
                return false;
            }

            return IsTypeOf(browsable.GetBrowsableType(), name);
        }

        /// <summary>
        /// Checks whether a particular browsable type is of type any of the given names.
        /// </summary>
        /// <param name="browsableTypeInfo">The browsable type info to check.</param>
        /// <param name="names">The type names to check for.</param>
        /// <returns>True, if the type matches any of the given type names, False otherwise.</returns>
        public static bool IsTypeOf(this IBrowsableTypeInfo browsableTypeInfo, IEnumerable<string> names) {
            if (browsableTypeInfo == null || names == null) {
                return false;
            }

            var result = false;
            // The loop stops at the first match. An empty name list yields false.
            foreach (var name in names)
            {
                // A null entry in the list simply counts as no match, because the string overload
                // returns false for it.
                result = browsableTypeInfo.IsTypeOf(name);
                if (result) {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks whether a particular browsable type is of type name.
        /// </summary>
        /// <param name="browsableTypeInfo">The browsable type info to check.</param>
        /// <param name="name">The type to check for.</param>
        /// <returns>True, if this particular browsable matches the type name.</returns>
        public static bool IsTypeOf(this IBrowsableTypeInfo browsableTypeInfo, string name) {
            if (browsableTypeInfo == null) {
                return false;
            }

            if (string.IsNullOrEmpty(name)) {
                return false;
            }

            // The type name is compared ordinally and case-insensitively, so "folder" matches a
            // type named "Folder".
            if (name.Equals(browsableTypeInfo.TypeName, StringComparison.OrdinalIgnoreCase)) {
                return true;
            }

            // Base types are searched recursively and depth-first. A null array yields false, and
            // null entries are skipped because the extension method returns false for a null
            // receiver.
            var typeInfos = browsableTypeInfo.GetBaseTypes();
            if (typeInfos == null) {
                return false;
            }

            foreach (var typeInfo in typeInfos)
            {
                if (typeInfo.IsTypeOf(name)) {
                    return true;
                }
            }

            return false;
        }

        #region Helper class to wrap domain collections
        /// <summary>
        /// This adapts a domain object collection to a browsable collection. Every element must be
        /// IBrowsable, since the indexer and enumerator cast each one directly.
        /// </summary>
        private sealed class WrappedDomainCollection : IBrowsableCollection, IBrowsableCollectionEvents {
            private readonly IDomainObjectCollection m_Source;
            private BrowsableCollectionChangedEventHandler m_CollectionChanged;

            public WrappedDomainCollection(IDomainObjectCollection source) {
                this.m_Source = source;
            }

            public void Dispose() {
                this.m_Source.Dispose();
            }

            /// <summary>
            /// Filtering and sorting are not supported, and returning false reports that to
            /// callers.
            /// </summary>
            public bool ApplyFilter(IBrowsingFilter filter) { return false; }
            public bool ApplySorter(IBrowsingSorter sorter) { return false; }
            public BrowsableCollectionBehavior Behavior {
                get {
                    // Only a plain domain object collection advertises optimized Contains and
                    // IndexOf. Other kinds report only Optimized.
                    return this.m_Source.Kind == DomainCollectionKind.DomainObjectCollection
                        ? BrowsableCollectionBehavior.OptimizedContainsIndexOf
                        : BrowsableCollectionBehavior.Optimized;
                }
            }

            public IBrowsingFilter CloneFilter() {
                return null;
            }

            public IBrowsingSorter CloneSorter() {
                return null;
            }

            public bool Contains(IBrowsable value) {
                // A browsable that is not an IDomainObject is never contained. Likewise, IndexOf
                // returns -1 for it.
                var domainObject = value as IDomainObject;
                return domainObject != null && this.m_Source.Contains(domainObject);
            }

            public int IndexOf(IBrowsable value) {
                var domainObject = value as IDomainObject;
                if (domainObject == null) {
                    return -1;
                }

                return this.m_Source.IndexOf(domainObject);
            }

            public int PageSize {
                // Paging is not supported: the size reads 0 and assignments are ignored.
                get { return 0; }
                set { }
            }

            public string[] GetPreloadAttributes() {
                return null;
            }

            public void SetPreloadAttributes(string[] value) {
            }

            public void Refresh() {
            }

            public IBrowsable this[int index] {
                get { return (IBrowsable)this.m_Source[index]; }
            }

            public void CopyTo(Array array, int index) {
                foreach (var domainObject in this.m_Source) {
                    // Elements are written from index onward, one slot each, so the array needs
                    // room for Count slots starting at index.
                    array.SetValue(domainObject, index++);
                }
            }

            public int Count {
                get { return this.m_Source.Count; }
            }

            public bool IsSynchronized {
                get { return false; }
            }

            public object SyncRoot {
                get { return this; }
            }

            public IEnumerator GetEnumerator() {
                foreach (IBrowsable item in this.m_Source) {
                    yield return item;
                }
            }

            public event BrowsableCollectionChangedEventHandler CollectionChangedEvent {
                add {
                    // The wrapper subscribes to the source only when the first handler is added.
                    // Adding two handlers still results in one subscription.
                    var originalHandler = this.m_CollectionChanged;
                    this.m_CollectionChanged += value;
                    if (originalHandler == null && this.m_CollectionChanged != null) {
                        this.m_Source.CollectionChangedEvent += this.Source_CollectionChangedEvent;
                    }
                }

                remove {
                    var originalHandler = this.m_CollectionChanged;
                    this.m_CollectionChanged -= value;
                    // The source subscription is dropped when the last handler goes away, so the
                    // source no longer references the wrapper.
                    if (originalHandler != null && this.m_CollectionChanged == null) {
                        this.m_Source.CollectionChangedEvent -= this.Source_CollectionChangedEvent;
                    }
                }
            }

            private void Source_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e) {
                if (this.m_CollectionChanged != null) {
                    // Each hint is translated by its reason. An Added hint at position 3 becomes
                    // (object, 3, -1), a Removed hint at 3 becomes (object, -1, 3), and any other
                    // reason becomes (object, -1, -1).
                    if (e.HasHints) {
                        var hints = new List<BrowsableCollectionEventArgs>(e.Hints.Count);
                        foreach (var hint in e.Hints) {
                            hints.Add(new BrowsableCollectionEventArgs((IBrowsable)hint.Object,
                                hint.Reason == DomainObjectCollectionEventReason.Added ? hint.Position : -1,
                                hint.Reason == DomainObjectCollectionEventReason.Removed ? hint.Position : -1));
                        }

                        this.m_CollectionChanged(this, new BrowsableCollectionChangedEventArgs(hints));
                    } else {
                        // Without hints, the event carries no detail, and listeners have to treat
                        // it as an unspecified change.
                        this.m_CollectionChanged(this, new BrowsableCollectionChangedEventArgs());
                    }
                }
            }
        }
        #endregion
    }
}
