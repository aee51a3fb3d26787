/*
 * Declares per-device control to disable, re-enable and query notifications for a device core
 * object.
 */
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    public interface ISdrNotificationController
    {
        void ReenableNotificationsForDevice(ICoreObject device);
        void DisableNotificationsForDevice(ICoreObject device);
        bool IsDeviceDisabledForNotifications(ICoreObject device);
    }
}
