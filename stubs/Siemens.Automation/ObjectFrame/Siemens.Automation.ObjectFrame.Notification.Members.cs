// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Notification (outside host): model change notifications handed to their subscribers from an in-memory table.
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame.Notification
{
    public enum NotificationType
    {
        None, Read, Write, UpdateBL, Backtransaction, UndoRedo, AfterModelChanged, PostModelChanged, ModelChanged, Model, Modified, Changed, Change,
        NotifyChanged, Notification, Direct, DirectDispatch, Instance, Object, Update, UpdateModel, UpdateModelData, WriteModel, Persistence,
        DatabaseModified, DeleteExecuted, MarkForDelete, MergeStart, MergeEnd, FileReset, AmlDataChanged, Debug, Info, Information, Warning, Error,
        ObjectPropertiesChanged
    }

    [Flags]
    public enum ModelChangeTypes : long
    {
        None = 0,
        Attribute = 1L << 0, AttributeChanged = 1L << 1, AttributeSetDeleted = 1L << 2, AttributeSetInstanciated = 1L << 3, AttributeSetUninstanciated = 1L << 4,
        AttributeSetUninstanciating = 1L << 5, AttributeSetValue = 1L << 6, AttributeSetValueChanged = 1L << 7, AttributeUpdated = 1L << 8, AttributesChanged = 1L << 9,
        CompositionIndex = 1L << 10, CompositionType = 1L << 11, CoreObject = 1L << 12, Create = 1L << 13, Data = 1L << 14, Delete = 1L << 15, Deleted = 1L << 16,
        EndDelete = 1L << 17, GenericHierarchy = 1L << 18, Link = 1L << 19, LinkAdded = 1L << 20, LinkChanged = 1L << 21, LinkRemoved = 1L << 22, LinksChanged = 1L << 23,
        Member_Change = 1L << 24, ModificationToExistingObject = 1L << 25, ObjectAttributeChanged = 1L << 26, ObjectCreated = 1L << 27, ObjectCreation = 1L << 28,
        ObjectDeleted = 1L << 29, ObjectLinkUpdated = 1L << 30, ObjectsChanged = 1L << 31, ObjectsDeleted = 1L << 32, Properties = 1L << 33, Reference = 1L << 34,
        Relation = 1L << 35, Renamed = 1L << 36, StructureChanged = 1L << 37, SubLinkChange = 1L << 38, Update = 1L << 39, Value = 1L << 40, Write = 1L << 41,
        All = (1L << 42) - 1
    }

    [Flags]
    public enum AmlDataChangeTypes : long { None = 0, BasicData = 1L << 0, DeletedInBasicLibraryObjects = 1L << 1, ChildLinks = 1L << 2, Link = 1L << 3 }

    public partial struct NotificationId : IEquatable<NotificationId>
    {
        public static readonly NotificationId InvalidId = new NotificationId(0);
        public NotificationId(long id) { Id = id; }
        public long Id { get; }
        public bool Equals(NotificationId other) => Id == other.Id;
        public override bool Equals(object obj) => obj is NotificationId other && Equals(other);
        public override int GetHashCode() => Id.GetHashCode();
        public override string ToString() => Id.ToString();
        public static bool operator ==(NotificationId left, NotificationId right) => left.Equals(right);
        public static bool operator !=(NotificationId left, NotificationId right) => !left.Equals(right);
    }

    public partial interface INotificationService
    {
        NotificationId SubscribeNotification(NotificationType notificationType, ModelChangeTypes changeTypes, ICoreObject coreObject, ModelChangedNotificationHandler handler);
        NotificationId SubscribeNotification(NotificationType notificationType, ModelChangeTypes changeTypes, ICoreObjectCollection coreObjects, ModelChangedNotificationHandler handler);
        NotificationId SubscribeNotification(NotificationType notificationType, ModelChangeTypes changeTypes, TypeId typeId, ModelChangedNotificationHandler handler);
        NotificationId SubscribeNotification(NotificationType notificationType, ModelChangeTypes changeTypes, IEnumerable<TypeId> typeIds, ModelChangedNotificationHandler handler);
        void UnsubscribeNotification(NotificationId notificationId);
    }

    public partial interface IModelChanges
    {
        IEnumerable<ObjectId> GetChangedObjects(NotificationId notificationId);
        IObjectChanges GetObjectChanges(ObjectId objectId);
    }

    public partial interface IAttributeChange
    {
        IAttributeSetInfo AttributeSetInfo { get; }
        string AttributeName { get; }
        object GetOldValue();
    }

    // Keeps the objects whose notifications are to be held back for the moment.
    public partial class NotificationSuppressor
    {
        private readonly HashSet<ICoreObject> m_Suspended = new HashSet<ICoreObject>();
        public void Suspend(IEnumerable<ICoreObject> objects) { foreach (var o in objects) m_Suspended.Add(o); }
        public void Resume(ICoreObject coreObject) => m_Suspended.Remove(coreObject);
        public bool ShouldSuspend(ICoreObject coreObject) => coreObject != null && m_Suspended.Contains(coreObject);
    }

    // The notification service of one persistence: subscriptions in a table; each change is handed to the
    // subscriptions that watch the changed object (or its parent), its collection or its type.
    public partial class NotificationService : INotificationService
    {
        private sealed class Subscription
        {
            public NotificationType NotificationType;
            public ModelChangeTypes ChangeTypes;
            public Func<ICoreObject, bool> Watches;
            public ModelChangedNotificationHandler Handler;
        }

        private readonly Dictionary<NotificationId, Subscription> m_Subscriptions = new Dictionary<NotificationId, Subscription>();
        private long m_NextId;

        // Notification types a plain change is not reported under (undo/redo, merge, file and library events).
        private static readonly NotificationType[] s_NotOnChange =
        {
            NotificationType.None, NotificationType.Backtransaction, NotificationType.UndoRedo, NotificationType.MergeStart, NotificationType.MergeEnd,
            NotificationType.FileReset, NotificationType.AmlDataChanged
        };

        public NotificationId SubscribeNotification(NotificationType notificationType, ModelChangeTypes changeTypes, ICoreObject coreObject, ModelChangedNotificationHandler handler)
            => Add(notificationType, changeTypes, o => Equals(o, coreObject) || Equals(o.GetParent(), coreObject), handler);

        public NotificationId SubscribeNotification(NotificationType notificationType, ModelChangeTypes changeTypes, ICoreObjectCollection coreObjects, ModelChangedNotificationHandler handler)
            => Add(notificationType, changeTypes, o => coreObjects.Contains(o), handler);

        public NotificationId SubscribeNotification(NotificationType notificationType, ModelChangeTypes changeTypes, TypeId typeId, ModelChangedNotificationHandler handler)
            => Add(notificationType, changeTypes, o => o.IsTypeOf(typeId), handler);

        public NotificationId SubscribeNotification(NotificationType notificationType, ModelChangeTypes changeTypes, IEnumerable<TypeId> typeIds, ModelChangedNotificationHandler handler)
        {
            var ids = typeIds.ToList();
            return Add(notificationType, changeTypes, o => ids.Any(o.IsTypeOf), handler);
        }

        public void UnsubscribeNotification(NotificationId notificationId) => m_Subscriptions.Remove(notificationId);

        public int SubscriptionCount => m_Subscriptions.Count;

        private NotificationId Add(NotificationType notificationType, ModelChangeTypes changeTypes, Func<ICoreObject, bool> watches, ModelChangedNotificationHandler handler)
        {
            var id = new NotificationId(++m_NextId);
            m_Subscriptions.Add(id, new Subscription { NotificationType = notificationType, ChangeTypes = changeTypes, Watches = watches, Handler = handler });
            return id;
        }

        // Hands one change of one object to every subscription that watches it under the given notification
        // type (or, with null, under every type a plain change is reported under; while the undo manager undoes or
        // redoes, also as a back transaction, and under UndoRedo as the change it reverses).
        public void Publish(ObjectChanges changes, NotificationType? notificationType = null)
        {
            var undoing = new Lazy<bool>(() => CommonServices.Undo.UndoManager.Current?.ModelChangesAllowed == false);
            foreach (var entry in m_Subscriptions.ToList())
            {
                var subscription = entry.Value;
                if (!m_Subscriptions.ContainsKey(entry.Key)) continue;
                bool typeMatches = notificationType.HasValue ? subscription.NotificationType == notificationType.Value : !s_NotOnChange.Contains(subscription.NotificationType)
                    || (subscription.NotificationType == NotificationType.Backtransaction || subscription.NotificationType == NotificationType.UndoRedo) && undoing.Value;
                var notified = notificationType == null && subscription.NotificationType == NotificationType.UndoRedo ? changes.Reversed() : changes;
                ModelChangeTypes matching = subscription.ChangeTypes & notified.ChangeTypes;
                if (!typeMatches || matching == ModelChangeTypes.None || !subscription.Watches(changes.CoreObject)) continue;
                System.Action deliver = () => { if (m_Subscriptions.ContainsKey(entry.Key)) subscription.Handler(subscription.NotificationType, matching, new ModelChanges(entry.Key, notified)); };
                // A deletion reaches NotifyChanged subscribers when the command that deletes ends, after its own work; so does
                // a change of the micro-object store's data (its expando attribute sets) its Read subscribers: the store
                // ignores notifications that come in the middle of its write.
                if ((changes.IsDeleted && subscription.NotificationType == NotificationType.NotifyChanged || subscription.NotificationType == NotificationType.Read && IsMicroData(changes))
                    && CommonServices.Undo.UndoManager.Current is CommonServices.Undo.UndoManager undo) undo.AtCommandEnd(deliver);
                else deliver();
            }
        }

        private static bool IsMicroData(ObjectChanges changes)
            => changes.GetChangedAttributes().Any(a => a.AttributeSetInfo?.FullName == typeof(IAttributes).FullName || a.AttributeSetInfo?.FullName == typeof(IRelations).FullName);
    }

    public partial class ModelChanges : IModelChanges
    {
        private readonly NotificationId m_NotificationId;
        private readonly ObjectChanges m_Changes;

        public ModelChanges(NotificationId notificationId, ObjectChanges changes)
        {
            m_NotificationId = notificationId;
            m_Changes = changes;
        }

        public IEnumerable<ObjectId> GetChangedObjects(NotificationId notificationId)
            => notificationId == m_NotificationId ? new[] { m_Changes.CoreObject.Id } : new ObjectId[0];

        // A change of an object is a change of its parent's aggregation in the same notice (a created object changes the
        // parent's links).
        public IObjectChanges GetObjectChanges(ObjectId objectId) => objectId == m_Changes.CoreObject.Id ? m_Changes
            : m_Changes.CoreObject.GetParent() is ICoreObject parent && parent.Id == objectId
                ? m_Changes.IsCreated ? new ObjectChanges(parent).LinkChanged(null, m_Changes.CoreObject, true) : new ObjectChanges(parent) : null;
    }

    public partial class ObjectChanges : IObjectChanges
    {
        public static readonly ModelChangeTypes CreateTypes = ModelChangeTypes.Create | ModelChangeTypes.ObjectCreated | ModelChangeTypes.ObjectCreation
            | ModelChangeTypes.CoreObject | ModelChangeTypes.AttributeSetInstanciated | ModelChangeTypes.StructureChanged;
        // A deletion changes the object's composition too (CompositionType: the micro-object store's Write notifications ask for it).
        public static readonly ModelChangeTypes DeleteTypes = ModelChangeTypes.Delete | ModelChangeTypes.Deleted | ModelChangeTypes.ObjectDeleted
            | ModelChangeTypes.ObjectsDeleted | ModelChangeTypes.EndDelete | ModelChangeTypes.AttributeSetDeleted | ModelChangeTypes.AttributeSetUninstanciated
            | ModelChangeTypes.AttributeSetUninstanciating | ModelChangeTypes.CoreObject | ModelChangeTypes.StructureChanged | ModelChangeTypes.CompositionType;
        public static readonly ModelChangeTypes AttributeTypes = ModelChangeTypes.Attribute | ModelChangeTypes.AttributeChanged | ModelChangeTypes.AttributesChanged
            | ModelChangeTypes.AttributeUpdated | ModelChangeTypes.AttributeSetValue | ModelChangeTypes.AttributeSetValueChanged | ModelChangeTypes.ObjectAttributeChanged
            | ModelChangeTypes.Properties | ModelChangeTypes.Value | ModelChangeTypes.Data | ModelChangeTypes.ObjectsChanged | ModelChangeTypes.ModificationToExistingObject
            | ModelChangeTypes.Member_Change | ModelChangeTypes.Update | ModelChangeTypes.Write;
        public static readonly ModelChangeTypes LinkTypes = ModelChangeTypes.Link | ModelChangeTypes.LinkChanged | ModelChangeTypes.LinksChanged
            | ModelChangeTypes.ObjectLinkUpdated | ModelChangeTypes.Relation | ModelChangeTypes.Reference | ModelChangeTypes.SubLinkChange | ModelChangeTypes.GenericHierarchy
            | ModelChangeTypes.CompositionIndex | ModelChangeTypes.CompositionType | ModelChangeTypes.StructureChanged | ModelChangeTypes.ObjectsChanged
            | ModelChangeTypes.ModificationToExistingObject;

        private readonly List<IAttributeChange> m_Attributes = new List<IAttributeChange>();
        private readonly List<ILinkChange> m_Links = new List<ILinkChange>();

        public ObjectChanges(ICoreObject coreObject) { CoreObject = coreObject; }

        public ICoreObject CoreObject { get; }
        public ModelChangeTypes ChangeTypes { get; private set; }
        public bool IsCreated { get; private set; }
        public bool IsDeleted { get; private set; }
        public bool IsAttributesChanged => m_Attributes.Count > 0;
        public bool IsLinksChanged => m_Links.Count > 0;
        public bool IsFixedIndexLinksPositionChanged => false;
        public IEnumerable<IAttributeChange> GetChangedAttributes() => m_Attributes;
        public IEnumerable<ILinkChange> GetChangedLinks() => m_Links;
        public IEnumerable<IFixedIndexLinkChange> GetChangedFixedIndexLinks() => Enumerable.Empty<IFixedIndexLinkChange>();

        public ObjectChanges Created() { IsCreated = true; ChangeTypes |= CreateTypes; return this; }
        public ObjectChanges Deleted() { IsDeleted = true; ChangeTypes |= DeleteTypes; return this; }

        // The change this one reverses: a creation reverses a deletion and the other way round.
        internal ObjectChanges Reversed()
        {
            if (!IsCreated && !IsDeleted) return this;
            var reversed = new ObjectChanges(CoreObject) { ChangeTypes = ChangeTypes & ~(IsCreated ? CreateTypes : DeleteTypes) };
            reversed.m_Attributes.AddRange(m_Attributes);
            reversed.m_Links.AddRange(m_Links);
            return IsCreated ? reversed.Deleted() : reversed.Created();
        }

        public ObjectChanges AttributeChanged(IAttributeSetInfo attributeSet, string attributeName, object oldValue)
        {
            m_Attributes.Add(new AttributeChange(attributeSet, attributeName, oldValue));
            ChangeTypes |= AttributeTypes | (attributeName == "Name" ? ModelChangeTypes.Renamed : ModelChangeTypes.None);
            return this;
        }

        public ObjectChanges LinkChanged(IRelationInfo relation, ICoreObject destination, bool added)
        {
            m_Links.Add(new LinkChange(relation, destination) { IsAdded = added });
            ChangeTypes |= LinkTypes | (added ? ModelChangeTypes.LinkAdded : ModelChangeTypes.LinkRemoved);
            return this;
        }

        private sealed class AttributeChange : IAttributeChange
        {
            private readonly object m_OldValue;
            public AttributeChange(IAttributeSetInfo attributeSet, string attributeName, object oldValue) { AttributeSetInfo = attributeSet; AttributeName = attributeName; m_OldValue = oldValue; }
            public IAttributeSetInfo AttributeSetInfo { get; }
            public string AttributeName { get; }
            public object GetOldValue() => m_OldValue;
        }

        private sealed class LinkChange : ILinkChange
        {
            public LinkChange(IRelationInfo relation, ICoreObject destination) { Relation = relation; LinkDestination = destination; }
            public IRelationInfo Relation { get; }
            public ICoreObject LinkDestination { get; }
            public bool IsAdded { get; set; }
            public bool IsRemoved => !IsAdded;
        }
    }
}
