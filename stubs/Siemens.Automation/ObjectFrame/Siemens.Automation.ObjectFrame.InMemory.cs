// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host): core objects, their attributes and relations, contexts and persistence, kept in in-memory tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;

namespace Siemens.Automation.ObjectFrame
{
    // One persistence (project): its meta information, its project context, its services and its notifications.
    public partial class CorePersistence : ICorePersistence
    {
        private readonly Dictionary<Type, object> m_Services = new Dictionary<Type, object>();

        public CorePersistence(string projectPath = null, CoreMetaInfo meta = null)
        {
            ProjectPath = projectPath;
            Meta = meta ?? new CoreMetaInfo();
            NotificationService = new NotificationService();
            ProjectContext = new CoreContext(this, EnvironmentType.Project);
            AddService(typeof(INotificationService), NotificationService);
            AddService(typeof(IPossibleConflictsDetectorService), this);
            AddService(typeof(ICultureManager), new ProjectCultures(this));
        }

        public IMetaInfo Meta { get; }
        public CoreMetaInfo CoreMeta => (CoreMetaInfo)Meta;
        public NotificationService NotificationService { get; }
        public ICoreContext ProjectContext { get; }
        public ICoreContext LibraryContext { get; set; }
        public string ProjectPath { get; set; }
        public bool IsOpen { get; set; } = true;
        public bool IsReadOnly { get; set; }
        public global::Siemens.Automation.Basics.IWorkingContext WorkingContext { get; set; }
        public ICoreObject[] RootObjects => ProjectContext.RootObjects.ToArray();

        public void AddService(Type serviceType, object service) => m_Services[serviceType] = service;
        public object GetService(Type serviceType) => m_Services.TryGetValue(serviceType, out var service) ? service : serviceType.IsInstanceOfType(this) ? this : null;
        public T GetService<T>() where T : class => GetService(typeof(T)) as T;
        public INotificationService GetNotificationService() => NotificationService;
        public IQueryExpression CreateQuery(string query) => CoreQuery.Parse(query);
        public ICoreObjectCollection CreateCoreObjectCollection() => new CoreObjectCollection();

        public IQueryExpression CreateValueQuery(global::Siemens.Automation.ObjectFrame.Filter.FilterExpression[] values, global::Siemens.Automation.ObjectFrame.Filter.TypeIterator iterator,
            global::Siemens.Automation.ObjectFrame.Filter.FilterCondition where, object orderBy)
            => new CoreQuery(iterator, where);
    }

    // The objects of one context, with lookup by id and GUID, queries and copies. The context is the DLC through
    // which code reaches the working context of its objects.
    public partial class CoreContext : ICoreContext, global::Siemens.Automation.Basics.IDlc
    {
        private readonly List<CoreObject> m_Objects = new List<CoreObject>();
        private long m_NextId;

        public CoreContext(CorePersistence persistence, EnvironmentType environmentType)
        {
            CorePersistence = persistence;
            EnvironmentType = environmentType;
        }

        public CorePersistence CorePersistence { get; }
        public ICorePersistence Persistence => CorePersistence;
        public IMetaInfo Meta => CorePersistence.Meta;
        public EnvironmentType EnvironmentType { get; }
        public ICoreObject EnvironmentRootObject { get; set; }
        public System.Security.Principal.IIdentity Owner { get; set; } = new System.Security.Principal.GenericIdentity(Environment.UserName);
        public System.Globalization.CultureInfo DefaultLanguage { get; set; } = System.Globalization.CultureInfo.InvariantCulture;
        public bool IsOpen => CorePersistence.IsOpen;
        public bool IsReadOnly { get; set; }
        // the project's root objects (its root, its library) are those of every context of its persistence
        public IEnumerable<ICoreObject> RootObjects => m_Objects.Where(o => !o.IsDeleted && o.GetParent() == null).Concat(this == CorePersistence.ProjectContext ? new ICoreObject[0] : CorePersistence.ProjectContext.RootObjects);
        internal IEnumerable<CoreObject> LiveObjects => m_Objects.Where(o => !o.IsDeleted);

        public global::Siemens.Automation.Basics.IWorkingContext WorkingContext => CorePersistence.WorkingContext;
        public string ClassName => GetType().FullName;
        public global::Siemens.Automation.Basics.PreDetachResults CanUnload => global::Siemens.Automation.Basics.PreDetachResults.CanUnload;

