/*
 * Supplies a domain grid with a fixed, read-only list of three root items, one each for the Input,
 * InOut and Output sections of a single declaration object. The list is empty until ExecuteQuery
 * fills it, and lookups, counting and enumeration all read that list. Mutating members, CopyTo,
 * Lookup and both CreateNewItem overloads throw NotSupportedException, while the new-item queries
 * return fixed answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Siemens.Automation.DomainServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Collection for the items on the 1st tree level.
    /// </summary>
    internal sealed class InterfaceRootItemCollection : IDomainGridObjectCollection
    {
        /// <summary>
        /// Returned as Context and passed to each root item.
        /// </summary>
        private readonly IDomainObject m_IOVarDecl;
        private List<InterfaceRootItem> m_Items;

        public InterfaceRootItemCollection(IDomainObject ioVarDecl)
        {
            m_IOVarDecl = ioVarDecl;
            // Starts empty, so Count is 0 and the indexer returns null until ExecuteQuery runs.
            m_Items = new List<InterfaceRootItem>();
        }

        #region IDomainGridObjectCollection

        /// <summary>
        /// Checks only the type: any InterfaceRootItem gives true, even one that is not in this
        /// list. Contains(object), by contrast, checks membership.
        /// </summary>
        public bool Contains(IDomainGridObject value)
        {
            return (value as InterfaceRootItem) != null;
        }

        public object Context
        {
            get { return m_IOVarDecl; }
            set { throw new NotSupportedException(); }
        }

        public void CopyTo(IDomainGridObject[] array, int index)
        {
            throw new NotSupportedException();
        }

        public IDomainGridObject CreateNewItem(int index, string attributeId, object value)
        {
            throw new NotSupportedException();
        }

        public IDomainGridObject CreateNewItem(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each call replaces the list with three new items in the order Input, InOut, Output, so
        /// indexes 0, 1 and 2 map to those sections. The item objects from an earlier call are
        /// dropped.
        /// </summary>
        public void ExecuteQuery()
        {
            m_Items = new List<InterfaceRootItem>(3)
            {
                new InterfaceRootItem(m_IOVarDecl, SectionType.Input),
                new InterfaceRootItem(m_IOVarDecl, SectionType.InOut),
                new InterfaceRootItem(m_IOVarDecl, SectionType.Output),
            };
        }

        public object Filter
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        [return: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "API")]
        public int FindDeep(object value)
        {
            // No deep search is offered; -1 means not found.
            return -1;
        }

        [return: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "API")]
        public System.Type GetAttributeType4NewItem(int index, string attributeId)
        {
            // The new-item queries answer null or true, yet CreateNewItem always throws.
            return null;
        }

        public IList GetSupportedAttributeValues4NewItem(int index, string attributeId)
        {
            return null;
        }

        public int IndexOf(IDomainGridObject value)
        {
            // A value that is not an InterfaceRootItem becomes null and gives -1.
            return m_Items.IndexOf(value as InterfaceRootItem);
        }

        [return: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "API")]
        public bool IsAttributeReadOnly4NewItem(int index, string attributeId)
        {
            return true;
        }

        [return: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "API")]
        public bool IsAttributeSupported4NewItem(int index, string attributeId)
        {
            return true;
        }

        [return: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "API")]
        public IDomainGridObject Lookup(object id)
        {
            throw new NotSupportedException();
        }

        public void Remove(IDomainGridObject value)
        {
            throw new NotSupportedException();
        }

        public object SortCondition
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        public IDomainGridObject this[int index]
        {
            get
            {
                // An index past the end gives null instead of throwing; a negative index still
                // throws from the list.
                if (index >= m_Items.Count)
                    return null;
                return m_Items[index];
            }
        }

        #endregion

        #region IList

        public int Add(object value)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(object value)
        {
            return m_Items.Contains(value as InterfaceRootItem);
        }

        public int IndexOf(object value)
        {
            return m_Items.IndexOf(value as InterfaceRootItem);
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return true; }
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
            // The non-generic indexer reads through the typed one, so it handles out-of-range
            // indexes the same way.
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        #endregion

        #region ICollection

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            // The collection itself serves as the sync root; IsSynchronized reports false.
            get { return this; }
        }

        #endregion

        #region IEnumerable

        public IEnumerator GetEnumerator()
        {
            // ExecuteQuery swaps in a new list rather than changing the current one, so an
            // enumerator obtained earlier keeps walking the old items.
            return m_Items.GetEnumerator();
        }

        #endregion
    }
}
