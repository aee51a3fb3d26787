/*
 * Subscribes once to write notifications for one core object and passes them on to handlers, each
 * registered with a filter on that object's changes. Filters and Handlers are parallel lists:
 * entry i of one belongs to entry i of the other, and every add and removal touches both. The
 * disposable for each handler removes just its pair, while disposing the listener unsubscribes and
 * clears both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;

namespace Siemens.Welrator.PlcSim.Common.Util
{
    /// <summary>
    /// Calls handlers when attributes of an attribute set of one core object change, or when a link is added to one
    /// of its relations. Dispose ends every subscription.
    /// </summary>
    public class ObjectChangeListener : IDisposable
    {
        private readonly ICoreObject CoreObject;
        private readonly INotificationService Notifications;
        private readonly NotificationId Subscription;
        /// <summary>
        /// Kept in step with Handlers by index.
        /// </summary>
        private readonly List<Func<IObjectChanges, bool>> Filters = new List<Func<IObjectChanges, bool>>();
        private readonly List<Action> Handlers = new List<Action>();

        public ObjectChangeListener(ICoreObject coreObject)
        {
            CoreObject = coreObject;
            Notifications = coreObject.Persistence.GetNotificationService();
            // The subscription starts here, so notifications that arrive before any handler is
            // added pass through OnChanged with nothing to call.
            Subscription = Notifications.SubscribeNotification(NotificationType.Write, ModelChangeTypes.All, coreObject, OnChanged);
        }

        public IDisposable SubscribeToAttributeSetChanges(string attributeSetName, Action handler)
        {
            // Matches when any changed attribute belongs to the named attribute set.
            return Add(changes => changes.GetChangedAttributes().Any(a => a.AttributeSetInfo.Name == attributeSetName), handler);
        }

        public IDisposable SubscribeToLinkAdditions(string relationName, Action handler)
        {
            // Only added links count; removed links and other relations do not match.
            return Add(changes => changes.GetChangedLinks().Any(l => l.IsAdded && l.Relation.Name == relationName), handler);
        }

        public void Dispose()
        {
            Notifications.UnsubscribeNotification(Subscription);
            Filters.Clear();
            Handlers.Clear();
        }

        private IDisposable Add(Func<IObjectChanges, bool> filter, Action handler)
        {
            Filters.Add(filter);
            Handlers.Add(handler);
            return new DisposeWrapper(() =>
            {
                // IndexOf finds the first equal delegate, so a handler added twice loses its first
                // pair. After Dispose has cleared the lists the index is -1 and nothing changes.
                int index = Handlers.IndexOf(handler);
                if (index >= 0)
                {
                    Filters.RemoveAt(index);
                    Handlers.RemoveAt(index);
                }
            });
        }

        private void OnChanged(NotificationType notificationType, ModelChangeTypes changeTypes, IModelChanges modelChanges)
        {
            // The notification can cover many objects; only this object's changes are looked at,
            // and null means it had none.
            var changes = modelChanges.GetObjectChanges(CoreObject.Id);
            if (changes == null)
            {
                return;
            }
            // Handlers run in the order they were added, each only when its own filter matches.
            for (int i = 0; i < Handlers.Count; i++)
            {
                if (Filters[i](changes))
                {
                    Handlers[i]();
                }
            }
        }
    }
}