        public bool Attach(global::Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            CorePersistence.WorkingContext = workingContext;
            return true;
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() => CorePersistence.WorkingContext = null;
        public global::Siemens.Automation.Basics.IDlc Clone(global::Siemens.Automation.Basics.IWorkingContext workingContext) => throw new NotSupportedException("A core context is not cloned.");

        public ICoreObject CreateInstance(IObjectTypeInfo type, ICoreObject parent) => CreateInstance(type, parent, null);

        public ICoreObject CreateInstance(IObjectTypeInfo type, ICoreObject parent, ICreateParams createParams)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (type.IsAbstract) throw new CreateInstanceException("Cannot create an instance of the abstract type " + type.FullName);
            var coreObject = new CoreObject(this, type, new ObjectId(++m_NextId), createParams != null && createParams.Guid != Guid.Empty ? createParams.Guid : Guid.NewGuid(),
                createParams?.Transient ?? false);
            m_Objects.Add(coreObject);
            coreObject.RecordCreation();
            if (createParams?.Initializer is IDictionary initializer) coreObject.Initialize(initializer);
            if (parent != null)
            {
                var relation = createParams == null || createParams.ChildRelationId == default(RelationId) ? CoreMeta.ChildRelationOf(type) : createParams.ChildRelationId;
                ((CoreObject)parent).AddChild(relation, coreObject, -1);
                if (createParams?.Initializer != null) MakeNameUnique(coreObject);
            }
            coreObject.RunInitializeHooks();
            CorePersistence.NotificationService.Publish(new ObjectChanges(coreObject).Created());
            return coreObject;
        }

        public void DeleteObjects(ICoreObject[] objects) { foreach (var o in objects) o.Delete(); }

        public ICoreObject LookupInstance(ObjectId id) => LookupInstance(id, null);

        public ICoreObject LookupInstance(ObjectId id, LoadParams loadParams)
            => m_Objects.FirstOrDefault(o => o.Id == id && (!o.IsDeleted || loadParams != null && loadParams.ReturnDeletedObjects));

        public ICoreObject[] LookupInstanceByGuid(Guid guid) => LiveObjects.Where(o => o.Guid == guid).ToArray<ICoreObject>();
        public ICoreObject[][] LookupInstancesByGuid(Guid[] guids) => guids.Select(LookupInstanceByGuid).ToArray();
        public ICoreObjectCollectionContainer GetCoreObjectCollectionContainer() => new CoreObjectCollectionContainer();

        // Moves the objects below the target parent, into the relation they had under their old parent.
        public void MoveObjects(ICoreObject[] objects, ICoreObject targetParent)
        {
            foreach (CoreObject coreObject in objects)
            {
                var relation = coreObject.ParentRelation;
                ((CoreObject)coreObject.GetParent())?.RemoveLink(relation, coreObject);
                ((CoreObject)targetParent).AddChild(relation, coreObject, -1);
            }
        }
        public IQueryExpression CreateQuery(string query) => CoreQuery.Parse(query);

        public IQueryExpression CreateObjectQuery(ObjectReferenceExpression select, global::Siemens.Automation.ObjectFrame.Filter.TypeIterator iterator,
            global::Siemens.Automation.ObjectFrame.Filter.FilterCondition where, object orderBy)
            => new CoreQuery(iterator, where);

