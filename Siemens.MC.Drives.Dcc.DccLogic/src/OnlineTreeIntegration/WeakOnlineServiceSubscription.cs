/*
 * Registers with the online service when constructed and forwards each notification to a
 * subscriber held only by a weak reference, so the registration does not keep that subscriber
 * alive. Once the subscriber is collected, the void notifications unregister this wrapper and do
 * nothing else. CanGoOffline then answers true and GetUpdatePriority answers Normal, both without
 * unregistering.
 */
using System;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
    internal class WeakOnlineServiceSubscription : IOnlineNotification
    {
        private readonly WeakReference<IOnlineNotification> m_WeakRefToRealSubscriber;
        private readonly IOnlineService m_OnlineService;

        /// <summary>
        /// Registration happens here, so the wrapper is active in the service as soon as it exists;
        /// only Unregister removes it.
        /// </summary>
        public WeakOnlineServiceSubscription(IOnlineService onlineService, IOnlineNotification realSubscriber)
        {
            m_WeakRefToRealSubscriber = new WeakReference<IOnlineNotification>(realSubscriber);
            m_OnlineService = onlineService;
            RegisterOnlineService();
        }

        public void GoingOnline(ICoreObjectCollection targetList)
        {
            IOnlineNotification realSubscriber = GetRealSubscriberOrUnsubscribe();
            realSubscriber?.GoingOnline(targetList);
        }

        public void GoneOnline(ICoreObject target)
        {
            IOnlineNotification realSubscriber = GetRealSubscriberOrUnsubscribe();
            realSubscriber?.GoneOnline(target);
        }

        public bool CanGoOffline(ICoreObject target)
        {
            IOnlineNotification realSubscriber;
            // A collected subscriber never blocks going offline.
            return !m_WeakRefToRealSubscriber.TryGetTarget(out realSubscriber) || realSubscriber.CanGoOffline(target);
        }

        public void GoingOffline(ICoreObjectCollection targetList)
        {
            IOnlineNotification realSubscriber = GetRealSubscriberOrUnsubscribe();
            realSubscriber?.GoingOffline(targetList);
        }

        public OnlineUpdatePriority GetUpdatePriority(ICoreObject target)
        {
            IOnlineNotification realSubscriber;
            return m_WeakRefToRealSubscriber.TryGetTarget(out realSubscriber) ? realSubscriber.GetUpdatePriority(target) : OnlineUpdatePriority.Normal;
        }

        public void Unregister()
        {
            m_OnlineService.UnregisterForOnline(this);
        }

        /// <summary>
        /// Returns the live subscriber, or removes this wrapper from the service and returns null
        /// when the subscriber has been collected.
        /// </summary>
        private IOnlineNotification GetRealSubscriberOrUnsubscribe()
        {
            IOnlineNotification realSubscriber;
            if(m_WeakRefToRealSubscriber.TryGetTarget(out realSubscriber))
            {
                return realSubscriber;
            }

            Unregister();
            return null;
        }

        private void RegisterOnlineService()
        {
            m_OnlineService.RegisterForOnline(this);
        }
    }
}
