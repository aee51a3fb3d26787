/*
 * Declares event-handler-shaped callbacks for parameter change notifications, with separate
 * handlers for read mode and write mode.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Notification;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    public interface ISdrNotificationClient
    {
        void OnParameterChangeReadMode(object sender, IDccNotificationSubscriptionEventArgs eventArgs);
        void OnParameterChangeWriteMode(object sender, IDccNotificationSubscriptionEventArgs eventArgs);
    }
}
