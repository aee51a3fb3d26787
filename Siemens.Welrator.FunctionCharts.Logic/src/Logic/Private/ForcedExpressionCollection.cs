/*
 * Presents the forced expressions of every org unit in a core object collection as one flat domain
 * collection. The constructor builds one micro expression collection per org unit, and counting
 * and enumeration walk that list in org unit order, skipping null entries. When the kind is Cache,
 * Initialize subscribes both to the org unit collection and to each expression collection. A
 * change in the set of org units disposes and rebuilds the whole list before subscribing again,
 * while a change inside one expression list only raises the collection-changed notification.
 * Dispose releases the expression collections and the org unit collection it was handed.
 */
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.ObjectFrame.Find;
using Siemens.Welrator.FunctionCharts.MicroModel;

using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Creates all ForcedExpressions of a collection of CoreObjects implenenting the IOrgUnit interface.
    /// Base of all ForcedExpressionCollections of OrganizationUnits with different ServiceType
    /// Used by CfcCollection
    /// </summary>
    internal sealed class ForcedExpressionCollection : DomainCollection
    {
        /// <summary>
        /// Owner returned as Anchor; its working context is used to load the micro context on every
        /// rebuild.
        /// </summary>
        private readonly DomainObject m_Parent;

        /// <summary>
        /// Taken over at construction and disposed by this collection's Dispose; in Cache mode its
        /// change event drives a full rebuild.
        /// </summary>
        private readonly ICoreObjectCollection m_OrgUnitCollection;

        /// <summary>
        /// Holds one entry per org unit, in the same order as m_OrgUnitCollection. An entry may be
        /// null when TryGetLinkedObjects finds no link, so readers check for null.
        /// </summary>
        private readonly List<IMicroObjectCollection> m_ExpressionCollections;

        public ForcedExpressionCollection(DomainObject parent, ICoreObjectCollection orgUnitCollection, DomainCollectionKind kind)
            : base(kind)
        {
            m_Parent = parent;
            m_OrgUnitCollection = orgUnitCollection;

            // The org unit count sets only the initial capacity; RebuildExpressionCollections
            // clears and refills the list.
            m_ExpressionCollections = new List<IMicroObjectCollection>(m_OrgUnitCollection.Count);

            RebuildExpressionCollections();
        }

        public override void Initialize()
        {
            base.Initialize();
            
            // Only cache collections follow changes; other kinds keep the lists built at
            // construction.
            if (Kind == DomainCollectionKind.Cache)
            {
                m_OrgUnitCollection.CollectionChangedEvent += CfcCollection_CollectionChangedEvent;
                SubscribeToExpressionCollections();
            }
        }

        public override void Dispose()
        {
            try
            {
                DisposeExpressionCollections();
                m_OrgUnitCollection.Dispose();
            }
            finally  
            {
                base.Dispose();
            }
        }

        public override DomainObject Anchor => m_Parent;

        /// <summary>
        /// Declares that items are not reached by index; this class overrides no GetSource and
        /// serves items only through GetSourceEnumerator.
        /// </summary>
        protected override bool IndexedSource => false;

        /// <summary>
        /// Sums the counts of the non-null expression lists, e.g. org units with 2 expressions, no
        /// list and 3 expressions give 5.
        /// </summary>
        protected override int GetSourceCount()
        {
            int count = 0;
            foreach (var expressionCollection in m_ExpressionCollections)
            {
                if (expressionCollection != null)
                {
                    count += expressionCollection.Count;
                }
            }
            return count;
        }

        protected override IEnumerator<IDomainObject> GetSourceEnumerator(DomainCollectionFilter filter)
        {
            foreach (var expressionCollection in m_ExpressionCollections)
            {
                if (expressionCollection != null)
                {
                    foreach (IMicroObject expression in expressionCollection)
                    {
                        // Each micro expression is mapped to its Expression domain object before
                        // the filter sees it; a null filter passes every expression.
                        var domainObject = expression.MapTo<Expression>(true);
                        if (filter == null || filter.IsMatch(domainObject))
                        {
                            yield return domainObject;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expression collections are collected per orgUnit
        /// For opened cfcs only one core and micro context exists
        /// for micro context of the loaded workspace orgUnit micro and g2 expressions are created
        /// But Expressions must be filtered for context
        /// </summary>
        private void RebuildExpressionCollections()
        {
            // On a change this runs after DisposeExpressionCollections, so the old entries are
            // already released when the list is emptied.
            m_ExpressionCollections.Clear();

            // A single micro context, loaded for the parent's working context, serves all org
            // units.
            IMicroContext microContext = Tools.LoadMicroContext(Tools.GetWorkingContext(m_Parent));
            foreach (ICoreObject orgUnit in m_OrgUnitCollection)
            {
                IMicroObject microOrgUnit = microContext.GetMicroObject(orgUnit);

                // Cache mode uses a filtered linked collection whose change events are subscribed
                // later; other kinds use TryGetLinkedObjects, which may leave a null entry.
                IMicroObjectCollection collection = Kind == DomainCollectionKind.Cache
                    ? microOrgUnit.GetLinkedObjects(OrgUnitData.Relations.ForcedExpressions, MicroCollectionOptions.Filter)
                    : microOrgUnit.TryGetLinkedObjects(OrgUnitData.Relations.ForcedExpressions);
                m_ExpressionCollections.Add(collection);
            }
        }

        private void SubscribeToExpressionCollections()
        {
            foreach (var expressionCollection in m_ExpressionCollections)
            {
                expressionCollection.CollectionChangedEvent += ExpressionCollection_CollectionChangedEvent;
            }
        }

        private void DisposeExpressionCollections()
        {
            foreach (var expressionCollection in m_ExpressionCollections)
            {
                expressionCollection?.Dispose();
            }
        }

        /// <summary>
        /// A change in the org unit set replaces every expression list. The order matters:
        /// disposing must come before the rebuild, since afterwards the list would hold the new
        /// collections and they would be disposed instead; subscribing comes after, so the new
        /// lists are the ones watched, and listeners are told last.
        /// </summary>
        private void CfcCollection_CollectionChangedEvent(object sender, CoreObjectCollectionChangedEventArgs e)
        {
            DisposeExpressionCollections(); // dispose all active micro collections

            // Create new collections
            RebuildExpressionCollections();

            //Subscribe to new collections
            SubscribeToExpressionCollections();

            // notify changes to object
            OnCollectionChanged(false);
        }

        /// <summary>
        /// A change inside one org unit's expression list needs no rebuild; the list object stays
        /// the same, so only a notification is raised.
        /// </summary>
        private void ExpressionCollection_CollectionChangedEvent(object sender, MicroCollectionChangedEventArgs e)
        {
            // notify changes to object
            OnCollectionChanged(false);
        }
    }
}
