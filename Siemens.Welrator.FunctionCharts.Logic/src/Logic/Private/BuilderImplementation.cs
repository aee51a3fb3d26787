/*
 * Implementation for domain objects whose data is a DomainBuilder instead of stored data. Parent,
 * context core object, attribute set 701, and attribute and relation reads are all delegated to
 * that builder. Deletion, type id, merge id and writes throw NotSupportedException. Objects are
 * reported as never deleted and always read-only, and they have no event source. The accessors
 * created here, BuilderAttributeAccess and BuilderRelationAccess, fetch the builder from the
 * object's data the same way, so they and this class rely on the same data contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    #region BuilderImplementation Definition

    internal sealed class BuilderImplementation : DomainImplementation
    {
        #region Construction

        /// <summary>
        /// realImplementation is stored unchanged and only exposed through RealImplementation; no
        /// member here delegates to it.
        /// </summary>
        public BuilderImplementation(DomainFactory factory, Type implementingType,
                                     DomainObjectType domainType, DomainImplementation realImplementation) :

            base(factory, implementingType, domainType, false)
        {
            m_RealImplementation = realImplementation;
        }

        #endregion

        #region Internal Members

        public DomainImplementation RealImplementation
        {
            get { return m_RealImplementation; }
        }

        #endregion

        #region DomainImplementation Members

        public override void DeleteInstance(DomainObject obj)
        {
            throw new NotSupportedException();
        }

        public override bool IsDeleted(DomainObject obj)
        {
            return false;
        }

        public override bool IsReadOnly(DomainObject obj)
        {
            return true;
        }

        public override CustomAttributeSet GetAttributeSet(DomainObject obj, int attributeSetId)
        {
            // Only attribute set 701 is served; any other id yields null, as does an object
            // without builder data. A new set is built on each call from
            // builder.GetTargetAttributes(obj).
            if (attributeSetId == 701)
            {
                var builder = obj.GetData(false) as DomainBuilder;

                if (builder == null)
                {
                    return null;
                }

                return new AttributeSet(obj, attributeSetId, builder.GetTargetAttributes(obj));
            }

            return null;
        }

        public override object GetAttributeSetDataId(int attributeSetId)
        {
            // Matches GetAttributeSet: set 701 uses its own id, boxed, as data id, and other sets
            // have none.
            if (attributeSetId == 701)
            {
                return 701;
            }

            return null;
        }

        public override DomainObject GetParent(DomainObject obj)
        {
            var builder = obj.GetData(false) as DomainBuilder;

            // An object without builder data has no parent.
            return builder?.Parent;
        }

        public override ICoreObject GetContextCoreObject(DomainObject obj)
        {
            var builder = obj.GetData(false) as DomainBuilder;

            if (builder == null)
            {
                return null;
            }

            return builder.GetContextCoreObject();
        }

        /// <summary>
        /// Returns null, so this implementation supplies no source of data change events.
        /// </summary>
        public override DataEventSource GetDataEventSource()
        {
            return null;
        }

        public override object GetTypeId()
        {
            throw new NotSupportedException();
        }

        public override DomainMergeId GetMergeId(DomainObject obj)
        {
            throw new NotSupportedException();
        }

        public override CoreArrayInt32 ReadModifiedElements(DomainObject obj)
        {
            // No modified-element tracking: reading gives null and writing throws.
            return null;
        }

        public override void WriteModifiedElements(DomainObject obj, CoreArrayInt32 modifiedElements)
        {
            throw new NotSupportedException();
        }

        public override AttributeDataAccess CreateDataAccess(DomainIdInfo info,
                                                              DomainAttribute attribute)
        {
            return new BuilderAttributeAccess(info.Id);
        }

        public override RelationDataAccess CreateDataAccess(DomainIdInfo info,
                                                             DomainRelation relation)
        {
            // An alias relation is served under the id of the relation it aliases, so both read
            // the same builder links. For example, IsAliasOf 12 with info.Id 40 gives accessor id
            // 12, while a non-alias relation (IsAliasOf 0) keeps 40.
            return new BuilderRelationAccess(relation.IsAliasOf != 0 ?
                relation.IsAliasOf : info.Id);
        }

        public override string GetDebugTag()
        {
            return "[temporary]";
        }

        #endregion

        #region Private Classes

        /// <summary>
        /// Read-only view over the builder's attribute dictionary. A null dictionary behaves as an
        /// empty set, and Refresh, WriteValue and ClearValues do nothing.
        /// </summary>
        private sealed class AttributeSet : CustomAttributeSet
        {
            #region Construction

            public AttributeSet(DomainObject obj, int attributeSetId,
                                IDictionary<string, object> attributes) :

                base(obj, attributeSetId)
            {
                m_Attributes = attributes;
            }

            #endregion

            #region CustomAttributeSet Members

            protected override void Refresh(bool forWrite)
            {
            }

            protected override int ReadCount()
            {
                if (m_Attributes == null)
                {
                    return 0;
                }

                return m_Attributes.Count;
            }

            protected override ICollection<string> ReadNames()
            {
                if (m_Attributes == null)
                {
                    return new string[] { };
                }

                return m_Attributes.Keys;
            }

            protected override object ReadValue(string name)
            {
                if (m_Attributes == null)
                {
                    return null;
                }

                object value;

                // TryGetValue leaves value at null for a missing name, so unknown names read as
                // null.
                m_Attributes.TryGetValue(name, out value);

                return value;
            }

            protected override void WriteValue(string name, object value)
            {
            }

            protected override void ClearValues()
            {
            }

            protected override IBinaryData CreateBinaryData()
            {
                return null;
            }

            protected override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
            {
                if (m_Attributes == null)
                {
                    // An empty enumerator keeps enumeration consistent with ReadCount returning 0
                    // for a null dictionary.
                    return Enumerable.Empty<KeyValuePair<string, object>>().GetEnumerator();
                }

                return m_Attributes.GetEnumerator();
            }

            #endregion

            #region Private Fields

            private readonly IDictionary<string, object> m_Attributes;

            #endregion
        }

        #endregion

        #region Private Fields

        private readonly DomainImplementation m_RealImplementation;

        #endregion
    }

    #endregion
}