        public ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query) => GetCoreObjectCollection(query, null, CollectionFlag.None);
        public ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, CollectionFlag flag) => GetCoreObjectCollection(query, null, flag);

        public ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, ICoreObject[] scope, CollectionFlag flag)
        {
            var coreQuery = (CoreQuery)query;
            IEnumerable<CoreObject> candidates = scope == null ? LiveObjects : LiveObjects.Where(o => scope.Any(s => o.IsAggregated(s, null)));
            return new CoreObjectCollection(candidates.Where(coreQuery.Matches));
        }

        // Copies every source with its attributes and aggregated children below the target parent, and their other links.
        public ICoreObject[] CopyObjects(ICopyParams parameters)
        {
            var copyParams = (CopyParams)parameters;
            var copies = new List<ICoreObject>();
            var tree = new Dictionary<CoreObject, CoreObject>();
            foreach (var source in copyParams.Sources)
            {
                // A name the target parent already holds for the type is the conflict resolver's: the copy gets the next
                // free "<name>_<n>", keeps the name, or is skipped; without a resolver the copy gets the next free name.
                var clash = Named(copyParams.TargetParent, source.Key, NameOf(source.Key));
                var resolution = clash == null ? ConflictResolution.AddWithoutNewName : ConflictResolution.AddWithNewName;
                if (clash != null && copyParams.ConflictResolver != null)
                {
                    var conflicts = new ConflictObjectInfoCollection { new ConflictObjectInfo(clash.Id) };
                    copyParams.ConflictResolver.ResolveConflicts(conflicts);
                    resolution = conflicts[0].ConflictResolution;
                }
                if (resolution == ConflictResolution.Skip) continue;
                var copy = CopyObject((CoreObject)source.Key, copyParams.CopyLookupContainer, tree);
                if (resolution == ConflictResolution.AddWithNewName)
                {
                    string stem = System.Text.RegularExpressions.Regex.Replace(NameOf(source.Key), @"_\d+$", string.Empty);
                    ((ICoreAttributes)copy.GetAttributeSet(typeof(ICoreAttributes))).Name = Enumerable.Range(1, int.MaxValue).Select(n => stem + "_" + n).First(name => Named(copyParams.TargetParent, copy, name) == null);
                }
                ((CoreObject)copyParams.TargetParent).AddChild(source.Value, copy, -1);
                copies.Add(copy);
            }
            foreach (var copied in tree) copied.Value.CopyLinksFrom(copied.Key, tree);
            return copies.ToArray();
        }

        private static string NameOf(ICoreObject coreObject) => (coreObject.GetAttributeSet(typeof(ICoreAttributes), false) as ICoreAttributes)?.Name;

        // The child of the parent of the object's type that has the name (none for no name).
        private static ICoreObject Named(ICoreObject parent, ICoreObject coreObject, string name)
            => string.IsNullOrEmpty(name) ? null : ((CoreObject)parent).AggregatedChildren.FirstOrDefault(child => child.GetObjectType() == coreObject.GetObjectType() && NameOf(child) == name);

        public ICoreObject[] CopyObjectsAggregationOnly(ICopyParams copyParams) => CopyObjects(copyParams);

        public ICoreObject[] CopyObjects(ICoreObject[] sources, ICoreObject targetParent)
        {
            var copyParams = new CopyParams(targetParent);
            foreach (var source in sources) copyParams.Add(source, ((CoreObject)source).ParentRelation);
            return CopyObjects(copyParams);
        }

        private CoreObject CopyObject(CoreObject source, CoreCopyLookupContainer lookup, Dictionary<CoreObject, CoreObject> tree)
        {
            var copy = (CoreObject)CreateInstance(source.GetObjectType(), null, new CreateParams { Transient = source.IsTransient });
            copy.CopyAttributesFrom(source);
            tree.Add(source, copy);
            foreach (var child in source.ChildLinks.Where(child => child.Key == child.Value.ParentRelation))
            {
                copy.AddChild(child.Key, CopyObject(child.Value, lookup, tree), -1);
            }
            if (lookup != null && lookup.IsRegistered(source)) lookup.SetCopy(source, copy);
            return copy;
        }
    }

    // A core object: attributes per attribute set, links per relation, services and business logic per cookie.
    public partial class CoreObject : ICoreText, IServiceProvider
    {
        private readonly CoreContext m_Context;
        private readonly IObjectTypeInfo m_Type;
        private readonly Dictionary<string, Dictionary<string, object>> m_Attributes = new Dictionary<string, Dictionary<string, object>>();
        private readonly Dictionary<object, List<ICoreObject>> m_Links = new Dictionary<object, List<ICoreObject>>();
        private readonly Dictionary<Type, IAttributeSet> m_AttributeSets = new Dictionary<Type, IAttributeSet>();
        private readonly Dictionary<Type, object> m_Services = new Dictionary<Type, object>();
        private readonly Dictionary<object, object> m_BusinessLogic = new Dictionary<object, object>();
        private CoreObject m_Parent;

        public CoreObject(CoreContext context, IObjectTypeInfo type, ObjectId id, Guid guid, bool transient)
        {
            m_Context = context;
            m_Type = type;
            Id = id;
            Guid = guid;
            IsTransient = transient;
        }

        public ObjectId Id { get; }
        public Guid Guid { get; }
        public ICoreContext Context => m_Context;
        public ICorePersistence Persistence => m_Context.Persistence;
        public global::Siemens.Automation.Basics.IWorkingContext WorkingContext => m_Context.CorePersistence.WorkingContext;
        public bool IsDeleted { get; private set; }
        public bool IsDeleting { get; private set; }
        public bool IsReadOnly => m_Context.IsReadOnly;
        public bool IsTRef => false;
        public bool IsTransient { get; }
        public bool IsValid => !IsDeleted;
        internal RelationId ParentRelation { get; private set; } = Children;
        internal IEnumerable<KeyValuePair<RelationId, CoreObject>> ChildLinks
            => m_Links.Where(l => l.Key is RelationId).SelectMany(l => l.Value.OfType<CoreObject>().Where(o => o.m_Parent == this)
                .Select(o => new KeyValuePair<RelationId, CoreObject>((RelationId)l.Key, o))).ToList();

        public event EventHandler<ObjectChangedEventArgs> ObjectChangedEvent;
        public event EventHandler<CoreObjectEventArgs> ObjectDeletedEvent;

        public IObjectTypeInfo GetObjectType() => m_Type;
        public bool IsTypeOf(TypeId typeId) => m_Type.IsTypeOf(typeId);
        public bool IsTypeOf(IObjectTypeInfo typeInfo) => m_Type.IsTypeOf(typeInfo);
        public bool IsTypeOf(string fullName) => m_Type.IsTypeOf(fullName);
        public bool IsTypeOf(Type type) => m_Type.IsTypeOf(type);
        public ICoreObject GetParent() => m_Parent;
        /// <summary>The target linked to the object, else the object itself or its nearest parent that is a core target.</summary>
        public ICoreObject GetTarget()
        {
            ICoreObject target = Links(Target, false)?.FirstOrDefault(o => !o.IsDeleted);
            for (ICoreObject o = this; target == null && o != null; o = o.GetParent())
            {
                if (o.IsTypeOf(CoreTarget.TypeId)) target = o;
            }
            return target;
        }

        public ICoreObject GetRoot(string typeName)
        {
            for (ICoreObject o = this; o != null; o = o.GetParent())
            {
                if (o.GetObjectType().Name == typeName || o.IsTypeOf(typeName)) return o;
            }
            // else the project's root of that kind (a project's root is its ProjectData)
            return Context.RootObjects.FirstOrDefault(o => o.GetObjectType().Name == typeName + "Data");
        }

        internal bool IsAggregated(ICoreObject ancestor, IObjectTypeInfo stopType)
        {
            for (ICoreObject o = this; o != null; o = o.GetParent())
            {
                if (Equals(o, ancestor)) return true;
                if (stopType != null && o.IsTypeOf(stopType)) return false;
            }
            return false;
        }

        public override string ToString() => $"{m_Type.Name}({Id})";

        #region Attributes

        public object GetAttributeValue(string attributeSet, string attribute)
            => attribute == "Parent" && attributeSet == typeof(ICoreAttributes).FullName ? GetParent()
            : m_Attributes.TryGetValue(attributeSet, out var set) && set.TryGetValue(attribute, out var value) ? Copied(value) : null;

        // A core array read is the reader's own copy, as the persistence hands out values: changed in place (the micro-object
        // store edits its link lists so), it changes nothing stored, nor the old value a command's undo gives back.
        private static object Copied(object value)
        {
            if (!(value is IList list) || !value.GetType().Name.StartsWith(nameof(CoreArray), StringComparison.Ordinal)) return value;
            var copy = (IList)Activator.CreateInstance(value.GetType(), list.Count);
            foreach (object item in list) copy.Add(item);
            return copy;
        }

        public IEnumerable<KeyValuePair<string, object>> GetAttributeValues(string attributeSet)
            => m_Attributes.TryGetValue(attributeSet, out var set) ? set : Enumerable.Empty<KeyValuePair<string, object>>();

        public void SetAttributeValue(string attributeSet, string attribute, object value)
        {
            if (!m_Attributes.TryGetValue(attributeSet, out var set)) m_Attributes[attributeSet] = set = new Dictionary<string, object>();
            set.TryGetValue(attribute, out var oldValue);
            if (Equals(oldValue, value) && set.ContainsKey(attribute)) return;
            set[attribute] = value;
            var setInfo = m_Context.CorePersistence.CoreMeta.GetAttributeSet(attributeSet)
                ?? m_Context.CorePersistence.CoreMeta.RegisterAttributeSet(default(AttributeSetId), attributeSet);
            RecordAttributeChange(attributeSet, attribute, oldValue);
            ObjectChangedEvent?.Invoke(this, new ObjectChangedEventArgs(this, setInfo, attribute, oldValue));
            m_Context.CorePersistence.NotificationService.Publish(new ObjectChanges(this).AttributeChanged(setInfo, attribute, oldValue));
        }

        internal void ResetAttributes(string attributeSet) => m_Attributes.Remove(attributeSet);

        internal void Initialize(IDictionary initializer)
        {
            foreach (DictionaryEntry entry in initializer)
            {
                string setName = entry.Key is Type type ? type.FullName : entry.Key.ToString();
                if (!(entry.Value is IEnumerable values)) continue;
                foreach (var value in values)
                {
                    if (value is DictionaryEntry e) SetAttributeValue(setName, e.Key.ToString(), e.Value);
                    else if (value is KeyValuePair<string, object> kv) SetAttributeValue(setName, kv.Key, kv.Value);
                }
            }
        }

        internal void CopyAttributesFrom(CoreObject source)
        {
            foreach (var set in source.m_Attributes)
            {
                foreach (var attribute in set.Value) SetAttributeValue(set.Key, attribute.Key, attribute.Value);
            }
        }

        public IAttributeSet GetAttributeSet(Type attributeSetType) => GetAttributeSet(attributeSetType, true);

        public IAttributeSet GetAttributeSet(Type attributeSetType, bool throwOnError)
        {
            if (!m_AttributeSets.TryGetValue(attributeSetType, out var set))
            {
                if (!attributeSetType.IsInterface)
                {
                    if (throwOnError) throw new ArgumentException(attributeSetType.FullName + " is not an attribute set interface");
                    return null;
                }
                set = CreateGeneratedAttributeSet(attributeSetType) ?? (IAttributeSet)new AttributeSetProxy(this, attributeSetType).GetTransparentProxy();
                m_AttributeSets.Add(attributeSetType, set);
            }
            return set;
        }

        public T GetAttributeSet<T>() where T : class => GetAttributeSet(typeof(T), false) as T;

        public IAttributeSet GetAttributeSet(IAttributeSetInfo attributeSetInfo, GenericInterfaceMode interfaceMode)
            => GetAttributeSet(attributeSetInfo, interfaceMode, GenericAccessMode.ReadWrite);

        public IAttributeSet GetAttributeSet(IAttributeSetInfo attributeSetInfo, GenericInterfaceMode interfaceMode, GenericAccessMode accessMode)
            => attributeSetInfo == null ? null : new GenericAttributeSet(this, attributeSetInfo.FullName, attributeSetInfo);

        public void SetAttributes(params AttributeValueInfo[] values)
        {
            foreach (var value in values) SetAttributeValue(value.AttributeSet?.FullName ?? typeof(ICoreAttributes).FullName, value.AttributeName, value.Value);
        }

        // The attribute set implementation the code generator made for the interface (a factory named
        // PEOFGC.<interface>Factory in the interface's assembly), when there is one.
        private IAttributeSet CreateGeneratedAttributeSet(Type attributeSetType)
        {
            var factoryType = attributeSetType.Assembly.GetType("PEOFGC." + attributeSetType.FullName + "Factory", false);
            if (factoryType == null || !typeof(global::Siemens.Automation.ObjectFrame.Private.IAttributeSetFactory).IsAssignableFrom(factoryType)) return null;
            var factory = (global::Siemens.Automation.ObjectFrame.Private.IAttributeSetFactory)Activator.CreateInstance(factoryType, true);
            return factory.CreateAttributeSet(this);
        }

        #endregion

        #region Relations

        private List<ICoreObject> Links(object relation, bool create)
        {
            relation = RelationKey(m_Context, relation);
            if (!m_Links.TryGetValue(relation, out var links) && create) m_Links[relation] = links = new List<ICoreObject>();
            return links;
        }

        private IRelationInfo RelationOf(object relation)
            => relation is RelationId id ? m_Context.Meta.GetRelation(id) : new RelationInfo(default(RelationId), relation.ToString(), -1, false);

        private IEnumerable<ICoreObject> Linked(object relation)
        {
            if (relation is RelationId id && id == Parent) return m_Parent == null ? Enumerable.Empty<ICoreObject>() : new ICoreObject[] { m_Parent };
            // an object's environment is its project's root object (the hardware context's objects too)
            if (relation is RelationId environment && environment == Environment) return new[] { m_Context.CorePersistence.ProjectContext.EnvironmentRootObject }.Where(o => o != null);
            // an object's target, unless one is linked: itself or its nearest parent that is a core target
            if (relation is RelationId target && target == Target && Links(Target, false) == null) return new ICoreObject[] { GetTarget() }.Where(o => o != null);
            // By name, the aggregation relation holds what the object aggregates over all its relations.
            if (relation as string == "AggregatedElements") return AggregatedChildren.Where(o => !o.IsDeleted);
            return (Links(relation, false) ?? Enumerable.Empty<ICoreObject>()).Where(o => !o.IsDeleted);
        }

        internal int Insert(object relation, ICoreObject target, int index)
        {
            var links = Links(relation, true);
            if (index < 0 || index > links.Count) index = links.Count;
            links.Insert(index, target);
            if (m_Context.CorePersistence.CoreMeta.GetInverse(relation) is RelationId inverse && target is CoreObject other && !other.Linked(inverse).Contains(this)) other.Insert(inverse, this, -1);
            m_Context.CorePersistence.NotificationService.Publish(new ObjectChanges(this).LinkChanged(RelationOf(relation), target, true));
            Follow(relation);
            return index;
        }

        internal void Remove(object relation, ICoreObject target)
        {
            var links = Links(relation, false);
            if (links == null || !links.Remove(target)) return;
            if (target is CoreObject child && child.m_Parent == this) child.m_Parent = null;
            if (m_Context.CorePersistence.CoreMeta.GetInverse(relation) is RelationId inverse && target is CoreObject other) other.Remove(inverse, this);
            m_Context.CorePersistence.NotificationService.Publish(new ObjectChanges(this).LinkChanged(RelationOf(relation), target, false));
            Follow(relation);
        }

        internal void AddChild(RelationId relation, CoreObject child, int index)
        {
            child.m_Parent = this;
            child.ParentRelation = relation;
            Insert(relation, child, index);
        }

        public ICoreObject GetLinkedObject(RelationId relation) => Linked(relation).FirstOrDefault();
        public ICoreObject GetLinkedObject(RelationId relation, GetLinkedObjectsFlags flags) => GetLinkedObject(relation);
        public ICoreObject GetLinkedObject(string relation) => Linked(relation).FirstOrDefault();
        public ICoreObject GetLinkedObject(string relation, GetLinkedObjectsFlags flags) => GetLinkedObject(relation);
        public ICoreObjectCollection GetLinkedObjects(RelationId relation) => new CoreObjectCollection(Linked(relation));
        public ICoreObjectCollection GetLinkedObjects(RelationId relation, GetLinkedObjectsFlags flags) => new CoreObjectCollection(this, relation, Links(relation, true), ((RelationInfo)m_Context.Meta.GetRelation(relation)).IsFixedIndex);
        public ICoreObjectCollection GetLinkedObjects(string relation) => new CoreObjectCollection(Linked(relation));
        public ICoreObjectCollection GetLinkedObjects(string relation, GetLinkedObjectsFlags flags) => GetLinkedObjects(relation);
        public ICoreObjectCollection TryGetLinkedObjects(RelationId relation, GetLinkedObjectsFlags flags) => GetLinkedObjects(relation);
        public ICoreObjectCollection TryGetLinkedObjects(string relation, GetLinkedObjectsFlags flags) => GetLinkedObjects(relation);
        public ICoreObjectCollection TryGetLinkedObjects(string relation) => GetLinkedObjects(relation);
        public ICoreObjectCollection GetLinkedObjects(RelationId relation, IObjectTypeInfo type) => new CoreObjectCollection(Linked(relation).Where(o => o.IsTypeOf(type)));
        public ICoreObjectCollection GetLinkedObjects(RelationId relation, IObjectTypeInfo type, GetLinkedObjectsFlags flags) => GetLinkedObjects(relation, type);
        public ICoreObjectCollection GetLinkedObjects(RelationId relation, IObjectTypeInfo[] types, GetLinkedObjectsFlags flags) => TryGetLinkedObjects(relation, types, flags);
        public ICoreObjectCollection TryGetLinkedObjects(RelationId relation, IObjectTypeInfo[] types, GetLinkedObjectsFlags flags) => Following(relation, o => types == null || types.Any(o.IsTypeOf));
        public int AddLink(RelationId relation, ICoreObject target) => InsertLink(relation, target, -1);
        public int AddLink(string relation, ICoreObject target) => Insert(relation, target, -1);
        public void AddLinks(RelationId relation, ICoreObject[] targets) { foreach (var target in targets) Insert(relation, target, -1); }
        // A link into an aggregation (a deep relation) makes the object aggregate a target that has no parent, as creating it there does.
        public int InsertLink(RelationId relation, ICoreObject target, int index)
        {
            if (target is CoreObject child && child.m_Parent == null && (m_Context.Meta.GetRelation(relation)?.IsDeep ?? false)) (child.m_Parent, child.ParentRelation) = (this, relation);
            return Insert(relation, target, index);
        }
        public int InsertLink(string relation, ICoreObject target, int index) => Insert(relation, target, index);
        public void RemoveLink(RelationId relation, ICoreObject target) => Remove(relation, target);
        public void RemoveLink(string relation, ICoreObject target) => Remove(relation, target);
        public void RemoveLinks(RelationId relation) { foreach (var target in Linked(relation).ToList()) Remove(relation, target); }
        public void RemoveLinks(string relation) { foreach (var target in Linked(relation).ToList()) Remove(relation, target); }
        public void RemoveLinks(RelationId relation, ICoreObject[] targets) { foreach (var target in targets) Remove(relation, target); }

        // Deletes the object, the objects it aggregates and those its delete propagates to; the links to them go with them.
        public void Delete()
        {
            if (IsDeleted || IsDeleting) return;
            IsDeleting = true;
            m_DeletedChildren = ChildLinks.Select(child => child.Value).ToList();
            m_DeletedChildren.ForEach(child => child.Delete());
            DeletePropagated();
            m_DeletedFrom = m_Parent;
            m_DeletedIndex = m_Parent?.Links(ParentRelation, true).IndexOf(this) ?? -1;
            IsDeleting = false;
            IsDeleted = true;
            m_Parent?.Remove(ParentRelation, this);
            RecordDeletion();
            ObjectDeletedEvent?.Invoke(this, new CoreObjectEventArgs(this));
            m_Context.CorePersistence.NotificationService.Publish(new ObjectChanges(this).Deleted());
        }

        #endregion

        #region Services and business logic

        public void AddService(Type serviceType, object service) => m_Services[serviceType] = service;

        public object GetService(Type serviceType)
        {
            if (m_Services.TryGetValue(serviceType, out var service)) return service;
            if (serviceType.IsInstanceOfType(this)) return this;
            return m_BusinessLogic.Values.FirstOrDefault(serviceType.IsInstanceOfType)
                ?? ServiceOfBusinessLogic(serviceType)
                ?? (serviceType == typeof(global::Siemens.Automation.Basics.DataBinding.IPropertyContainer) ? AttributeProperties : Persistence.GetService(serviceType));
        }

        // The services of the object's business logic; one that asks its core object back while answering is not asked again.
        [ThreadStatic] private static HashSet<CoreObject> t_Answering;
        private object ServiceOfBusinessLogic(Type serviceType)
        {
            if (!(t_Answering ?? (t_Answering = new HashSet<CoreObject>())).Add(this)) return null;
            try { return m_BusinessLogic.Values.OfType<IServiceProvider>().Select(b => b.GetService(serviceType)).FirstOrDefault(service => service != null); }
            finally { t_Answering.Remove(this); }
        }

        public T GetService<T>() where T : class => GetService(typeof(T)) as T;
        public T AccessService<T>() where T : class => GetService<T>();
        public object GetCoreService(Type serviceType) => GetService(serviceType) ?? CoreService(serviceType);
        public T GetLogicObject<T>() where T : class => GetService<T>();

        public IBusinessLogicObject GetBusinessLogic() => m_BusinessLogic.Values.OfType<IBusinessLogicObject>().FirstOrDefault() ?? DomainServices.FolderService.FolderService.CreateBusinessLogic(this);
        public object GetBusinessLogic(int cookie) => m_BusinessLogic.TryGetValue(cookie, out var logic) ? logic : null;
        // As the platform does, the first request makes the business logic with the factory DLC registered under the id.
        public object GetBusinessLogic(string id)
        {
            if (m_BusinessLogic.TryGetValue(id, out var logic) || !Basics.DlcManager.IsRegistered<IBusinessLogicObjectFactory>(id)) return logic;
            var dlcManager = Basics.WorkingContext.ApplicationWorkingContextInBusinessLogic.DlcManager;
            var factory = (IBusinessLogicObjectFactory)dlcManager.Load(id);
            return m_BusinessLogic[id] = factory.CreateBusinessLogicObject(this, dlcManager.LookupDlcTemporaryId(id));
        }
        public void SetBusinessLogic(int cookie, object businessLogic) => m_BusinessLogic[cookie] = businessLogic;
        public void SetBusinessLogic(string id, object businessLogic) => m_BusinessLogic[id] = businessLogic;

        #endregion
    }

    public partial class CoreObjectCollection : ICoreObjectCollection
    {
        private List<ICoreObject> m_Items;

        public CoreObjectCollection() { m_Items = new List<ICoreObject>(); }
        public CoreObjectCollection(IEnumerable<ICoreObject> items) { m_Items = new List<ICoreObject>(items); }

        public event CollectionChangedEventHandler CollectionChangedEvent;

        public int Count => m_Items.Count;
        public bool IsReadOnly => false;
        public ICoreObject this[int index] { get => m_Items[index]; set { RecordSlot(index, m_Items[index]); m_Items[index] = value; } }
        public ICoreObject GetAt(int index) => m_Items[index];
        public ObjectId GetIdAt(int index) => m_Items[index]?.Id ?? ObjectId.Null;
        public int IndexOf(ICoreObject item) => m_Items.IndexOf(item);
        public bool Contains(ICoreObject item) => m_Items.Contains(item);
        public void Add(ICoreObject item) => Insert(m_Items.Count, item);
        public void Remove(ICoreObject item) { int index = m_Items.IndexOf(item); if (index >= 0) RemoveAt(index); }
        public void RemoveRange(ICoreObject[] items) { foreach (var item in items) Remove(item); }
        public void Clear() { while (m_Items.Count > 0) RemoveAt(m_Items.Count - 1); }
        public ICoreObject[] ToArray() => m_Items.ToArray();
        public IEnumerator<ICoreObject> GetEnumerator() => m_Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() => m_Source = null;

        public void Insert(int index, ICoreObject item)
        {
            if (m_Owner != null) m_Owner.Insert(m_Relation, item, index); else m_Items.Insert(index, item);
            Raise(new CoreObjectCollectionEventArgs(CollectionEventReason.Added, item, -1, index));
        }

        public void RemoveAt(int index)
        {
            var item = m_Items[index];
            RecordSlot(index, item);
            if (m_FixedIndex) m_Items[index] = null; else if (m_Owner != null) m_Owner.Remove(m_Relation, item); else m_Items.RemoveAt(index);
            Raise(new CoreObjectCollectionEventArgs(CollectionEventReason.Removed, item, index, -1));
        }

        private void Raise(CoreObjectCollectionEventArgs hint)
            => CollectionChangedEvent?.Invoke(this, new CoreObjectCollectionChangedEventArgs(new List<CoreObjectCollectionEventArgs> { hint }));

    }

    // The attribute set an interface names, for an object that has no generated implementation of it: the
    // interface's properties read and write the object's attribute table.
    internal sealed class AttributeSetProxy : RealProxy, System.Runtime.Remoting.IRemotingTypeInfo
    {
        private readonly CoreObject m_Owner;
        private readonly Type m_Type;

        public AttributeSetProxy(CoreObject owner, Type type) : base(type)
        {
            m_Owner = owner;
            m_Type = type;
        }

        public string TypeName { get => m_Type.FullName; set { } }

        public bool CanCastTo(Type fromType, object o) => fromType.IsAssignableFrom(m_Type) || fromType == typeof(IAttributeSet) || fromType == typeof(IGenericAttributeSet);

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            var method = (MethodInfo)call.MethodBase;
            var generic = new GenericAttributeSet(m_Owner, m_Type.FullName, null);
            object result;
            if (method.DeclaringType == typeof(IAttributeSet) || method.DeclaringType == typeof(IGenericAttributeSet) || method.DeclaringType == typeof(object))
            {
                result = method.Invoke(generic, call.Args);
            }
            else if (method.Name.StartsWith("get_", StringComparison.Ordinal))
            {
                result = m_Owner.GetAttributeValue(m_Type.FullName, method.Name.Substring(4));
                if (result == null && method.ReturnType.IsValueType) result = Activator.CreateInstance(method.ReturnType);
            }
            else if (method.Name.StartsWith("set_", StringComparison.Ordinal))
            {
                m_Owner.SetAttributeValue(m_Type.FullName, method.Name.Substring(4), call.Args[call.ArgCount - 1]);
                result = null;
            }
            else
            {
                return new ReturnMessage(new NotSupportedException(m_Type.FullName + "." + method.Name), call);
            }
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }

    // Generic access to one attribute set of an object, by attribute name or index.
    public partial class GenericAttributeSet : IGenericAttributeSet
    {
        private readonly CoreObject m_Owner;
        private readonly string m_SetName;
        private readonly IAttributeSetInfo m_Info;

        public GenericAttributeSet(CoreObject owner, string setName, IAttributeSetInfo info)
        {
            m_Owner = owner;
            m_SetName = setName;
            m_Info = info;
        }

        public ICoreObject CoreObject => m_Owner;
        public int AttributeCount => m_Owner.GetAttributeValues(m_SetName).Count();
        public ICollection Names => m_Owner.GetAttributeValues(m_SetName).Select(a => a.Key).ToList();
        public object GetAttribute(string name) => m_Owner.GetAttributeValue(m_SetName, name) ?? (m_Info?.Attributes[name] as AttributeInfo)?.DefaultValue;
        public object GetAttribute(int index) => GetAttribute(NameAt(index));
        public void SetAttribute(string name, object value) => m_Owner.SetAttributeValue(m_SetName, name, value);
        public void SetAttribute(int index, object value) => SetAttribute(NameAt(index), value);
        public void ResetToDefaultValues() => m_Owner.ResetAttributes(m_SetName);
        public IGenericAttributeSetEnumerator GetEnumerator() => new Enumerator(m_Owner.GetAttributeValues(m_SetName).ToList());
        public override bool Equals(object obj) => obj is GenericAttributeSet other && other.m_Owner == m_Owner && other.m_SetName == m_SetName;
        public override int GetHashCode() => m_Owner.GetHashCode() ^ m_SetName.GetHashCode();
        public override string ToString() => m_SetName;

        private string NameAt(int index)
        {
            var attribute = m_Info?.Attributes.ElementAtOrDefault(index);
            return attribute != null ? attribute.Name : "#" + index;
        }

        private sealed class Enumerator : IGenericAttributeSetEnumerator
        {
            private readonly List<KeyValuePair<string, object>> m_Values;
            private int m_Index = -1;
            public Enumerator(List<KeyValuePair<string, object>> values) { m_Values = values; }
            public string Name => m_Values[m_Index].Key;
            public object Value => m_Values[m_Index].Value;
            public bool MoveNext() => ++m_Index < m_Values.Count;
        }
    }

    // A query over the objects of a context: the types it iterates over and, optionally, a condition.
    public partial class CoreQuery : IQueryExpression
    {
        private readonly global::Siemens.Automation.ObjectFrame.Filter.TypeIterator m_Iterator;
        private readonly global::Siemens.Automation.ObjectFrame.Filter.FilterCondition m_Condition;
        private readonly string m_DerivedFrom;

        public CoreQuery(global::Siemens.Automation.ObjectFrame.Filter.TypeIterator iterator, global::Siemens.Automation.ObjectFrame.Filter.FilterCondition condition)
        {
            m_Iterator = iterator;
            m_Condition = condition;
        }

        private CoreQuery(string derivedFrom) { m_DerivedFrom = derivedFrom; }

        // Reads "SELECT OBJECTS FROM DERIVED(<type full name>)".
        public static CoreQuery Parse(string query)
        {
            const string Prefix = "SELECT OBJECTS FROM DERIVED(";
            var text = query.Trim();
            if (!text.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase) || !text.EndsWith(")", StringComparison.Ordinal))
            {
                throw new ArgumentException("Unsupported query: " + query, nameof(query));
            }
            return new CoreQuery(text.Substring(Prefix.Length, text.Length - Prefix.Length - 1).Trim());
        }

        public bool Matches(ICoreObject coreObject)
        {
            if (m_DerivedFrom != null) return coreObject.IsTypeOf(m_DerivedFrom);
            return (m_Iterator == null || m_Iterator.Includes(coreObject)) && (m_Condition == null || m_Condition.IsTrue(coreObject));
        }
    }
}
