/*
 * Turns micro framework change notifications for one object into domain callbacks. Enable stores
 * the domain object and subscribes, and Disable unsubscribes using the stored id, so Enable must
 * come first. Each notification is reduced to reason flags, and the changed attributes and links
 * are passed on as domain ids. Listeners are chained on one multicast delegate.
 */
using System.Collections.Generic;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class MicroEventSource : DataEventSource
    {
        protected DomainObject m_DomainObject;
        protected MicroNotificationId m_NotificationId;
        private Callback m_Callbacks;

        public MicroEventSource()
        {
        }

        /// <summary>
        /// The subscription covers link, attribute, attribute set, delete and create changes on
        /// this single micro object.
        /// </summary>
        public override void Enable(DomainObject obj)
        {
            m_DomainObject = obj;
            var microObject = DataHelper.ToMicroObject(m_DomainObject.RawData);

            m_NotificationId = microObject.Context.SubscribeNotification(
                MicroNotificationType.Change,
                MicroChangeTypes.LinkChanged | MicroChangeTypes.AttributeChanged |
                MicroChangeTypes.AttributeSetChanged | MicroChangeTypes.Deleted | MicroChangeTypes.Created,
                microObject,
                OnObjectChanged
            );
        }

        public override void Disable()
        {
            var microObject = DataHelper.ToMicroObject(m_DomainObject.RawData);
            microObject.Context.UnsubscribeNotification(m_NotificationId);
            // The id is reset so a stale subscription id is not kept.
            m_NotificationId = MicroNotificationId.InvalidId;
        }

        public override void AddListener(Callback/*!*/ callback)
        {
            m_Callbacks += callback;
        }

        /// <summary>
        /// Returns true once the last listener has been removed, so the caller can tell the source
        /// is unused.
        /// </summary>
        public override bool RemoveListener(Callback/*!*/ callback)
        {
            m_Callbacks -= callback;
            return m_Callbacks == null;
        }

        protected void InvokeCallbacks(Reasons reasons, IMicroObjectChanges objectChanges)
        {
            // The two Yield methods are lazy iterators, so they run only when a listener
            // enumerates them, and they read m_DomainObject at that time.
            m_Callbacks?.Invoke(m_DomainObject, reasons, YieldChangedAttributes(objectChanges),
                YieldChangedLinks(objectChanges));
        }

        private void OnObjectChanged(MicroNotificationType notificationType, IMicroDataChanges dataChanges)
        {
            var microObject = DataHelper.ToMicroObject(m_DomainObject.RawData);
            // The notification may carry changes for other objects, so only this object's entry is
            // used; null means nothing relevant changed and no callback fires.
            var objectChanges = dataChanges.GetObjectChanges(microObject);
            if (objectChanges != null)
            {
                var reasons = Reasons.None;
                if (objectChanges.IsCreated)
                    reasons |= Reasons.ObjectCreated;
                if (objectChanges.IsDeleted)
                    reasons |= Reasons.ObjectDeleted;
                if (objectChanges.IsAttributeChanged)
                    reasons |= Reasons.AttributeChanged;

                if (objectChanges.IsLinkChanged)
                    reasons |= Reasons.LinkChanged;

                InvokeCallbacks(reasons, objectChanges);
            }
        }

        /// <summary>
        /// Each data id is mapped to a domain id, and a result of 0 means unmapped, so the change
        /// is dropped. An attribute set change reports the set's domain id together with the
        /// attribute name inside it.
        /// </summary>
        private IEnumerable<DomainAttributeEventArgs>/*!*/ YieldChangedAttributes(
            IMicroObjectChanges objectChanges)
        {
            if (objectChanges != null && objectChanges.IsAttributeChanged)
            {
                foreach (var change in objectChanges.GetChangedAttributes())
                {
                    if (change.Attribute != null)
                    {
                        var id = m_DomainObject.Implementation.MapDataIdToDomainId(change.Attribute.Id);
                        if (id != 0)
                            yield return new DomainAttributeEventArgs(id);
                    }
                    else if (change.AttributeSet != null)
                    {
                        var attributeSetId =
                            m_DomainObject.Implementation.MapDataIdToDomainId(change.AttributeSet.Id);
                        if (attributeSetId != 0)
                            yield return new DomainAttributeEventArgs(attributeSetId, change.AttributeName);
                    }
                }
            }
        }

        /// <summary>
        /// Yields the domain id of each relation whose links changed, skipping relations that map
        /// to 0.
        /// </summary>
        private IEnumerable<int>/*!*/ YieldChangedLinks(IMicroObjectChanges objectChanges)
        {
            if (objectChanges != null && objectChanges.IsLinkChanged)
            {
                foreach (var change in objectChanges.GetChangedLinks())
                {
                    var id = m_DomainObject.Implementation.MapDataIdToDomainId(change.Relation.Id);
                    if (id != 0)
                        yield return id;
                }
            }
        }
    }
}
