/*
 * Represents one object stored inside a host core object as a lightweight handle made of the host,
 * a local id and a type. All of its state lives in the host. Attribute values are CoreMap
 * dictionaries read and written under keys computed by Encoder, and links are read and written
 * through HostContext and LinkHelper. Mutations run inside a LivePool.Operation that records
 * change notifications before committing. The interface members first resolve an id to metadata:
 * when it maps to a core attribute set or relation they delegate to CoreHelper, and otherwise they
 * use the local methods, usually after CheckDeleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;

namespace Siemens.Automation.MicroFrame
{
    [DebuggerTypeProxy(typeof(MicroObjectDebugView))]
    internal sealed class MicroObject : IMicroObject, IServiceProvider, IEquatable<MicroObject>, IStrongCommonObjectIdSupport
    {
        #region Fields

        /// <summary>
        /// The fields are readonly and hold no data of their own, so several handles can denote the
        /// same stored object; Equals and GetHashCode compare identity instead of references.
        /// </summary>
        private readonly Host m_Host;
        private readonly LocalObjectId m_Id;
        private readonly TypeInfo m_Type;

        #endregion

        #region Constructors

        public MicroObject(Host host, LocalObjectId id, TypeInfo type)
        {
            m_Host = host;
            m_Id = id;
            m_Type = type;
        }

        /// <summary>
        /// Used when only the id is known; the type is resolved from the type id carried inside the
        /// local id.
        /// </summary>
        public MicroObject(Host host, LocalObjectId id)
        {
            m_Host = host;
            m_Id = id;
            var typeId = id.TypeId;
            m_Type = host.HostType.ResolveHostedOrHostTypeId(typeId);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Two handles are equal when they share the same core object instance and local id; the
        /// type is not compared.
        /// </summary>
        public bool Equals(MicroObject other)
        {
            return other != null
                && ReferenceEquals(other.m_Host.CoreObject, m_Host.CoreObject)
                && other.m_Id == m_Id;
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as MicroObject);
        }

        public override int GetHashCode()
        {
            // Combines the same two parts Equals compares, so equal handles always hash alike.
            return m_Host.CoreObject.GetHashCode() ^ m_Id.GetHashCode();
        }

        public override string ToString()
        {
            // Name reads attribute storage, so formatting this string performs a host read.
            return string.Format("MicroObject(Type={0}, ID={1}, Name={2})", m_Type.Name, GlobalRef, Name);
        }

        #endregion

        #region Properties

        public Host Host
        {
            get { return m_Host; }
        }

        public LocalObjectId LocalId
        {
            get { return m_Id; }
        }

        public GlobalRef GlobalRef
        {
            // A new GlobalRef is built on every access from the host core object and the local id.
            get { return new GlobalRef(m_Host.CoreObject, m_Id); }
        }

        public TypeInfo Type
        {
            get { return m_Type; }
        }

        public MicroContext Context
        {
            get { return m_Type.Meta.Context; }
        }

        public bool IsReadOnly
        {
            get { return m_Host.CoreObject.Persistence.IsReadOnly; }
        }

        public bool IsDeleted
        {
            get
            {
                // A deleted host makes every object in it deleted.
                if (m_Host.CoreObject.IsDeleted)
                    return true;

                // The host object itself has no relation entry, so it counts as alive whenever its
                // host is.
                if (m_Id.IsHostId)
                    return false;

                var expando = Encoder.GetObjectExpando(m_Id);
                // Any other object counts as deleted when the host stores no relation data under
                // its object key; ActivateInstance uses the same test to spot an instance that has
                // not been activated yet.
                return m_Host.ReadRelationData(expando) == null;
            }
        }

        public string Name
        {
            get
            {
                // Returns null when the type declares no "Name" attribute or when the stored value
                // is not a string.
                var nameAttribute = m_Type.GetAttribute("Name");
                if (nameAttribute == null)
                    return null;
                return GetAttribute(nameAttribute) as string;
            }
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Reads the object's whole attribute map and picks one encoded key from it. A missing map
        /// or a missing key both yield the attribute's DefaultValue; SetAttribute never stores
        /// null, so absence is the only way to reach the default.
        /// </summary>
        public object GetAttribute(AttributeInfo attribute)
        {
            var expando = Encoder.GetObjectExpando(m_Id);
            var data = (CoreMap)m_Host.ReadAttributeData(expando);
            if (data == null)
                return attribute.DefaultValue;

            var key = Encoder.GetAttributeKey(attribute.Id);
            var value = data[key];
            return value ?? attribute.DefaultValue;
        }

        public void SetAttribute(AttributeInfo attribute, object value)
        {
            // Validation runs before any read, so a rejected value leaves storage untouched; the
            // validated result, which may differ from the input, is what gets stored.
            value = attribute.ValidateValue(value);

            var expando = Encoder.GetObjectExpando(m_Id);
            var data = (CoreMap)m_Host.ReadAttributeData(expando);
            if (data == null)
            {
                // Clearing a value on an object with no map has nothing to remove, so the method
                // returns without a write or a change notification.
                if (value == null)
                {
                    return;
                }

                data = new CoreMap();
            }

            var key = Encoder.GetAttributeKey(attribute.Id);
            // Null means remove. For example, with the map {A: 1}, setting A to null empties the
            // map, and null is written for the whole object key instead of an empty map.
            if (value == null)
            {
                data.Remove(key);
                if (data.Count == 0)
                {
                    data = null;
                }
            }
            else
            {
                data[key] = value;
            }

            // The write and the change registration share one operation, which is committed only
            // after both have completed.
            using (LivePool.Operation operation = new LivePool.Operation(Context.LivePool))
            {
                m_Host.WriteAttributeData(expando, data);

                // RegisterInterestingObjectChanges may return null, in which case no change is
                // recorded. InvalidId as the set id separates these changes from attribute-set
                // changes, which carry their real set id.
                var changes = Context.LivePool.RegisterInterestingObjectChanges(m_Host, m_Id, MicroChangeTypes.AttributeChanged);
                if (changes != null)
                    changes.AddChange(MicroAttributeSetId.InvalidId, key, null);

                operation.Commit();
            }
        }

        /// <summary>
        /// Attribute-set values are stored per set under their own key and indexed by the raw
        /// attribute name. Unlike typed attributes there is no default: a missing map or name
        /// yields null.
        /// </summary>
        public object GetAttribute(MicroAttributeSetId attributeSetId, string attributeName)
        {
            AttributeSetInfo.CheckAttributeName(attributeName);
            var expando = Encoder.GetAttributeSetExpando(m_Id, attributeSetId);

            var data = (CoreMap)m_Host.ReadAttributeData(expando);
            if (data == null)
                return null;

            return data[attributeName];
        }

        public void SetAttribute(MicroAttributeSetId attributeSetId, string attributeName, object value)
        {
            // The name length is checked before anything is read, but the value is stored without
            // validation.
            AttributeSetInfo.CheckAttributeName(attributeName);
            var expando = Encoder.GetAttributeSetExpando(m_Id, attributeSetId);

            var data = (CoreMap)m_Host.ReadAttributeData(expando);
            if (data == null)
            {
                if (value == null)
                {
                    return;
                }

                data = new CoreMap();
            }
            
            // Same removal rule as the typed path: the last removed entry causes null to be
            // written for the set's key.
            if (value == null)
            {
                data.Remove(attributeName);
                if (data.Count == 0)
                {
                    data = null;
                }
            }
            else
            {
                data[attributeName] = value;
            }

            using (LivePool.Operation operation = new LivePool.Operation(Context.LivePool))
            {
                m_Host.WriteAttributeData(expando, data);

                var changes = Context.LivePool.RegisterInterestingObjectChanges(m_Host, m_Id, MicroChangeTypes.AttributeChanged);
                if (changes != null)
                    changes.AddChange(attributeSetId, attributeName, null);

                operation.Commit();
            }
        }

        #endregion

        #region Links

        public MicroObject GetParent()
        {
            // GetParentId returns InvalidId when no parent is recorded for this id.
            var parentId = LinkHelper.GetParentId(m_Host, m_Id);

            // Virtual instances point to Host
            if (parentId == LocalObjectId.InvalidId && m_Type.SupportsVirtualInstances)
            {
                using (var context = new HostContext(m_Host))
                {
                    parentId = LinkHelper.FindParentId(context, LocalObjectId.HostId, m_Id, null);
                    if (parentId == LocalObjectId.InvalidId)
                        return null;
                }
            }

            return new MicroObject(m_Host, parentId);
        }

        public MicroObject GetLinkedObject(RelationInfo relation, int index)
        {
            using (var context = new HostContext(m_Host))
            {
                // Links are read with the third argument true unless the relation has cardinality
                // One.
                var links = context.ReadLinks(m_Id, relation, relation.Cardinality != MicroRelationCardinality.One);
                // An index outside the link list yields null instead of an exception.
                if (index < 0 || index >= links.Count)
                    return null;

                var link = links.GetAt(index);
                return context.ResolveLink(link);
            }
        }

        /// <summary>
        /// None returns a snapshot of global references taken now. Dynamic returns a live link
        /// collection obtained from the LivePool for this host. With discardEmpty, an empty result
        /// becomes null; refs is checked again because LinksToGlobalRefs can return fewer entries
        /// than there are links.
        /// </summary>
        public IMicroObjectCollection GetLinkedObjects(RelationInfo relation, MicroCollectionOptions options, bool discardEmpty)
        {
            switch (options)
            {
                case MicroCollectionOptions.None:
                    using (var context = new HostContext(m_Host))
                    {
                        var links = context.ReadLinks(m_Id, relation, false);
                        if (discardEmpty && links.Count == 0)
                            return null;

                        var refs = context.LinksToGlobalRefs(links, true);
                        if (discardEmpty && refs.Count == 0)
                            return null;
                        return new GlobalSnapshotCollection(Context, refs, m_Host);
                    }

                case MicroCollectionOptions.Dynamic:
                    var result = Context.LivePool.UseLiveHost(m_Host.CoreObject).CreateLinkCollection(this, relation);
                    if (discardEmpty && result.Count == 0)
                    {
                        // The live collection is disposed before null is returned, because the
                        // caller never receives it.
                        result.Dispose();
                        return null;
                    }
                    return result;

                default:
                    throw new ArgumentException("Invalid MicroCollectionOptions");
            }
        }

        public int InsertLink(RelationInfo relation, MicroObject target, int index)
        {
            using (var context = new HostContext(m_Host))
            {
                var links = context.ReadLinks(m_Id, relation, true);
                return LinkHelper.InsertLink(context, m_Id, relation, links, target, index);
            }
        }

        public void RemoveLink(RelationInfo relation, MicroObject target)
        {
            using (var context = new HostContext(m_Host))
            {
                var links = context.ReadLinks(m_Id, relation, false);
                LinkHelper.RemoveLink(context, m_Id, relation, links, target);
            }
        }

        public void RemoveLinks(RelationInfo relation)
        {
            using (var context = new HostContext(m_Host))
            {
                var links = context.ReadLinks(m_Id, relation, false);
                LinkHelper.RemoveLinks(context, m_Id, relation, links);
            }
        }

        public bool RearrangeLinks(RelationInfo relation, IList<int> fromIndices, int toIndex, bool toEffective)
        {
            using (var context = new HostContext(m_Host))
            {
                var links = context.ReadLinks(m_Id, relation, true);
                return LinkHelper.RearrangeLinks(context, links, fromIndices, toIndex, toEffective);
            }
        }

        /// <summary>
        /// The order of steps matters: aggregation, insert index and cardinality are checked before
        /// an id is allocated, so a rejected call does not consume an id. The id counter is read,
        /// advanced and written back, then the parent is recorded and the link is inserted. The
        /// initializer runs inside the same operation, so if it throws, Commit is skipped together
        /// with the creation.
        /// </summary>
        public MicroObject CreateInstance(RelationInfo relation, TypeInfo childType, LocalObjectId draftedId, int index, Action<IMicroObject> initializer)
        {
            using (LivePool.Operation op = new LivePool.Operation(Context.LivePool))
            using (var context = new HostContext(m_Host))
            {
                LinkHelper.CheckAggregation(relation, childType);
                var links = context.ReadLinks(m_Id, relation, true);
                index = LinkHelper.GetInsertIndex(index, links);
                LinkHelper.CheckCardinality(relation, links);

                var countValueIds = m_Host.ReadIdCountData();
                // countValueIds is passed by ref so the advanced counter can be written back right
                // after.
                var newId = m_Host.GenerateLocalObjectId(ref countValueIds, draftedId);
                m_Host.WriteIdCountData(countValueIds);
                
                LinkHelper.SetParent(context, newId, m_Id);
                links.Insert(index, new Link(newId));
                links.Write(context);

                var result = new MicroObject(m_Host, newId, childType);
                if (initializer != null)
                    initializer(result);

                op.Commit();
                return result;
            }
        }

        /// <summary>
        /// Creates count linked instances in one pass with a single counter read and write. Unlike
        /// CreateInstance, no parent is recorded; GetParent and ActivateInstance find it later by
        /// searching. Instances are inserted at index, index+1, and so on, so they keep their
        /// order. With count 0 an empty array is returned, but the links are still written.
        /// </summary>
        public IMicroObject[] CreateVirtualInstances(RelationInfo relation, TypeInfo childType, LocalObjectId draftedId, int index, int count)
        {
            using (LivePool.Operation op = new LivePool.Operation(Context.LivePool))
            using (var context = new HostContext(m_Host))
            {
                LinkHelper.CheckAggregation(relation, childType);
                var links = context.ReadLinks(m_Id, relation, true);
                index = LinkHelper.GetInsertIndex(index, links);

                IMicroObject[] results = new IMicroObject[count];
                var countValueIds = m_Host.ReadIdCountData();
                for(int i = 0; i < count; i++)
                {
                    // Cardinality is checked before each insert, so a limit can be reached partway
                    // through the loop; the exception then skips the writes and Commit.
                    LinkHelper.CheckCardinality(relation, links);

                    var newId = m_Host.GenerateLocalObjectId(ref countValueIds, draftedId);

                    links.Insert(index + i, new Link(newId));

                    MicroObject instance = new MicroObject(m_Host, newId, childType);
                    results[i] = instance;
                }
                m_Host.WriteIdCountData(countValueIds);
                links.Write(context);

                op.Commit();
                return results;
            }
        }

        /// <summary>
        /// Removes count consecutive aggregated links starting at index and deletes their targets.
        /// </summary>
        public void RemoveInstances(RelationInfo relation, int index, int count)
        {
            using (LivePool.Operation op = new LivePool.Operation(Context.LivePool))
            using (var context = new HostContext(m_Host))
            {
                LinkHelper.CheckAggregation(relation);
                var links = context.ReadLinks(m_Id, relation, true);

                // index must point at an existing link even when count is 0, so index 0 on an
                // empty list throws for index.
                if (index < 0 || index >= links.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                if (count < 0 || index + count > links.Count)
                {
                    throw new ArgumentOutOfRangeException("count");
                }

                HashSet<LocalObjectId> idsToDelete = new HashSet<LocalObjectId>();
                // Removing from the end keeps the lower indices valid: with index 2 and count 3,
                // links 4, 3 and 2 are removed in that order.
                for (int i = count - 1; i >= 0; --i)
                {
                    Link link = links.GetAt(index + i);
                    link.CheckAggregation();
                    idsToDelete.Add(link.Id);
                    links.RemoveAt(index + i);
                }
                // The shortened link list is written before any target is deleted.
                links.Write(context);

                foreach (var obsolete in idsToDelete)
                {
                    // The whole set is passed with each deletion so DeleteAgent knows which other
                    // ids are also being removed.
                    DeleteAgent.Delete(context, obsolete, idsToDelete);
                }

                op.Commit();
            }
        }

        /// <summary>
        /// Turns a virtual instance into a stored one by recording parents for it. The host, and
        /// any object that already has relation data, are left as they are.
        /// </summary>
        public void ActivateInstance(MicroObject parent, RelationInfo relation)
        {
            if (m_Id.IsHostId)
                return;

            var expando = Encoder.GetObjectExpando(m_Id);
            if (m_Host.ReadRelationData(expando) == null)
            {
                // Attempt to activate a virtual instance
                using (LivePool.Operation op = new LivePool.Operation(this.Context.LivePool))
                using (var context = new HostContext(m_Host))
                {
                    if (parent != null)
                    {
                        LinkHelper.CheckAggregation(relation);
                        // The parent is activated first, searching for its own parent, so that the
                        // whole path up to the host becomes stored.
                        parent.ActivateInstance(null, null);

                        var parentLinks = context.ReadLinks(parent.LocalId, relation, true);
                        // The parent must actually aggregate this object through the relation;
                        // otherwise activation is refused.
                        if (LinkHelper.IndexOfLink(context, parentLinks, this) < 0)
                            throw new InvalidOperationException(string.Format("Cannot activate instance '{0}': No valid aggregation was found.", this));

                        LinkHelper.SetParent(context, m_Id, parent.LocalId);
                    }
                    else
                    {
                        var chain = new List<LocalObjectId>();
                        // Without a given parent, the aggregation path from the host is searched
                        // and its ids are collected in chain.
                        var parentId = LinkHelper.FindParentId(context, LocalObjectId.HostId, m_Id, chain);
                        if (parentId == LocalObjectId.InvalidId)
                            throw new InvalidOperationException(string.Format("Cannot activate instance '{0}': No valid aggregation was found.", this));

                        // Each chain entry gets the previous entry as its parent, and this object
                        // is then attached to the id found by the search.
                        for (int i = 1; i < chain.Count; ++i)
                        {
                            LinkHelper.SetParent(context, chain[i], chain[i - 1]);
                        }
                        LinkHelper.SetParent(context, m_Id, parentId);
                    }

                    op.Commit();
                }
            }
        }

        #endregion

        #region Deleting

        public void CheckDeleted()
        {
            if (IsDeleted)
            {
                throw new InvalidOperationException("The object is deleted");
            }
        }

        #endregion

        #region Service providers

        /// <summary>
        /// The two interfaces this class implements return the object itself, ICoreObject returns
        /// the host core object, IWorkingContextProvider is delegated to the core object's
        /// services, and any other type yields null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IWorkingContextProvider))
            {
                return m_Host.CoreObject.GetCoreService(serviceType);
            }

            if (serviceType == typeof(IStrongCommonObjectIdSupport))
            {
                return this;
            }

            if (serviceType == typeof(IMicroObject))
            {
                return this;
            }

            if (serviceType == typeof(ICoreObject))
            {
                return m_Host.CoreObject;
            }

            return null;
        }

        #endregion

        #region IMicroObject implementation

        IMicroContext IMicroObject.Context
        {
            get { return Context; }
        }

        ICoreObject IMicroObject.Host
        {
            get { return m_Host.CoreObject; }
        }

        LocalObjectId IMicroObject.LocalId
        {
            get { return m_Id; }
        }

        MicroObjectId IMicroObject.Id
        {
            // The public id pairs the host core object's id with the local id.
            get { return new MicroObjectId(m_Host.CoreObject.Id, m_Id); }
        }

        bool IMicroObject.IsHost
        {
            get { return m_Id.IsHostId; }
        }

        bool IMicroObject.IsDeleted
        {
            get { return IsDeleted; }
        }

        string IMicroObject.Name
        {
            get { return Name; }
        }

        IMicroTypeInfo IMicroObject.GetObjectType()
        {
            return m_Type;
        }

        bool IMicroObject.IsTypeOf(MicroTypeId typeId)
        {
            return m_Type.IsTypeOf(typeId);
        }

        void IMicroObject.Delete()
        {
            // Deletion goes through a DeleteAgent created for this context and holding only this
            // object.
            var agent = new DeleteAgent(Context);
            agent.Add(this);
            agent.Run();
        }

        object IMicroObject.GetAttribute(MicroAttributeId attributeId)
        {
            // Core-backed attributes are read through CoreHelper using their core index and name;
            // all others come from local storage with defaults.
            var info = m_Type.ResolveAttributeId(attributeId);
            if (info.CoreAttributeSet != null)
            {
                return CoreHelper.GetAttribute(m_Host, info.CoreAttributeSet, info.CoreAttributeIndex, info.CoreAttributeName);
            }

            return GetAttribute(info);
        }

        void IMicroObject.SetAttribute(MicroAttributeId attributeId, object value)
        {
            var info = m_Type.ResolveAttributeId(attributeId);
            if (info.CoreAttributeSet != null)
            {
                // The core-backed path skips CheckDeleted and the name service.
                CoreHelper.SetAttribute(m_Host, info.CoreAttributeSet, info.CoreAttributeIndex, info.CoreAttributeName, value);
                return;
            }
            CheckDeleted();
            // Check Name service
            if (info.NameServiceScope != NameService.NameServiceScope.None)
            {
                var valueSet = Context.NameService.GetValueSet(this, info);
                if (valueSet != null)
                {
                    var oldValue = GetAttribute(info);
                    valueSet.RemoveValue(oldValue);
                    valueSet.AddValue(value);
                }
            }

            SetAttribute(info, value);
        }

        object IMicroObject.GetAttribute(MicroAttributeSetId attributeSetId, string attributeName)
        {
            var info = m_Type.ResolveAttributeSetId(attributeSetId);
            if (info.CoreAttributeSet != null)
            {
                // -1 is passed as the core index because attribute-set entries are addressed by
                // name only.
                return CoreHelper.GetAttribute(m_Host, info.CoreAttributeSet, -1, attributeName);
            }
            return GetAttribute(attributeSetId, attributeName);
        }

        void IMicroObject.SetAttribute(MicroAttributeSetId attributeSetId, string attributeName, object value)
        {
            var info = m_Type.ResolveAttributeSetId(attributeSetId);
            if (info.CoreAttributeSet != null)
            {
                CoreHelper.SetAttribute(m_Host, info.CoreAttributeSet, -1, attributeName, value);
                return;
            }

            CheckDeleted();
            SetAttribute(attributeSetId, attributeName, value);
        }

        IMicroAttributeSet IMicroObject.GetAttributeSet(MicroAttributeSetId attributeSetId)
        {
            var info = m_Type.ResolveAttributeSetId(attributeSetId);
            if (info.CoreAttributeSet != null)
            {
                return CoreHelper.GetAttributeSet(m_Host, info.CoreAttributeSet);
            }

            // A new AttributeSet wrapper is returned on each call for non-core sets.
            return new AttributeSet(this, attributeSetId);
        }

        IMicroObject IMicroObject.GetParent()
        {
            // The host's parent lives outside the host, so it comes from CoreHelper; objects
            // inside the host use the local link search.
            if (m_Id.IsHostId)
                return CoreHelper.GetParent(m_Host);
            else
                return GetParent();
        }

        IMicroObject IMicroObject.GetLinkedObject(MicroRelationId relationId)
        {
            var relation = m_Type.ResolveRelationId(relationId);

            if (relation.CoreRelation != null)
            {
                return CoreHelper.GetLinkedObject(m_Host, relation.CoreRelation);
            }

            // The overload without an index is only valid for relations of cardinality One; it
            // then reads the single link at index 0.
            LinkHelper.CheckCardinalityOne(relation);
            return GetLinkedObject(relation, 0);
        }

        IMicroObject IMicroObject.GetLinkedObject(MicroRelationId relationId, int index)
        {
            var relation = m_Type.ResolveRelationId(relationId);

            if (relation.CoreRelation != null)
            {
                return CoreHelper.GetLinkedObject(m_Host, relation.CoreRelation, index);
            }

            return GetLinkedObject(relation, index);
        }

        IMicroObjectCollection IMicroObject.GetLinkedObjects(MicroRelationId relationId)
        {
            var relation = m_Type.ResolveRelationId(relationId);

            if (relation.CoreRelation != null)
            {
                return CoreHelper.GetLinkedObjects(m_Host, relation.CoreRelation, MicroCollectionOptions.None);
            }

            return GetLinkedObjects(relation, MicroCollectionOptions.None, false);
        }

        IMicroObjectCollection IMicroObject.GetLinkedObjects(MicroRelationId relationId, MicroCollectionOptions options)
        {
            var relation = m_Type.ResolveRelationId(relationId);

            if (relation.CoreRelation != null)
            {
                return CoreHelper.GetLinkedObjects(m_Host, relation.CoreRelation, options);
            }

            return GetLinkedObjects(relation, options, false);
        }

        IMicroObjectCollection IMicroObject.TryGetLinkedObjects(MicroRelationId relationId)
        {
            var relation = m_Type.ResolveRelationId(relationId);

            if (relation.CoreRelation != null)
            {
                return CoreHelper.TryGetLinkedObjects(m_Host, relation.CoreRelation, MicroCollectionOptions.None);
            }

            // The Try variants pass discardEmpty true, so an empty relation yields null instead of
            // an empty collection.
            return GetLinkedObjects(relation, MicroCollectionOptions.None, true);
        }

        IMicroObjectCollection IMicroObject.TryGetLinkedObjects(MicroRelationId relationId, MicroCollectionOptions options)
        {
            var relation = m_Type.ResolveRelationId(relationId);

            if (relation.CoreRelation != null)
            {
                return CoreHelper.TryGetLinkedObjects(m_Host, relation.CoreRelation, options);
            }

            return GetLinkedObjects(relation, options, true);
        }

        int IMicroObject.IndexOfLink(MicroRelationId relationId, IMicroObject linkTarget)
        {
            var relation = m_Type.ResolveRelationId(relationId);
            if (relation.CoreRelation != null)
            {
                return CoreHelper.IndexOfLink(m_Host, relation.CoreRelation, linkTarget);
            }

            // No deleted check is made on this read path.
            using (var context = new HostContext(m_Host))
            {
                var links = context.ReadLinks(m_Id, relation, true);
                return LinkHelper.IndexOfLink(context, links, linkTarget.ToImpl<MicroObject>());
            }
        }

        int IMicroObject.InsertLink(MicroRelationId relationId, IMicroObject linkTarget, int index)
        {
            var relation = m_Type.ResolveRelationId(relationId);

            if (relation.CoreRelation != null)
            {
                return CoreHelper.InsertLink(m_Host, relation.CoreRelation, linkTarget, index);
            }

            CheckDeleted();
            return InsertLink(relation, linkTarget.ToImpl<MicroObject>(), index);
        }

        int IMicroObject.AddLink(MicroRelationId relationId, IMicroObject linkTarget)
        {
            var relation = m_Type.ResolveRelationId(relationId);

            if (relation.CoreRelation != null)
            {
                // AddLink is the same as InsertLink with -1 as the index.
                return CoreHelper.InsertLink(m_Host, relation.CoreRelation, linkTarget, -1);
            }

            CheckDeleted();
            return InsertLink(relation, linkTarget.ToImpl<MicroObject>(), -1);
        }

        void IMicroObject.RemoveLink(MicroRelationId relationId, IMicroObject linkTarget)
        {
            var relation = m_Type.ResolveRelationId(relationId);

            if (relation.CoreRelation != null)
            {
                CoreHelper.RemoveLink(m_Host, relation.CoreRelation, linkTarget);
                return;
            }

            CheckDeleted();
            RemoveLink(relation, linkTarget.ToImpl<MicroObject>());
        }

        void IMicroObject.RemoveLinks(MicroRelationId relationId)
        {
            var relation = m_Type.ResolveRelationId(relationId);

            if (relation.CoreRelation != null)
            {
                CoreHelper.RemoveLinks(m_Host, relation.CoreRelation);
                return;
            }

            CheckDeleted();
            RemoveLinks(relation);
        }

        bool IMicroObject.RearrangeLinks(MicroRelationId relationId, IList<int> fromIndices, int toIndex, bool toEffective)
        {
            var relation = m_Type.ResolveRelationId(relationId);

            if (relation.CoreRelation != null)
            {
                return CoreHelper.RearrangeLinks(m_Host, relation.CoreRelation, fromIndices, toIndex, toEffective);
            }

            // Reordering skips the deleted check for aggregation relations but applies it to every
            // other kind.
            if (relation.Kind != MicroRelationKind.Aggregation)
            {
                CheckDeleted();
            }

            return RearrangeLinks(relation, fromIndices, toIndex, toEffective);
        }

        #endregion

        #region IStrongCommonObjectIdSupport Members

        string IStrongCommonObjectIdSupport.ResolverDlcId
        {
            // A fixed identifier naming the resolver for ids written by this object.
            get { return "Siemens.Automation.MicroFrame.MicroContext"; }
        }

        /// <summary>
        /// Only the local id is written; the host core object is returned as the base the id is
        /// relative to.
        /// </summary>
        object IStrongCommonObjectIdSupport.WriteId(object commonObject, ICommonObjectIdWriter writer)
        {
            m_Id.WriteToCommonObjectId(writer);
            return m_Host.CoreObject;
        }

        object IStrongCommonObjectIdSupport.WriteRelativeId(object commonObject, ICommonObjectIdWriter writer, Object baseObject)
        {
            // Relative ids are only supported against this object's own host core object; any
            // other base throws NotSupportedException.
            if (!object.ReferenceEquals(baseObject, m_Host.CoreObject))
            {
                throw new NotSupportedException("COIDs can only be generated relative to the hosting CoreObject");
            }

            return ((IStrongCommonObjectIdSupport)this).WriteId(commonObject, writer);
        }

        #endregion
    }
}
