/*
 * Fills a domain grid with one row per object linked to a context core object. Depending on the
 * policy string and the context's type, the rows are the axes of a trend view, the curves of an
 * axis, or the entries of a watch table. ExecuteQuery clears and rebuilds the rows, optionally
 * ordered by a natural string sort on one attribute, then subscribes to change events of the
 * linked collection. m_RowCoreObjects is kept index-aligned with ItemList, so Lookup and the
 * change handler can find a row by its core object. Each change event inserts or removes rows in
 * place and schedules a delayed notification, after which an added row is selected and scrolled
 * into view on a timer tick.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.CommonServices;
using System.Windows.Forms;
using SortOrder = Siemens.Automation.Basics.Browsing.SortOrder;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Represents a collection of core objects.
    /// </summary>
    internal sealed class DomainGridCollectionCoreObjects : DomainGridCollectionBase 
    {
        #region private members

        /// <summary>
        /// The collection of core objects.
        /// </summary>
        ICoreObjectCollection m_DynamicCoreObjectCollection;

        /// <summary>
        /// True while OnCollectionChangedEvent is subscribed to m_DynamicCoreObjectCollection, so a
        /// second Register call does not add the handler twice. The linked collection held above
        /// belongs to this instance: Unregister detaches the handler, disposes the collection and
        /// sets the field to null.
        /// </summary>
        bool m_registered_DynamicCoreObjectCollection;

        /// <summary>
        /// The core objects of the rows, in the same order as ItemList.
        /// </summary>
        private List<ICoreObject> m_RowCoreObjects = new List<ICoreObject>();

        /// <summary>
        /// Gets the current context core object.
        /// </summary>
        /// <returns>The current context core object.</returns>
        public ICoreObject ContextCoreObject          
        { 
            // Returns the same field as the Context getter; ExecuteQuery, the query methods and
            // the change handler all read the context through this property.
            get 
            {
                return m_ContextCoreObject;
            }
        }       

        /// <summary>
        /// The current context core object.
        /// </summary>
        ICoreObject m_ContextCoreObject;

        /// <summary>
        /// An added Object that should be selected
        /// </summary>
        private object m_AddedSelectedObject;

        /// <summary>
        /// Windows Forms timer started after an add, so the scroll-to-row command runs on a later
        /// tick; m_AddedSelectedObject holds the row it scrolls to, and the first tick clears both.
        /// </summary>
        private Timer m_Timer;

        #endregion

        #region public members

        /// <summary>
        /// Constructs the DomainGridCollectionCoreObjects
        /// </summary>
        /// <param name="workingContext">Will be used to resolve the DomainObject.</param>
        /// <param name="policy">The display policy.</param>
        /// <param name="domainGridContext">The Context of the DomainGridObjectCollection.</param>
        /// <param name="domainGridFactory">The DomainGridFactory of the returned collection.</param>
        public DomainGridCollectionCoreObjects(
            IWorkingContext workingContext,
            string policy,
            IDomainGridObjectCollectionContext domainGridContext,
            DomainGridFactoryBase domainGridFactory)
            :
            base(
            workingContext, 
            policy,
            domainGridContext,
            domainGridFactory)
        {
        }

        /// <summary>
        /// Specifies whether the current domain grid collection is 'ReadOnly'.
        /// </summary>
        public override bool IsReadOnly 
        { 
            get 
            {
                // A collection with no DomainObject is never read-only; only a deleted
                // DomainObject makes it so.
                if (DomainObject != null && DomainObject.IsDeleted)
                {
                    return true;
                }
                return false;
            } 
        }

        /// <summary>
        /// Returns the index of a DomainGridObject inside the DomainGridCollection or the item list of the ValueObject.
        /// </summary>
        /// <param name="value">The DomainGridObject or ValueObject to look for.</param>
        /// <returns>The index or -1 if not found.</returns>
        public override int FindDeep(object value)
        {
            // Null input, a missing list or an empty list all give -1 without any search.
            if (value == null || ItemList == null || ItemList.Count == 0)
            {
                return -1;
            }

            IDomainGridObject id = value as IDomainGridObject;
            if (id != null)
            {
                // IndexOf finds only direct rows; curves shown under axis rows are not in this
                // list.
                int index = ItemList.IndexOf(id);
                // For a curve that is not a direct row, each axis row's own child collection is
                // searched, and the index of the axis row holding the curve is returned instead.
                // Example: rows [axis0, axis1] with the curve found under axis1 give 1.
                if (index == -1 && TrendWatchHelper.IsCurveGridObject(value))
                {
                    for (int i = 0; i < ItemList.Count; i++)
                    {
                        TrendViewGridObjectAxis axis = ItemList[i] as TrendViewGridObjectAxis;
                        if(axis != null && axis.DomainGridCollection != null)
                        {
                            int cindex = axis.DomainGridCollection.FindDeep(value);
                            if(cindex >= 0)
                            {
                                return i;
                            }
                        }
                    }
                }
                // Either the direct row index, or -1 when no axis row holds the curve.
                return index;
            }
            // Values that are not grid objects, such as core objects, never match here; Lookup is
            // the method that maps those to rows.
            return -1;
        }

        /// <summary>
        /// Executes the query for getting the content of the domain grid collection.
        /// </summary>
        public override void ExecuteQuery() 
        {
            // Clearing first disposes the old rows and drops the old subscription, so a query on a
            // null or deleted context leaves the grid empty rather than stale.
            Clear();
            if (ContextCoreObject == null || ContextCoreObject.IsDeleted) return;
            // A policy other than these two leaves the collection empty.
            switch (Policy)
            {
                case "PolicyTrendView":
                {
                    QueryTrendView();
                    break;
                }
                case "PolicyWatchTable":
                {
                    QueryWatchTable();
                    break;
                }
            }
        }

        /// <summary>
        /// Builds rows for the trend view policy: axis rows when the context is a trend view, curve
        /// rows when it is an axis, and nothing for any other context. Curves may be sorted; axes
        /// always keep the order of the linked collection.
        /// </summary>
        private void QueryTrendView()
        {
            // Drops any earlier subscription before m_DynamicCoreObjectCollection is replaced, so
            // the old collection is disposed rather than left with a handler attached.
            UnregisterDynamicCoreObjectCollection();
            if (Context != null)
            {
                if (TrendWatchHelper.IsTrendViewObject(ContextCoreObject))
                {
                    // Null entries in the linked collection get no row, so ItemList and
                    // m_RowCoreObjects can be shorter than the collection, while both lists stay
                    // the same length.
                    m_DynamicCoreObjectCollection = ContextCoreObject.GetLinkedObjects(TrendViewData.Axes);
                    for (int i = 0; i < m_DynamicCoreObjectCollection.Count; i++)
                    {
                        ICoreObject coreObject = m_DynamicCoreObjectCollection[i];
                        if (coreObject != null)
                        {
                            TrendViewGridObjectAxis item = new TrendViewGridObjectAxis(coreObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                            ItemList.Add(item);
                            m_RowCoreObjects.Add(coreObject);
                        }
                    }
                    // Subscribing only after all rows exist means change events always meet a
                    // fully built, aligned pair of lists.
                    RegisterDynamicCoreObjectCollection();
                }
                else if (TrendWatchHelper.IsAxisObject(ContextCoreObject))
                {
                    // The curves of an axis are the linked collection here, and unlike axes they
                    // follow the grid's sort order.
                    m_DynamicCoreObjectCollection = ContextCoreObject.GetLinkedObjects(AxisData.Curves);
                    // Do sorting
                    SortOrder sortOrder = new SortOrder();
                    List<KeyValuePair<string, ICoreObject>> sl = null;
                    // The last sort order with a non-null attribute name wins; for example, orders
                    // [Name ascending, Type descending] sort by Type descending. The key list is
                    // only created when such an order exists, so sl stays null when sorting is
                    // off.
                    if (GetSortOrders() != null)
                    {
                        foreach (SortOrder so in GetSortOrders())
                        {
                            if (so.AttributeName != null)
                            {
                                sortOrder = so;
                                sl = new List<KeyValuePair<string, ICoreObject>>();
                            }
                        }
                    }

                    for (int i = 0; i < m_DynamicCoreObjectCollection.Count; i++)
                    {
                        ICoreObject coreObject = m_DynamicCoreObjectCollection[i];
                        if (coreObject != null)
                        {
                            // With no sort attribute, rows are added at once in collection order;
                            // otherwise each object is gathered with its key and only added after
                            // sorting.
                            if (sortOrder.AttributeName == null)
                            {
                                TrendViewGridObjectCurve item = new TrendViewGridObjectCurve(coreObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                                ItemList.Add(item);
                                m_RowCoreObjects.Add(coreObject);
                            }
                            else
                            {
                                // A missing property or a null value gives an empty string key, so
                                // such objects still get a row.
                                string v = string.Empty;
                                IPropertyAdapter ia = Tools.GetPropertyContainer(coreObject)[sortOrder.AttributeName];
                                if (ia != null && ia.PropertyValue != null)
                                {
                                    v = ia.PropertyValue.ToString();
                                }
                                sl.Add(new KeyValuePair<string, ICoreObject>(v, coreObject));
                            }
                        }
                    }

                    // Sorted pairs are appended in comparer order, which follows the sort
                    // direction; both lists receive the same order so they stay aligned.
                    if (sortOrder.AttributeName != null && sl != null && sl.Count > 0)
                    {
                        sl.Sort(new NaturalOrderStringSorterCoreObjects(sortOrder.Direction));
                        foreach (KeyValuePair<string, ICoreObject> kvp in sl)
                        {
                            TrendViewGridObjectCurve item = new TrendViewGridObjectCurve(kvp.Value, Policy, null, this, DomainGridContext, DomainGridFactory);
                            ItemList.Add(item);
                            m_RowCoreObjects.Add(kvp.Value);
                        }
                    }

                    RegisterDynamicCoreObjectCollection();
                }
            }
        }

        /// <summary>
        /// Builds watch entry rows, optionally sorted, in the same way as the curve branch of
        /// QueryTrendView, but only when the context's runtime class is named
        /// WatchTableDataImplementation.
        /// </summary>
        private void QueryWatchTable()
        {
            UnregisterDynamicCoreObjectCollection();

            // Do sorting
            SortOrder sortOrder = new SortOrder();
            // The sort order is picked by the same last-non-null-attribute rule as in
            // QueryTrendView, before the context is checked.
            List<KeyValuePair<string, ICoreObject>> sl = null;
            if (GetSortOrders() != null)
            {
                foreach (SortOrder so in GetSortOrders())
                {
                    if (so.AttributeName != null)
                    {
                        sortOrder = so;
                        sl = new List<KeyValuePair<string, ICoreObject>>();
                    }
                }
            }

            if (Context != null)
            {
                // ContextCoreObject is non-null here because ExecuteQuery returns early otherwise;
                // the match is on the exact runtime type name, so a class with any other name gets
                // no rows.
                Type t = ContextCoreObject.GetType();
                if (t.Name == "WatchTableDataImplementation")
                {
                    // Null entries are skipped as in QueryTrendView, keeping the two row lists
                    // aligned but possibly shorter than the collection.
                    m_DynamicCoreObjectCollection = ContextCoreObject.GetLinkedObjects(WatchTableData.WatchEntries);
                    for (int i = 0; i < m_DynamicCoreObjectCollection.Count; i++)
                    {
                        ICoreObject coreObject = m_DynamicCoreObjectCollection[i];
                        if (coreObject != null)
                        {
                            if (sortOrder.AttributeName == null)
                            {
                                WatchTableGridObjectWatchEntry item = new WatchTableGridObjectWatchEntry(coreObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                                ItemList.Add(item);
                                m_RowCoreObjects.Add(coreObject);
                            }
                            else
                            {
                                string v = string.Empty;
                                IPropertyAdapter ia = Tools.GetPropertyContainer(coreObject)[sortOrder.AttributeName];
                                if (ia != null && ia.PropertyValue != null)
                                {
                                    v = ia.PropertyValue.ToString();
                                }
                                sl.Add(new KeyValuePair<string, ICoreObject>(v, coreObject));
                            }
                        }
                    }

                    if (sortOrder.AttributeName != null && sl != null && sl.Count > 0)
                    {
                        sl.Sort(new NaturalOrderStringSorterCoreObjects(sortOrder.Direction));
                        foreach (KeyValuePair<string, ICoreObject> kvp in sl)
                        {
                            WatchTableGridObjectWatchEntry item = new WatchTableGridObjectWatchEntry(kvp.Value, Policy, null, this, DomainGridContext, DomainGridFactory);
                            ItemList.Add(item);
                            m_RowCoreObjects.Add(kvp.Value);
                        }
                    }

                    // Subscribes only after the rows are built, so later adds and removes update
                    // this row set in place.
                    RegisterDynamicCoreObjectCollection();
                }
            }
        }

        /// <summary>
        /// Gets the DomainGridObject for a given index, or null if
        /// the given index is out of range.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The DomainGridObject for the given index.</returns>
        public override IDomainGridObject this[int index]
        {
            get
            {
                // An index at or beyond Count returns null instead of throwing.
                if (ItemList != null && ItemList.Count > index)
                {
                    if (ItemList.Count != 0)
                    {
                        return ItemList[index] as IDomainGridObject;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Sets the current value of the context.
        /// </summary>
        /// <returns>The new context.</returns>
        public override object Context
        {
            set
            {
                // A value that is not a core object is stored as null. Setting the context does
                // not rebuild rows; ExecuteQuery must run afterwards to show the new context.
                m_ContextCoreObject = value as ICoreObject;
                if (m_ContextCoreObject == null)
                {
                    // Releasing the linked collection stops change events of the old context from
                    // editing rows; the rows themselves stay until Clear or ExecuteQuery runs.
                    UnregisterDynamicCoreObjectCollection();
                }
            }
            get
            {
                return m_ContextCoreObject;
            }
        }

        /// <summary>
        /// Gets the DomainGridObject for a given core object.
        /// </summary>
        /// <param name="id">The VariableCollection id.</param>
        /// <returns>The DomainGridObject.</returns>
        public override IDomainGridObject Lookup(object id)
        {
            // Null input, a missing list or an empty list give null.
            if (id == null || ItemList == null || ItemList.Count == 0)
            {
                return null;
            }
            IDomainGridObject domainObject = id as IDomainGridObject;
            if (domainObject != null)
            {
                // A grid object is returned only if that exact instance is a row; == on the
                // interface type compares references.
                for (int i = 0; i < ItemList.Count; i++)
                {
                    if (domainObject == (ItemList[i] as IDomainGridObject))
                    {
                        return domainObject;
                    }
                }
            }
            else
            {
                // A common object id is first resolved into the object it refers to, and id is
                // replaced with that result.
                if (id is Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectId)
                {
                    CommonObjectIdService.TryResolveCommonObjectId((Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectId)id, out id);
                }
                // When id is not already a core object, Tools.MapToCoreObject is tried to turn it
                // into one.
                ICoreObject o = id as ICoreObject;
                if (o == null)
                {
                    o = Tools.MapToCoreObject(id);
                }
                if(o != null)
                {
                    // The row is found by its core object; the bounds check returns null instead
                    // of throwing when ItemList is shorter than that position.
                    int index = m_RowCoreObjects.IndexOf(o);
                    if (index >= 0)
                    {
                        if(index < ItemList.Count)
                        {
                            return ItemList[index] as IDomainGridObject;
                        }
                        return null;
                    }   
                }
            }
            return null;
        }
        
        /// <summary>
        /// Clears the collection and deletes all managed resources.
        /// </summary>
        public override void Clear()
        {
            // Unsubscribing before clearing keeps a change event from editing lists that are being
            // emptied.
            UnregisterDynamicCoreObjectCollection();
            ClearItemList();
        }

        /// <summary>
        /// Clear the item list
        /// </summary>
        private void ClearItemList()
        {
            // Each row that derives from DomainGridObjectBase is disposed before the lists are
            // emptied.
            foreach (object obj in ItemList)
            {
                DomainGridObjectBase domainGridObject = obj as DomainGridObjectBase;
                if (domainGridObject != null)
                {
                    domainGridObject.Dispose();
                }
            }
            // Both lists are cleared together so the index alignment between rows and core objects
            // holds for the next query.
            ItemList.Clear();
            m_RowCoreObjects.Clear();
        }

        /// <summary>
        /// Returns the sort key of a core object for the given attribute.
        /// </summary>
        private static string GetSortKey(ICoreObject coreObject, string attributeName)
        {
            // Builds the same key as the query methods do, so a row inserted later sorts the same
            // way as one placed by a full query.
            string v = string.Empty;
            IPropertyAdapter ia = Tools.GetPropertyContainer(coreObject)[attributeName];
            if (ia != null && ia.PropertyValue != null)
            {
                v = ia.PropertyValue.ToString();
            }
            return v;
        }

        /// <summary>
        /// Returns the row index for a core object added at the given collection position.
        /// </summary>
        private int GetRowInsertIndex(ICoreObject coreObject, int position, bool sortable)
        {
            // With sortable true, the sort order follows the same last-non-null-attribute rule as
            // the query methods; with false, or when no attribute is set, the position rule below
            // is used.
            SortOrder sortOrder = new SortOrder();
            if (sortable && GetSortOrders() != null)
            {
                foreach (SortOrder so in GetSortOrders())
                {
                    if (so.AttributeName != null)
                    {
                        sortOrder = so;
                    }
                }
            }
            IComparer<KeyValuePair<string, ICoreObject>> sorter = null;
            KeyValuePair<string, ICoreObject> added = default(KeyValuePair<string, ICoreObject>);
            if (sortOrder.AttributeName != null)
            {
                sorter = new NaturalOrderStringSorterCoreObjects(sortOrder.Direction);
                added = new KeyValuePair<string, ICoreObject>(GetSortKey(coreObject, sortOrder.AttributeName), coreObject);
            }
            // Finds the first row that must follow the new object. Sorted: the first row whose key
            // compares after the new key, so a new row with an equal key goes after existing ones.
            // Unsorted: the first row whose object sits later in the linked collection. Example:
            // collection [A, B, C], rows [A, C], B added at position 1; A is at 0, C at 2 > 1, so
            // B goes in at row 1.
            for (int i = 0; i < m_RowCoreObjects.Count; i++)
            {
                if (sorter != null)
                {
                    KeyValuePair<string, ICoreObject> row = new KeyValuePair<string, ICoreObject>(GetSortKey(m_RowCoreObjects[i], sortOrder.AttributeName), m_RowCoreObjects[i]);
                    if (sorter.Compare(added, row) < 0)
                    {
                        return i;
                    }
                }
                else if (m_DynamicCoreObjectCollection.IndexOf(m_RowCoreObjects[i]) > position)
                {
                    return i;
                }
            }
            // No later row was found, so the new row is appended at the end.
            return m_RowCoreObjects.Count;
        }

        /// <summary>
        /// Returns the index of the first row whose core object is no longer in the collection, or -1.
        /// </summary>
        private int FindRemovedRowIndex()
        {
            // Rows are checked against the already updated collection, because the removed
            // object's old position is not used; the first row whose object is gone is the one
            // returned.
            for (int i = 0; i < m_RowCoreObjects.Count; i++)
            {
                if (m_DynamicCoreObjectCollection.IndexOf(m_RowCoreObjects[i]) < 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Set the provided DomainGrid selection and scrolling to grid item .
        /// </summary>
        /// <param name="obj">the added Object</param>
        internal void SetSelectionScrollToGrid(object obj)
        {
            // Watch table rows are scrolled to the VariableName column, all other rows to
            // AxisCurve.
            string column = TrendWatchHelper.IsWatchTableGridObject(obj) ? "VariableName" : "AxisCurve";
            ICommand command = CommandProcessorDlc.CreateCommand("DomainGrid.ScrollToGridItem");
            NameObjectCollection args = new NameObjectCollection();
            args.Add("GridItem", obj);
            args.Add("GridColumn", column);
            args.Add("SetSelection", "true");
            command.Arguments = args;

            // So that the Command is Enabled we need to set the Command Objects
            List<object> commandObjects = new List<object>(1);
            commandObjects.Add(obj);
            command.CommandObjects = commandObjects;

            // The grid control gets focus before the command runs; if no domain grid is
            // associated, the command still runs without that step.
            IDomainGrid domainGrid = DomainGridFactory.DomainGridContext.AssociatedDomainGrid as IDomainGrid;
            if (domainGrid != null)
            {
                domainGrid.GetBaseControl().Focus();
            }

            CommandProcessorDlc.Execute(command);
        }

        /// <summary>
        /// Register the DynamicCoreObjectCollection.
        /// </summary>
        private void RegisterDynamicCoreObjectCollection()
        {
            // Does nothing when no collection is held or when the handler is already attached.
            if (m_DynamicCoreObjectCollection != null && !m_registered_DynamicCoreObjectCollection)
            {
                ((ICoreObjectCollectionEvents)m_DynamicCoreObjectCollection).CollectionChangedEvent += OnCollectionChangedEvent;
                m_registered_DynamicCoreObjectCollection = true;
            }
        }

        /// <summary>
        /// Unregister the DynamicCoreObjectCollection.
        /// </summary>
        private void UnregisterDynamicCoreObjectCollection()
        {
            // With no collection held there is nothing to detach or dispose.
            if (m_DynamicCoreObjectCollection == null) return;

            ((ICoreObjectCollectionEvents)m_DynamicCoreObjectCollection).CollectionChangedEvent -= OnCollectionChangedEvent;
            m_registered_DynamicCoreObjectCollection = false;

            // The collection is disposed here because each query obtains a new one from
            // GetLinkedObjects; setting it to null makes a repeated call do nothing.
            m_DynamicCoreObjectCollection.Dispose();
            m_DynamicCoreObjectCollection = null;
        }


        /// <summary>
        /// Used as an eventhandler when the Collection changes.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The changes.</param>
        private void OnCollectionChangedEvent(object sender,CoreObjectCollectionChangedEventArgs e)
        {
            // Only events with hints change rows; events without hints still reach the delayed
            // notification at the end.
            if (e.HasHints)
            {
                foreach (CoreObjectCollectionEventArgs e1 in e.Hints)
                {
                    if (e1.Reason == CollectionEventReason.Added)
                    {
                        // NewPosition is a position in the linked collection, not a row index; the
                        // two differ when rows are sorted or null entries were skipped.
                        int index = e1.NewPosition;

                        // The branch is chosen by the context's type; axes keep collection order,
                        // so sortable is false for them, while curves and watch entries follow the
                        // sort order.
                        if (Tools.IsTypeOf(ContextCoreObject, TrendViewData.TypeId))
                        {
                            ICoreObject coreObject = m_DynamicCoreObjectCollection[index] as ICoreObject;
                            if (coreObject == null) continue;
                            TrendViewGridObjectAxis gridObject = new TrendViewGridObjectAxis(coreObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                            // The new row goes in after the rows of objects that precede it in the
                            // linked collection.
                            int row = GetRowInsertIndex(coreObject, index, false);
                            ItemList.Insert(row, gridObject);
                            m_RowCoreObjects.Insert(row, coreObject);
                            // When one event adds several objects, the last one added is the row
                            // later selected and scrolled to.
                            m_AddedSelectedObject = gridObject;
                        }
                        else if (Tools.IsTypeOf(ContextCoreObject, AxisData.TypeId))
                        {
                            ICoreObject coreObject = m_DynamicCoreObjectCollection[index] as ICoreObject;
                            if(coreObject == null) continue;
                            TrendViewGridObjectCurve gridObject = new TrendViewGridObjectCurve(coreObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                            int row = GetRowInsertIndex(coreObject, index, true);
                            ItemList.Insert(row, gridObject);
                            m_RowCoreObjects.Insert(row, coreObject);
                            m_AddedSelectedObject = gridObject;
                        }
                        else if (Tools.IsTypeOf(ContextCoreObject, WatchTableData.TypeId))
                        {
                            ICoreObject coreObject = m_DynamicCoreObjectCollection[index] as ICoreObject;
                            if (coreObject == null) continue;
                            WatchTableGridObjectWatchEntry gridObject = new WatchTableGridObjectWatchEntry(coreObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                            int row = GetRowInsertIndex(coreObject, index, true);
                            ItemList.Insert(row, gridObject);
                            m_RowCoreObjects.Insert(row, coreObject);
                            m_AddedSelectedObject = gridObject;
                        }

                        // When the grid's selection provider has no primary selection, the context
                        // core object is made the selection after an add.
                        IDomainGrid domainGrid = DomainGridFactory.DomainGridContext.AssociatedDomainGrid as IDomainGrid;
                        ILocalSelectionProvider lsp = Tools.GetService<ILocalSelectionProvider>(domainGrid);
                        if (lsp != null && ((ISelectionProvider)lsp).PrimarySelection == null)
                        {
                            ((ISelectionProvider)lsp).SetSelection(ContextCoreObject, ContextCoreObject);
                        }
                    }

                    if (e1.Reason == CollectionEventReason.Removed)
                    {
                        // One row is removed per Removed hint; each hint takes the first row whose
                        // object is gone, so several removals in one event are handled one by one.
                        // A hint with no such row is skipped.
                        int index = FindRemovedRowIndex();
                        if (index < 0) continue;
                        if (Tools.IsTypeOf(ContextCoreObject, TrendViewData.TypeId))
                        {
                            TrendViewGridObjectAxis item = ItemList[index] as TrendViewGridObjectAxis;
                            // The row is found by its core object, which has left the collection.
                            ItemList.RemoveAt(index); 
                            m_RowCoreObjects.RemoveAt(index);
                            // The row leaves both lists before it is disposed, so neither list
                            // ever holds a disposed row.
                            if (item != null)
                            {
                                item.Dispose();
                            }
                        }
                        else if (Tools.IsTypeOf(ContextCoreObject, AxisData.TypeId))
                        {
                            TrendViewGridObjectCurve item = ItemList[index] as TrendViewGridObjectCurve;
                            ItemList.RemoveAt(index);
                            m_RowCoreObjects.RemoveAt(index);
                            if (item != null)
                            {
                                item.Dispose();
                            }
                        }
                        else if (Tools.IsTypeOf(ContextCoreObject, WatchTableData.TypeId))
                        {
                            WatchTableGridObjectWatchEntry item = ItemList[index] as WatchTableGridObjectWatchEntry;
                            ItemList.RemoveAt(index); 
                            m_RowCoreObjects.RemoveAt(index);
                            if (item != null)
                            {
                                item.Dispose();
                            }
                        }
                    }
                }
            }

            // The notification is scheduled through the working context's OperationMonitor rather
            // than raised here, and is scheduled for every change event, with or without hints.
            OperationMonitor monitor = OperationMonitor.Load(WorkingContext);
            monitor.ScheduleEvent(InvokeDelayedObjectObjectAddedEvent, this);
        }

        /// <summary>
        /// Raises ObjectAddedEvent with index -1 on the collection passed in, which is this
        /// instance as scheduled above, then starts the scroll timer if an added row is pending.
        /// </summary>
        private void InvokeDelayedObjectObjectAddedEvent(object gridCollection)
        {
            ((DomainGridCollectionBase)gridCollection).ObjectAddedEvent(this, new DomainGridObjectCollectionEventArgs(-1, false));

            if (m_AddedSelectedObject != null)
            {
                // An 88 ms Windows Forms timer moves the scroll and selection to a later tick on
                // the UI thread, after ObjectAddedEvent has been raised.
                m_Timer = new Timer();
                m_Timer.Tick += OnDelayedScolToGrid;
                m_Timer.Interval = 88;
                m_Timer.Start();
            }
        } 

        /// <summary>
        /// Runs once: the timer is stopped and disposed on its first tick, then the pending row is
        /// selected, scrolled into view and cleared.
        /// </summary>
        private void OnDelayedScolToGrid(object sender, System.EventArgs e)
        {
            if (m_Timer != null)
            {
                m_Timer.Stop();
                m_Timer.Dispose();
            }

            m_Timer = null;

            if (m_AddedSelectedObject != null)
            {
               SetSelectionScrollToGrid(m_AddedSelectedObject);
            }

            m_AddedSelectedObject = null;
        } 
    }
    #endregion
}
