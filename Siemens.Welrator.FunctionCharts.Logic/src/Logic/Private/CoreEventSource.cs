/*
 * Forwards the change notifications of one core object to domain-level listeners. Enable
 * subscribes to the persistence's notification service for all change types of the domain object's
 * core object. Disable unsubscribes with the stored id, so Enable must come before Disable, and
 * both act on the same domain object. Each notification becomes a set of Reasons flags plus lazily
 * produced sequences of changed attribute and link domain ids, mapped through the domain object's
 * implementation. Listeners are kept in one multicast delegate, and derived classes can raise
 * callbacks themselves through InvokeCallbacks.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class CoreEventSource : DataEventSource
    {
        #region Construction

        public CoreEventSource() 
        {
        }

        #endregion

        #region Public Overrides

        public override void Enable(DomainObject obj)
        {
            // The domain object is kept for the whole subscription; Disable and the change handler
            // read its CoreObject again each time.
            m_DomainObject = obj;

            ICoreObject coreObject = m_DomainObject.CoreObject;
            INotificationService notificationService = Tools.GetNotificationService(coreObject.Persistence);

            // Without a notification service nothing is subscribed, and m_NotificationId keeps its
            // earlier value.
            if (notificationService != null)
            {
                m_NotificationId = notificationService.SubscribeNotification(NotificationType.Object,
                    ModelChangeTypes.All, coreObject, OnObjectChanged);
            }
        }

        public override void Disable()
        {
            ICoreObject coreObject = m_DomainObject.CoreObject;
            INotificationService notificationService = Tools.GetNotificationService(coreObject.Persistence);

            if (notificationService != null)
            {
                notificationService.UnsubscribeNotification(m_NotificationId);
                // Resetting to InvalidId marks that no subscription is held any more.
                m_NotificationId = NotificationId.InvalidId;
            }
        }

        public override void AddListener(Callback callback)
        {
            m_Callbacks += callback;
        }

        /// <summary>
        /// Returns true once the last listener is gone, that is, when the delegate chain is null.
        /// Removing a callback that was never added leaves the chain unchanged.
        /// </summary>
        public override bool RemoveListener(Callback callback)
        {
            m_Callbacks -= callback;

            return (m_Callbacks == null);
        }

        #endregion

        #region Protected Members

        protected void InvokeCallbacks(Reasons reasons, IObjectChanges objectChanges = null)
        {
            if (m_Callbacks != null)
            {
                // The attribute and link sequences come from iterator methods. Their mapping runs
                // only when a listener enumerates them, and again on every enumeration by every
                // listener in the chain.
                m_Callbacks(m_DomainObject, reasons, YieldChangedAttributes(objectChanges),
                            YieldChangedLinks(objectChanges));
            }
        }

        #endregion

        #region Private Event Handling

        private void OnObjectChanged(NotificationType notificationType, ModelChangeTypes modelChangeTypes,
                                     IModelChanges modelChanges)
        {
            ICoreObject     coreObject = m_DomainObject.CoreObject;
            // A notification carries model-wide changes; only the entry for this object's id is
            // used, and without one no callback is raised.
            IObjectChanges  objectChanges = modelChanges.GetObjectChanges(coreObject.Id);

            if (objectChanges != null)
            {
                // Flags combine, so an object created with attributes set in the same change gives
                // ObjectCreated | AttributeChanged.
                Reasons reasons = Reasons.None;

                if (objectChanges.IsCreated)
                {
                    reasons |= Reasons.ObjectCreated;
                }

                if (objectChanges.IsDeleted)
                {
                    reasons |= Reasons.ObjectDeleted;
                }

                if (objectChanges.IsAttributesChanged)
                {
                    reasons |= Reasons.AttributeChanged;
                }

                if (objectChanges.IsLinksChanged)
                {
                    reasons |= Reasons.LinkChanged;
                }

                // Listeners are called even when no flag was set, with Reasons.None.
                InvokeCallbacks(reasons, objectChanges);
            }
        }
        #endregion

        #region Private Commands

        private IEnumerable<DomainAttributeEventArgs> YieldChangedAttributes(IObjectChanges objectChanges)
        {
            if ((objectChanges != null) && objectChanges.IsAttributesChanged)
            {
                foreach (IAttributeChange attributeChange in objectChanges.GetChangedAttributes())
                {
                    IAttributeSetInfo   attributeSetInfo = attributeChange.AttributeSetInfo;
                    string              name = attributeChange.AttributeName;
                    // First tries the exact set-and-name key. If that maps to 0, it tries the
                    // set's full name and, on success, yields an event with that domain id plus
                    // the attribute name. Changes that map to 0 both ways are dropped.
                    int                 domainId = m_DomainObject.Implementation.MapDataIdToDomainId(
                        new Tuple<AttributeSetId, string>(attributeSetInfo.Id, name));

                    if (domainId != 0)
                    {
                        yield return new DomainAttributeEventArgs(domainId);
                    }
                    else
                    {
                        domainId = m_DomainObject.Implementation.MapDataIdToDomainId(attributeSetInfo.FullName);

                        if (domainId != 0)
                        {
                            yield return new DomainAttributeEventArgs(domainId, attributeChange.AttributeName);
                        }
                    }
                }
            }
        }

        private IEnumerable<int> YieldChangedLinks(IObjectChanges objectChanges)
        {
            if ((objectChanges != null) && objectChanges.IsLinksChanged)
            {
                foreach (ILinkChange linkChange in objectChanges.GetChangedLinks())
                {
                    // Link changes are mapped by relation id, the same value CoreRelationAccess
                    // returns as its data id; unmapped relations, which give 0, are skipped.
                    int domainId = m_DomainObject.Implementation.MapDataIdToDomainId(linkChange.Relation.Id);

                    if (domainId != 0)
                    {
                        yield return domainId;
                    }
                }
            }
        }
        #endregion

        #region Protected Fields

        /// <summary>
        /// Protected so that derived sources can reach the observed object and the subscription id.
        /// </summary>
        protected DomainObject              m_DomainObject;
        protected NotificationId            m_NotificationId;

        #endregion

        #region Private Fields

        private Callback                    m_Callbacks;

        #endregion
    }
}
