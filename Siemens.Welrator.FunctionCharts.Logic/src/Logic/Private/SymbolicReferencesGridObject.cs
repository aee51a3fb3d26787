/*
 * Shows a domain object in a grid and lists the symbolic references of its block type as child
 * rows. For a type-5 object, GetChildren follows the 5503 link to the block type, wraps that
 * type's sorted 20503 links in a ProtectedDomainCollection, and makes one
 * SymbolicReferencesGridObject row per reference. A handler on that collection inserts or removes
 * single rows when change hints arrive, and rebuilds everything when they do not. The Icon
 * attribute comes from a lazily subscribed FinalIcon adapter whose changes are raised as a
 * LogicalPath change; Dispose unhooks it and releases both collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ObjectLinking;
using Siemens.Automation.DomainServices;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Diagnostics;
using Siemens.Automation.DomainServices.Read;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class SymbolicReferencesGridObject : DomainGridObjectBase
    {
        /// <summary>
        /// Source collection of symbolic reference objects that the child rows mirror; it is
        /// replaced on each rebuild.
        /// </summary>
        private IDomainObjectCollection m_SymbolicReferences;
        private bool m_Disposed;
        /// <summary>
        /// FinalIcon adapter, fetched on the first Icon request and kept subscribed until disposal.
        /// </summary>
        private IPropertyAdapter m_FinalIcon;

        public SymbolicReferencesGridObject(IDomainObject domainObject, string policy, IDomainGridObject parentItem,
            DomainGridCollectionBase parentCollection, IDomainGridObjectCollectionContext domainGridContext,
            DomainGridFactoryBase domainGridFactory)
            : base(domainObject, policy, parentItem, parentCollection, domainGridContext, domainGridFactory)
        {
            if (DomainObject != null)
            {
                PropertyContainer =
                    DomainObject.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
            }
        }
        protected override void Dispose(bool disposing)
        {
            try
            {
                // m_Disposed keeps a second Dispose(true) from unhooking and disposing the
                // collections twice; base.Dispose in the finally block runs even if one of those
                // disposals throws.
                if (disposing && !m_Disposed)
                {
                    DisableOnFinalIconPropertyChanged();
                    if (m_SymbolicReferences != null)
                    {
                        m_SymbolicReferences.Dispose();
                    }
                    if (DomainGridCollection != null)
                    {
                        DomainGridCollection.Dispose();
                    }
                    m_Disposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #region Implementation of IDomainGridObject

        public override string GetTooltip(string attributeId)
        {
            return string.Empty;
        }

        public override long GetAttributeState(string attributeId)
        {
            // Logical path cells get state 12, and every other attribute gets 4.
            if (attributeId == "FunctionCharts.LogicalPath")
            {
                return 12;
            }
            else
            {
                return 4;
            }
        }

        public override object GetAttribute(string attributeId)
        {
            object retVal = null;
            if (attributeId == "Icon")
            {
                // The adapter is looked up and subscribed only once. If the container has no
                // FinalIcon adapter, the lookup repeats on later calls and the attribute stays
                // null.
                if (m_FinalIcon == null)
                {
                    m_FinalIcon = PropertyContainer["FinalIcon"];
                    if (m_FinalIcon != null)
                    {
                        m_FinalIcon.PropertyChanged += OnFinalIconPropertyChanged;
                    }
                }

                if (m_FinalIcon != null)
                {
                    retVal = m_FinalIcon.PropertyValue;
                }
            }
            return retVal;
        }

        public override bool IsAttributeSupported(string attributeId)
        {
            // Every attribute is reported as supported but read-only, and writes through
            // SetStringAttribute throw NotSupportedException.
            return true;
        }

        public override IList GetSupportedAttributeValues(string attributeId)
        {
            return new string[0];
        }

        public override string GetStringAttribute(string attributeId)
        {
            return null;
        }

        public override bool IsAttributeReadOnly(string attributeId)
        {
            return true;
        }

        public override void SetStringAttribute(string attributeId, string value)
        {
            throw new NotSupportedException();
        }

        public override Type GetAttributeType(string attributeId)
        {
            return typeof(string);
        }

        public override bool IsStructured
        {
            get
            {
                return this.DomainObject.IsTypeOf(5);
            }
        }

        public override IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
        {
            // Each expansion rebuilds the children from the current symbolic references instead of
            // reusing the previous collection.
            RefreshCollection();
            return DomainGridCollection;
        }

        #endregion

        #region Private Helper Functions

        private void RefreshCollection()
        {
            //dispose old symbolic references collection
            if (m_SymbolicReferences != null)
            {
                m_SymbolicReferences.Dispose();
            }

            //dispose old gridobject DomainCollection
            if (DomainGridCollection != null)
            {
                DomainGridCollection.Dispose();
            }

            // Get symbolic references
            var blockType = DomainObject.GetLinkedObject(5503);
            // The references are the sorted 20503 links of the block type reached through this
            // row's 5503 link, wrapped with this row's object as the ProtectedDomainCollection's
            // second argument.
            m_SymbolicReferences = new ProtectedDomainCollection(blockType.GetLinkedObjects(20503, (DomainCollectionParams)DomainCollectionKind.Sorted)
                                                                 , DomainObject);
            // Connect Eventhandler for Modifications of Symbolic References
            m_SymbolicReferences.CollectionChangedEvent += SymbolicReferences_CollectionChangedEvent;

            // Create grid Objects
            var gridObjects = new ArrayList();
            // Rows are ordered by the string value of each reference's attribute 46001. Each child
            // is itself a SymbolicReferencesGridObject with this row as its parent and the same
            // parent collection as this row, and the handler subscribed just above keeps the rows
            // updated without a full rebuild.
            m_SymbolicReferences.OrderBy(symRef => (string)symRef.GetAttribute(46001))
                .Select(symRef => new SymbolicReferencesGridObject(symRef, "PolicySymbolicReferences", this, m_ParentCollection, this.DomainGridContext, this.DomainGridFactory))
                .ForEach(symRefGridObject => gridObjects.Add(symRefGridObject));
            DomainGridCollection = new DomainGridCollection(gridObjects, "GridChildCollection", m_ParentCollection.WorkingContext,
                                                            m_DomainGridContext, m_DomainGridFactory);

            DomainGridCollection.Context = m_DomainObject;
        }

        private void SymbolicReferences_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // Hints allow updating one row at a time; without hints, the whole child list is
            // rebuilt and announced with index -1.
            if (e.HasHints)
            {
                foreach (DomainObjectCollectionEventArgs collectionEvent in e.Hints)
                {
                    switch (collectionEvent.Reason)
                    {
                        case DomainObjectCollectionEventReason.Added:
                            // Add corresponding FC grid object to the gridobject collection. 
                            var grid1Insert = this.DomainGridCollection.ItemList.Count;
                            // An added reference is appended at the end rather than placed by the
                            // 46001 ordering. With three rows, it goes to index 3 and the added
                            // event reports 3; the next rebuild restores the sorted order.
                            var addedGridObject = new SymbolicReferencesGridObject(((DomainObjectEventArgs)collectionEvent).Object, "PolicySymbolicReferences", this, m_ParentCollection, this.DomainGridContext, this.DomainGridFactory);
                            this.DomainGridCollection.ItemList.Insert(grid1Insert, addedGridObject);
                            this.DomainGridCollection.ObjectAddedEvent(this, new DomainGridObjectCollectionEventArgs(grid1Insert, false));
                            break;

                        case DomainObjectCollectionEventReason.Removing:
                            // Remove corresponding Grid object from the collection of grid objects.
                            var removalgrid1Index = this.DomainGridCollection.RemoveAndDisposeDomainGridObject(((DomainObjectEventArgs)collectionEvent).Object);
                            // A negative index means no row matched the removed object, so no
                            // removed event is raised.
                            if (removalgrid1Index >= 0)
                            {
                                this.DomainGridCollection.ObjectRemovedEvent(this, new DomainGridObjectCollectionEventArgs(removalgrid1Index, false));
                            }
                            break;
                    }
                }
            }
            else
            {
                RefreshCollection();
                this.DomainGridCollection.ObjectAddedEvent(this, new DomainGridObjectCollectionEventArgs(-1, false));

            }
        }

        private void OnFinalIconPropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // A FinalIcon change is raised as a change of FunctionCharts.LogicalPath, not of Icon.
            this.DoChange("FunctionCharts.LogicalPath");
        }

        private void DisableOnFinalIconPropertyChanged()
        {
            if (m_FinalIcon != null)
            {
                m_FinalIcon.PropertyChanged -= OnFinalIconPropertyChanged;
                // Clearing the field lets a later Icon request fetch and subscribe the adapter
                // again.
                m_FinalIcon = null;
            }
        }
        #endregion
    }
}
