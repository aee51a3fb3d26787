/*
 * Reads the relation links of a temporary object from the DomainBuilder stored as its data, keyed
 * by the relation id given at construction. Both read methods first ask the builder for linked
 * builders and map each one to its DomainObject. Only when that list is null do they fall back to
 * the builder's single linked object. Every change operation throws NotSupportedException.
 * Multi-valued results are wrapped in a private fixed-array collection anchored at the queried
 * object.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    #region BuilderRelationAccess Definition

    internal sealed class BuilderRelationAccess : RelationDataAccess
    {
        #region Public Construction

        private readonly int m_Id;

        public BuilderRelationAccess(int relationId)
        {
            m_Id = relationId;
        }

        #endregion

        #region RelationDataAccess Members

        public override DomainObject GetLinkedObject(DomainObject obj)
        {
            var builder = obj.GetData(false) as DomainBuilder;

            if (builder == null)
            {
                return null;
            }

            // A non-null list takes precedence over GetLinkedObject even when it is empty: an
            // empty list gives null here without consulting the single link.
            IList<DomainBuilder> builders = builder.GetLinkedBuilders(obj, m_Id);

            if (builders != null)
            {
                if (builders.Count > 0)
                {
                    // Only the first builder counts for a single link; a list of three yields the
                    // first builder's DomainObject.
                    return builders[0].DomainObject;
                }

                return null;
            }

            return builder.GetLinkedObject(obj, m_Id);
        }

        public override DomainCollection GetLinkedObjects(DomainObject obj,
                                                           DomainCollectionKind kind)
        {
            var builder = obj.GetData(false) as DomainBuilder;

            if (builder == null)
            {
                return null;
            }

            IList<DomainBuilder> builders = builder.GetLinkedBuilders(obj, m_Id);

            if (builders != null)
            {
                // The collection keeps its own array filled at this moment and is not refreshed
                // from the builder later.
                var domainObjects = new DomainObject[builders.Count];

                for (int i = 0; i < domainObjects.Length; i++)
                {
                    domainObjects[i] = builders[i].DomainObject;
                }

                return new Collection(obj, domainObjects, kind);
            }

            // Fallback when the builder has no list for this relation. A single linked object
            // becomes a one-element collection, and no link at all returns null instead of an
            // empty collection.
            DomainObject linkTarget = builder.GetLinkedObject(obj, m_Id);

            if (linkTarget != null)
            {
                return new Collection(obj, new[] { linkTarget }, kind);
            }

            return null;           
        }

        public override void PersistInstance(DomainObject child, DomainImplementation childImplementation,
                                             int index, object instanceId)
        {
            throw new NotSupportedException();
        }

        public override int InsertLink(DomainObject obj, DomainObject linkTarget, int index)
        {
            throw new NotSupportedException();
        }

        public override void RemoveLinks(DomainObject obj)
        {
            throw new NotSupportedException();
        }

        public override void RearrangeLinks(DomainObject obj, IList<int> fromIndices,
                                            int toIndex, bool toEffective)
        {
            throw new NotSupportedException();
        }

        public override object GetDataId()
        {
            return m_Id;
        }

        #endregion

        #region Private Classes

        /// <summary>
        /// Fixed, index-addressable collection over an array of links, which also exposes the
        /// anchor as IDomainLinkCollection.SourceObject.
        /// </summary>
        private sealed class Collection : DomainCollection, IDomainLinkCollection
        {
            #region Construction

            public Collection(DomainObject anchor, DomainObject[] links, DomainCollectionKind kind) : base(kind)
            {
                m_Anchor = anchor;
                m_Links = links;
            }

            #endregion

            #region DomainCollection Members

            public override DomainObject Anchor
            {
                get { return m_Anchor; }
            }

            protected override bool IndexedSource
            {
                get { return true; }
            }

            /// <summary>
            /// The filter is applied lazily during enumeration, and a null filter passes every
            /// link. Count and index access ignore the filter and use the whole array.
            /// </summary>
            protected override IEnumerator<IDomainObject> GetSourceEnumerator(DomainCollectionFilter filter)
            {
                foreach (DomainObject domainObject in m_Links)
                {
                    if (filter == null || filter.IsMatch(domainObject))
                    {
                        yield return domainObject;
                    }
                }
            }

            protected override int GetSourceCount()
            {
                return m_Links.Length;
            }

            protected override IDomainObject GetSource(int index)
            {
                return m_Links[index];
            }

            protected override int GetSourceIndex(IDomainObject obj)
            {
                // Array.IndexOf returns -1 when the object is not among the links.
                return Array.IndexOf(m_Links, obj as DomainObject);
            }

            #endregion

            #region IDomainLinkCollection Members

            IDomainObject IDomainLinkCollection.SourceObject
            {
                get { return m_Anchor; }
            }

            #endregion

            #region Private Fields

            private readonly DomainObject   m_Anchor;
            private readonly DomainObject[] m_Links;

            #endregion
        }

        #endregion
    }

    #endregion
}
