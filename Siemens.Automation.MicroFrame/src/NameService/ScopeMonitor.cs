using System;
using Siemens.Automation.MicroFrame.CoreModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame.NameService
{
    /// <summary>
    /// Represents a scope where attributes values shall be unique.
    /// </summary>
    internal abstract class ScopeMonitor
    {
        #region Fields

        private readonly MicroObject m_ScopeObject;
        private readonly ValueSet m_ValueSet;
        /// <summary>
        /// Set once by Activate. A non-null value marks the monitor as activated, and nothing here
        /// clears it.
        /// </summary>
        private Action<ScopeMonitor> m_Evict;
        private MicroNotificationId m_WriteId;
        private MicroNotificationId m_UpdateBLId;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="ScopeMonitor"/>.
        /// </summary>
        protected ScopeMonitor(MicroObject scopeObject, ValueSet valueSet)
        {
            m_ScopeObject = scopeObject;
            m_ValueSet = valueSet;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the scope object.
        /// </summary>
        public MicroObject ScopeObject
        {
            get { return m_ScopeObject; }
        }

        /// <summary>
        /// Gets the value set.
        /// </summary>
        public ValueSet ValueSet
        {
            get { return m_ValueSet; }
        }

        /// <summary>
        /// Gets the managed attribute.
        /// </summary>
        public AttributeInfo Attribute
        {
            get { return m_ValueSet.Attribute; }
        }

        /// <summary>
        /// Gets or sets the previous scope monitor.
        /// </summary>
        public ScopeMonitor Previous { get; set; }

        /// <summary>
        /// Gets or sets the next scope monitor.
        /// </summary>
        public ScopeMonitor Next { get; set; }

        /// <summary>
        /// Gets or sets the time of last usage.
        /// </summary>
        public int LastUsedTime { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Activates the scope monitor.
        /// Scope monitors cannot be reactivated.
        /// </summary>
        public void Activate(Action<ScopeMonitor> evict)
        {
            if (m_Evict != null) { throw new InvalidOperationException("Cannot reactivate ScopeManager"); }
            // This is set before subscribing, because both notification handlers call it.
            m_Evict = evict;
            LoadValues();
            IMicroContext context = m_ScopeObject.Context;
            ICoreObject hostObject = m_ScopeObject.Host.CoreObject;
            // Write notifications carry only creations and deletions. Both subscriptions are on
            // the host core object, so changes anywhere in the host arrive, even outside the
            // scope.
            MicroChangeTypes changeTypes = MicroChangeTypes.ObjectCreated | MicroChangeTypes.ObjectDeleted;
            m_WriteId = context.SubscribeNotification(MicroNotificationType.Write, changeTypes, hostObject, OnWriteNotification);
            // Attribute changes are added only for UpdateBL, and any UpdateBL notification evicts
            // the monitor.
            changeTypes |= MicroChangeTypes.AttributeChanged;
            m_UpdateBLId = context.SubscribeNotification(MicroNotificationType.UpdateBL, changeTypes, hostObject, OnUpdateBLNotification);
        }

        /// <summary>
        /// Deactivates the scope monitor, will stop all monitoring.
        /// </summary>
        public void Deactivate()
        {
            // Deactivate leaves m_Evict set, so Activate still refuses a second activation.
            IMicroContext context = m_ScopeObject.Context;
            context.UnsubscribeNotification(m_WriteId);
            context.UnsubscribeNotification(m_UpdateBLId);
        }

        /// <summary>
        /// Called in Activate to load the initial values.
        /// </summary>
        protected abstract void LoadValues();

        /// <summary>
        /// Tests if the specified object is within scope of this monitor.
        /// </summary>
        protected abstract bool IsInScope(MicroObject obj);

        /// <summary>
        /// Loads a value with <paramref name="id"/>.
        /// </summary>
        protected TypeInfo LoadValue(HostContext hostContext, LocalObjectId id)
        {
            // The type is resolved for every id and returned even when it does not match, so
            // callers can use it.
            TypeInfo type = hostContext.Host.HostType.ResolveHostedOrHostTypeId(id.TypeId);
            if (type.IsTypeOf(Attribute.ObjectType.Id))
            {
                AddValue(new MicroObject(hostContext.Host, id, type));
            }
            return type;
        }

        private void OnWriteNotification(MicroNotificationType notificationType, IMicroDataChanges dataChanges)
        {
            foreach (MicroObject obj in dataChanges.GetChangedObjects(m_WriteId))
            {
                IMicroObjectChanges changes = dataChanges.GetObjectChanges(obj);
                if (changes.IsDeleted)
                {
                    // Deleting the host object, or any object of the monitored type, evicts the
                    // whole monitor. Deleting other objects is ignored.
                    if (!obj.LocalId.IsHostId && !obj.Type.IsTypeOf(Attribute.ObjectType.Id)) { continue; }
                    m_Evict(this);
                    // After eviction, the remaining changes in this batch are not processed.
                    return;
                }
                // A created object counts only if it has the monitored type and is in scope. Its
                // value is read at notification time.
                if (changes.IsCreated && obj.Type.IsTypeOf(Attribute.ObjectType.Id) && IsInScope(obj)) { AddValue(obj); }
            }
        }

        private void OnUpdateBLNotification(MicroNotificationType notificationType, IMicroDataChanges dataChanges)
        {
            m_Evict(this);
        }

        private void AddValue(MicroObject obj)
        {
            // A null value adds nothing, because StringValueSet ignores null.
            object rawValue = obj.GetAttribute(Attribute);
            m_ValueSet.AddValue(rawValue);
        }

        #endregion
    }
}
