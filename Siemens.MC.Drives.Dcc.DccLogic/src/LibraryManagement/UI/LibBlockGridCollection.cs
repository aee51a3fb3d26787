/*
 * Root row list for the catalog grid: a plain list of grid objects whose top-level rows are
 * library families, each family offering its block types. It answers the grid's index, containment
 * and lookup queries either from the list itself or from the block types inside each family.
 * Context and filter are stored as strings.
 */
#region Using-Directives

using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DomainServices;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

#endregion

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.UI
{
    class LibBlockGridCollection : List<IDomainGridObject>, IDomainGridObjectCollection
    {
        #region Fields

        private string m_Context;
        private string m_Filter;

        #endregion

        #region Construction

        public LibBlockGridCollection()
        {
            m_Filter = null;
            m_Context = null;
        }

        #endregion

        #region Methods

        bool IDomainGridObjectCollection.Contains(IDomainGridObject value)
        {
            return base.Contains(value);
        }

        #endregion

        #region IDomainGridObjectCollection Member

        public object Context
        {
            get
            {
                return this.m_Context;
            }
            set
            {
                // Any object is stored as its ToString text and null stays null, so the getter
                // returns either a string or null.
                this.m_Context = (null != value) ? value.ToString() : null;
            }
        }

        void IDomainGridObjectCollection.CopyTo(IDomainGridObject[] array, int index)
        {
            throw new NotImplementedException();
        }

        IDomainGridObject IDomainGridObjectCollection.CreateNewItem(int index, string attributeId, object value)
        {
            throw new NotImplementedException();
        }

        IDomainGridObject IDomainGridObjectCollection.CreateNewItem(int index)
        {
            throw new NotImplementedException();
        }

        void IDomainGridObjectCollection.ExecuteQuery()
        {
        }

        public object Filter
        {
            get
            {
                return this.m_Filter;
            }
            set
            {
                this.m_Filter = (null != value) ? value.ToString() : null;
            }
        }

        /// <summary>
        /// Returns the item's own row when it is a root row, otherwise the row of the first family
        /// whose block types contain it; for example, a type held by the third family gives 2. A
        /// value that is not a block type gives -1.
        /// </summary>
        int IDomainGridObjectCollection.FindDeep(object value)
        {
            var item = value as DcbLibType;
            if (item == null)
            {
                return -1;
            }
            var index = IndexOf(item);
            if (index == -1)
            {
                index = 0;
                // The loop variable casts each row to DcbLibFamily, so this search expects every
                // root row to be a family.
                foreach (DcbLibFamily dcbLibFamily in this)
                {
                    if (dcbLibFamily.DcbTypes?.Contains(item) == true)
                    {
                        return index;
                    }
                    index++;
                }
            }
            return index;
        }

        Type IDomainGridObjectCollection.GetAttributeType4NewItem(int index, string attributeId)
        {
            throw new NotImplementedException();
        }

        IList IDomainGridObjectCollection.GetSupportedAttributeValues4NewItem(int index, string attributeId)
        {
            throw new NotImplementedException();
        }

        int IDomainGridObjectCollection.IndexOf(IDomainGridObject value)
        {
            return base.IndexOf(value);
        }

        bool IDomainGridObjectCollection.IsAttributeReadOnly4NewItem(int index, string attributeId)
        {
            throw new NotImplementedException();
        }

        bool IDomainGridObjectCollection.IsAttributeSupported4NewItem(int index, string attributeId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Ids that are not strings give null. The id is upper-cased and compared as a prefix of
        /// each type name, families in list order and types in family order, so typing "ad" finds
        /// the first type whose name begins with "AD".
        /// </summary>
        IDomainGridObject IDomainGridObjectCollection.Lookup(object id)
        {
            if (!(id is string))
            {
                return null;
            }
            foreach (var item in this)
            {
                // Root rows that are not families, and families without block types, are skipped.
                var dcbLibFamily = item as DcbLibFamily;
                if (dcbLibFamily?.DcbTypes != null)
                {
                    foreach (var lib in dcbLibFamily.DcbTypes)
                    {
                        if (lib.Name.StartsWith(((string)id).ToUpper()))
                        {
                            return lib;
                        }
                    }
                }
            }
            return null;
        }

        void IDomainGridObjectCollection.Remove(IDomainGridObject value)
        {
            throw new NotImplementedException();
        }

        object IDomainGridObjectCollection.SortCondition
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the root row at the given position, with the list's usual range check.
        /// </summary>
        IDomainGridObject IDomainGridObjectCollection.this[int index]
        {
            get
            {
                return base[index];
            }
        }

        #endregion
    }
}
