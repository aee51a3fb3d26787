// Stand-in for the drive-configuration host: Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Notification (parameter change notifications of a drive object).
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Notification
{
    public enum DccAcxNotificationType
    {
        ValueChange,
        StructureChange,
        BicoChange,
        OnParameterValueChanged,
    }

    /// <summary>One parameter change notification.</summary>
    public interface IDccNotificationSubscriptionEventArgs
    {
        DccAcxNotificationType DccAcxNotificationType { get; }

        IEnumerable<DccParameterIdentifier> GetFilterParameters();

        object GetPayload();
    }

    public class DccNotificationSubscriptionEventArgs : EventArgs, IDccNotificationSubscriptionEventArgs
    {
        private readonly List<DccParameterIdentifier> m_Parameters;
        private readonly object m_Payload;

        public DccNotificationSubscriptionEventArgs(DccAcxNotificationType notificationType, IEnumerable<DccParameterIdentifier> parameters, object payload)
        {
            DccAcxNotificationType = notificationType;
            m_Parameters = (parameters ?? Enumerable.Empty<DccParameterIdentifier>()).ToList();
            m_Payload = payload;
        }

        public DccAcxNotificationType DccAcxNotificationType { get; }

        public IEnumerable<DccParameterIdentifier> GetFilterParameters() => m_Parameters;

        public object GetPayload() => m_Payload;
    }

    /// <summary>Hands a drive object's parameter changes to its subscribers.</summary>
    public interface IDccNotificationBroker
    {
        void SubscribeWithDirectNotificationToAllParameterChange(EventHandler<IDccNotificationSubscriptionEventArgs> handler, NotificationType notificationType);
    }

    public interface IDccNotificationBrokerFactory
    {
        IDccNotificationBroker CreateNotificationBroker(ICoreObject driveObject);
    }

    /// <summary>The subscribers of one drive object's parameter changes.</summary>
    public class DccNotificationBroker : IDccNotificationBroker, IDccNotificationPublisher
    {
        /// <summary>The drive object's DCC structure (parameters, pins) changed: a structure change to every subscriber.</summary>
        public void FireStructureChangeNotification(DccAcxChangedReason reason) => Publish(new DccNotificationSubscriptionEventArgs(DccAcxNotificationType.StructureChange, null, reason));

        public void FirePinStructureChangeNotification() => FireStructureChangeNotification(DccAcxChangedReason.New);

        private readonly List<KeyValuePair<EventHandler<IDccNotificationSubscriptionEventArgs>, NotificationType>> m_Subscribers =
            new List<KeyValuePair<EventHandler<IDccNotificationSubscriptionEventArgs>, NotificationType>>();

        public DccNotificationBroker(ICoreObject driveObject)
        {
            DriveObject = driveObject;
        }

        public ICoreObject DriveObject { get; }

        public void SubscribeWithDirectNotificationToAllParameterChange(EventHandler<IDccNotificationSubscriptionEventArgs> handler, NotificationType notificationType)
        {
            lock (m_Subscribers)
            {
                m_Subscribers.Add(new KeyValuePair<EventHandler<IDccNotificationSubscriptionEventArgs>, NotificationType>(
                    handler ?? throw new ArgumentNullException(nameof(handler)), notificationType));
            }
        }

        /// <summary>Notifies the subscribers of that notification type (all of them when none is given).</summary>
        public void Publish(IDccNotificationSubscriptionEventArgs eventArgs, NotificationType? notificationType = null)
        {
            List<KeyValuePair<EventHandler<IDccNotificationSubscriptionEventArgs>, NotificationType>> subscribers;
            lock (m_Subscribers)
            {
                subscribers = m_Subscribers.ToList();
            }

            foreach (var subscriber in subscribers)
            {
                if (notificationType == null || subscriber.Value == notificationType.Value)
                {
                    subscriber.Key(DriveObject, eventArgs);
                }
            }
        }
    }
}
