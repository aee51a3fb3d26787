using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Collection of IO variable items, which takes care of variable insert and remove.
    /// </summary>
    /// <remarks>
    /// Unlike the regular DomainGridObjectCollections, it uses an undelying list instead of a set.
    /// Keeping the items in a list allows for empty, dummy items.
    /// </remarks>
    internal sealed class InterfaceItemCollection : IDomainGridObjectCollection, IServiceProvider, IWorkingContextProvider, IDisposable
    {
        #region Fields

        // readonly
        private readonly IDomainObject m_Parent;
        private readonly SectionType m_SectionType;
        private readonly Common.DataTypeConverter m_DataTypes;

        /// <summary>
        /// Dummy items, which have a null variable, may sit anywhere in this list. RefreshItems
        /// replaces the list instance rather than clearing it.
        /// </summary>
        private List<InterfaceItem> m_Items;
        /// <summary>
        /// Null until ExecuteQuery. It holds the sorted variables of every section of the
        /// declaration, so all indices into it are declaration-wide. Owned here and disposed in
        /// Dispose.
        /// </summary>
        private IDomainObjectCollection m_IOVariables;

        private DomainGridObjectCollectionEventHandler m_ObjectAdded;
        private DomainGridObjectCollectionEventHandler m_ObjectRemoved;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the parent container of the collection.
        /// </summary>
        public IDomainObject Parent
        {
            get
            {
                return m_Parent;
            }
        }

        /// <summary>
        /// The general type of the interface section being edited.
        /// </summary>
        public SectionType SectionType
        {
            get
            {
                return m_SectionType;
            }
        }

        /// <summary>
        /// The available data types.
        /// </summary>
        public Common.DataTypeConverter DataTypes
        {
            get
            {
                return m_DataTypes;
            }
        }

        #endregion

        #region Ctors

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="parent">The declaration containing the IO variables.</param>
        /// <param name="type">The section type.</param>
        public InterfaceItemCollection(IDomainObject parent, SectionType type)
        {
            m_Parent = parent;
            m_SectionType = type;
            m_DataTypes = new Common.DataTypeConverter(m_Parent, m_SectionType);
            m_Items = new List<InterfaceItem>();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            m_IOVariables?.Dispose();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns the IO index of an IO variable.
        /// </summary>
        /// <param name="ioVariable">The IO variable.</param>
        public int GetIOIndex(IDomainObject ioVariable)
        {
            using (IDomainObjectCollection ioVariables = m_Parent.GetLinkedObjects(502))
            {
                return ioVariables.IndexOf(ioVariable);
            }
        }

        /// <summary>
        /// Returns the IO index for inserting a new variable at a particular item index.
        /// </summary>
        /// <remarks>
        /// The index of the next item with an IO variable is used; if there is none,
        /// the end of the section is returned.
        /// </remarks>
        /// <param name="itemIndex">The item index, where the variable should be inserted.</param>
        public int GetIOInsertIndex(int itemIndex)
        {
            // Example: items [A, dummy, B] and itemIndex 1. The dummy is skipped and B's
            // declaration index is returned, so the new variable goes in front of B. Items whose
            // variable is not in the declaration list are skipped as well.
            using (IDomainObjectCollection ioVariables = m_Parent.GetLinkedObjects(502))
            {
                // Search a neighbour item with an IO variable.
                if (itemIndex >= 0)
                {
                    while (itemIndex < m_Items.Count)
                    {
                        IDomainObject ioVariable = m_Items[itemIndex].IOVariable;
                        if (ioVariable != null)
                        {
                            int ioIndex = ioVariables.IndexOf(ioVariable);
                            if (ioIndex >= 0)
                            {
                                return ioIndex;
                            }
                        }
                        ++itemIndex;
                    }
                }

                // Search the start of the next section.
                return IOVarDeclaration.FindSection(ioVariables, IOVarDeclaration.GetSectionPos(m_SectionType) + 1);
            }
        }

        /// <summary>
        /// Searches the item for the specified IO variable.
        /// </summary>
        /// <param name="ioVariable">The IO variable</param>
        public InterfaceItem FindItem(IDomainObject ioVariable)
        {
            foreach (InterfaceItem item in m_Items)
            {
                if (Equals(item.IOVariable, ioVariable))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Inserts an item into the collection.
        /// </summary>
        /// <param name="index">Index of the insert.</param>
        /// <param name="ioVariable">The IO variable.</param>
        public InterfaceItem InsertItem(int index, IDomainObject ioVariable)
        {
            InterfaceItem item = new InterfaceItem(this, ioVariable);
            m_Items.Insert(index, item);
            OnObjectAdded(index, false);
            return item;
        }

        #endregion

        #region IDomainGridObjectCollection (and IList etc.) implementation

        // Implements IDomainGridObjectCollection
        // Implements ICollection, IEnumerable

        public bool Contains(IDomainGridObject value)
        {
            return m_Items.Contains(value as InterfaceItem);
        }

        public object Context
        {
            get
            {
                return m_Parent;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void CopyTo(IDomainGridObject[] array, int index)
        {
            throw new NotSupportedException();
        }

        public IDomainGridObject CreateNewItem(int index, string attributeId, object value)
        {
            // Collect the parameters for creating a new child.
            int ioIndex = GetIOInsertIndex(index);
            // The insert index is computed before creation. If the parameters or the creation
            // fail, null is returned and the grid gets no new row.
            if (InterfaceItem.CreateIOVariableParams(attributeId, value, ioIndex, m_SectionType,
                    m_DataTypes, out IOVariableParams ioParams)
                .IsOK)
            {
                // Create the IO variable
                IEsResult result = m_Parent.CreateChild(ioParams);
                if (result.IsOK)
                {
                    // Insert into the local collection.
                    return InsertItem(index, ioParams.CreatedObject);
                }
            }
            return null;
        }

        public IDomainGridObject CreateNewItem(int index)
        {
            // A dummy row is offered only when a child could actually be created.
            if (IsReadOnly) return null;

            // Add unusable EmptyItem.
            return InsertItem(index, null);
        }

        public void ExecuteQuery()
        {
            // Subscribe only once; later calls just rebuild the items.
            if (m_IOVariables == null)  // Not yet set for event listing to all variables?
            {
                // Get and listen to all IO variables.
                m_IOVariables = m_Parent.GetLinkedObjects(502,
                    (DomainCollectionParams)DomainCollectionKind.SortResults);
                m_IOVariables.CollectionChangedEvent += new EventHandler<DomainObjectCollectionChangedEventArgs>(IOVariables_CollectionChangedEvent);
            }
            // Get the items from the collection.
            RefreshItems();
        }

        public object Filter
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int FindDeep(object value)
        {
            return -1;
        }

        public Type GetAttributeType4NewItem(int index, string attributeId)
        {
            return null;
        }

        public IList GetSupportedAttributeValues4NewItem(int index, string attributeId)
        {
            return null;
        }

        public int IndexOf(IDomainGridObject value)
        {
            return m_Items.IndexOf(value as InterfaceItem);
        }

        public bool IsAttributeReadOnly4NewItem(int index, string attributeId)
        {
            return true;
        }

        public bool IsAttributeSupported4NewItem(int index, string attributeId)
        {
            return true;
        }

        public IDomainGridObject Lookup(object id)
        {
            return null;
        }

        public void Remove(IDomainGridObject value)
        {
            int i = IndexOf(value);
            if (i >= 0)
            {
                m_Items.RemoveAt(i);
                OnObjectRemoved(i, false);
            }
        }

        public object SortCondition
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public IDomainGridObject this[int index]
        {
            get
            {
                // Past the end this yields null instead of throwing. A negative index still throws
                // from List.
                return index < m_Items.Count ? m_Items[index] : null;
            }
        }

        public int Add(object value)
        {
            int index = m_Items.Count;
            Insert(index, value);
            return index;
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(object value)
        {
            return m_Items.Contains(value as InterfaceItem);
        }

        public int IndexOf(object value)
        {
            return m_Items.IndexOf(value as InterfaceItem);
        }

        public void Insert(int index, object value)
        {
            // Anything that is not an InterfaceItem, null included, is stored as a dummy. Unlike
            // InsertItem, no add event is raised.
            m_Items.Insert(index, value as InterfaceItem ?? new InterfaceItem(this, null));
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                // Probes with the default type at index -1. The section is read-only if those
                // parameters cannot be built or the declaration refuses a new child. This is
                // evaluated again on every access.
                return !InterfaceItem.CreateIOVariableParams(null, null, -1, m_SectionType,
                        m_DataTypes, out IOVariableParams ioParams).IsOK
                    || !m_Parent.CanCreateChild(ioParams).IsOK;
            }
        }

        public void Remove(object value)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get
            {
                return m_Items.Count;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public object SyncRoot
        {
            get
            {
                return this;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        public event DomainGridObjectCollectionEventHandler ObjectAddedToCollectionEvent
        {
            add
            {
                m_ObjectAdded += value;
            }
            remove
            {
                m_ObjectAdded -= value;
            }
        }

        public event DomainGridObjectCollectionEventHandler ObjectRemovedFromCollectionEvent
        {
            add
            {
                m_ObjectRemoved += value;
            }
            remove
            {
                m_ObjectRemoved -= value;
            }
        }

        public void SuspendEvents()
        {
        }

        public void ResumeEvents()
        {
        }

        #endregion

        #region IServiceProvider

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IWorkingContextProvider)) return this;
            if (serviceType == typeof(IClipboardTarget))
            {
                return new InterfaceClipboardTarget(this.WorkingContext);
            }
            return null;
        }

        public IWorkingContext WorkingContext
        {
            get
            {
                return Common.Tools.GetWorkingContext(m_Parent);
            }
        }

        #endregion

        #region Private methods

        private void RefreshItems()
        {
            // Replace all items of the collection.
            int sectionPos = IOVarDeclaration.GetSectionPos(m_SectionType);
            int start = IOVarDeclaration.FindSection(m_IOVariables, sectionPos);
            int end = IOVarDeclaration.FindSection(m_IOVariables, sectionPos + 1);
            // The spare capacity of 4 leaves room for dummy rows. Example: a section spanning
            // indices 3 to 7 gives start 3 and end 8, so the capacity is 5 + 4 = 9.
            m_Items = new List<InterfaceItem>(end - start + 4);

            // Add the new items to the collection.
            for (int i = start; i < end; ++i)
            {
                IDomainObject ioVariable = m_IOVariables[i];
                // Variables whose kind is unset or Empty get no row.
                if (IsIncluded(ioVariable))
                {
                    m_Items.Add(new InterfaceItem(this, ioVariable));
                }
            }

            // Create a dummy entry, which is always actually in the grid.
            if (m_Items.Count == 0 && !IsReadOnly)
            {
                m_Items.Add(new InterfaceItem(this, null));
            }
        }

        private void IOVariables_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // Rebuild the items, unless the existing items still match the IO variables.
            if (!UpdateCollection())
            {
                RefreshItems();

                // Notify the respective event listeners.
                OnObjectAdded(-1, false);
            }
        }

        /// <summary>
        /// Walks the section's included variables and the items in step. It skips dummies and drops
        /// items of deleted variables, raising a removal event for each. It returns false on the
        /// first difference in order or count, and the caller then rebuilds. Example: items [A,
        /// dummy, B] against variables [A, B] match, and the dummy stays. Against [A, C, B] they
        /// fail at C.
        /// </summary>
        private bool UpdateCollection()
        {
            // Search the section.
            int sectionPos = IOVarDeclaration.GetSectionPos(m_SectionType);
            int start = IOVarDeclaration.FindSection(m_IOVariables, sectionPos);
            int end = IOVarDeclaration.FindSection(m_IOVariables, sectionPos + 1);
            int curItem = SkipEmptyItems(0);

            for (int i = start; i < end; ++i)
            {
                // Compare the included variables with the items.
                IDomainObject ioVariable = m_IOVariables[i];
                if (IsIncluded(ioVariable))
                {
                    if (curItem >= m_Items.Count || !ioVariable.Equals(m_Items[curItem].IOVariable))
                    {
                        return false;
                    }
                    curItem = SkipEmptyItems(curItem + 1);
                }
            }
            // Trailing dummies were already skipped, so any leftover item is a real row with no
            // matching variable.
            if (curItem != m_Items.Count)
            {
                return false;
            }

            // In order to always get an active grid, recreate the dummy in place.
            if (m_Items.Count == 0)
            {
                CreateNewItem(0);
            }

            return true;
        }

        /// <summary>
        /// Skips the dummy entries and removes the items of deleted IO variables.
        /// </summary>
        /// <param name="index">The starting index</param>
        private int SkipEmptyItems(int index)
        {
            while (index < m_Items.Count)
            {
                IDomainObject ioVariable = m_Items[index].IOVariable;
                if (ioVariable == null)
                {
                    ++index;
                }
                else if (ioVariable.IsDeleted)
                {
                    // The index is not advanced, because the next item moves into this slot.
                    m_Items.RemoveAt(index);

                    // Notify the respective event listeners.
                    OnObjectRemoved(index, false);
                }
                else
                {
                    break;
                }
            }
            return index;
        }

        private static bool IsIncluded(IDomainObject ioVariable)
        {
            object variableKind = ioVariable.GetAttribute(23);
            // A null or non-VariableKind attribute also excludes the variable.
            return variableKind is VariableKind && (VariableKind)variableKind != VariableKind.Empty;
        }

        private void OnObjectAdded(int index, bool lockUpdate)
        {
            m_ObjectAdded?.Invoke(this, new DomainGridObjectCollectionEventArgs(index, lockUpdate));
        }

        private void OnObjectRemoved(int index, bool lockUpdate)
        {
            m_ObjectRemoved?.Invoke(this, new DomainGridObjectCollectionEventArgs(index, lockUpdate));
        }

        #endregion
    }
}
