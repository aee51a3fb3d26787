// Stand-in for the drive-configuration host: Siemens.MC.Drives.Acx.BusinessLogic.Dcc (the notification broker service the DCC parts load by this class name).
using System.Runtime.CompilerServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Notification;

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc
{
    /// <summary>Gives each drive object one notification broker.</summary>
    public class DccNotificationBrokerFactory : Siemens.Automation.CommonServices.ServiceDlc, IDccNotificationBrokerFactory, IDccNotificationPublisherFactory
    {
        public IDccNotificationPublisher GetPublisher(ICoreObject driveObject) => GetBroker(driveObject);

        private readonly ConditionalWeakTable<ICoreObject, DccNotificationBroker> m_Brokers = new ConditionalWeakTable<ICoreObject, DccNotificationBroker>();

        public IDccNotificationBroker CreateNotificationBroker(ICoreObject driveObject)
        {
            return GetBroker(driveObject);
        }

        public DccNotificationBroker GetBroker(ICoreObject driveObject)
        {
            return m_Brokers.GetValue(driveObject, key => new DccNotificationBroker(key));
        }
    }
}
