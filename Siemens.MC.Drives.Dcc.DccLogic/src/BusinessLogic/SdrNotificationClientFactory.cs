/*
 * Hooks into drive object business logic creation so that each drive object relevant to DCC gets
 * an SDR notification client subscribed to its parameter changes. OnBusinessLogicCreated filters
 * with IsDccConcerned and lets the responsible boundary component factory create the client, with
 * this instance as its controller. It then registers the client's handlers with a notification
 * broker created for that drive object. As controller, the class keeps a static set of devices
 * whose notifications are turned off, edited and queried by the Disable, Reenable and
 * IsDeviceDisabled methods.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics.Extensions;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Notification;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
using static Siemens.MC.Drives.Dcc.DccLogic.Tools.ValidateArgument;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal class SdrNotificationClientFactory : AbstractDlcBase, IDriveObjectBusinessLogicHookWrapper, ISdrNotificationController
    {
        /// <summary>
        /// Static, so a device disabled through one factory instance counts as disabled for all
        /// instances. Membership follows the ICoreObject's Equals and GetHashCode.
        /// </summary>
        private static readonly HashSet<ICoreObject> s_DisabledDevices = new HashSet<ICoreObject>();
        
        /// <summary>
        /// Event AfterCreate:
        ///     - Create a SdrNotificationClient if needed
        /// </summary>
        public void OnBusinessLogicCreated(ICoreObject driveObject)
        {
            if(!IsDccConcerned(driveObject))
            {
                return;
            }
            ISdrNotificationClient sdrNotificationClient = ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc( WorkingContext, driveObject)
                                                                               .CreateSdrNotificationClient(driveObject, this);
            RegisterNotificationClientForChangeNotifications(sdrNotificationClient, driveObject);
        }
        /// <summary>
        /// Reenables notifications for a Device.
        /// </summary>
        /// <param name="device"></param>
        public void ReenableNotificationsForDevice(ICoreObject device)
        {
            // Removing a device that was never disabled leaves the set unchanged.
            s_DisabledDevices.Remove(device);
        }

        /// <summary>
        /// Disables notifications for a Device.
        /// </summary>
        /// <param name="device"></param>
        public void DisableNotificationsForDevice(ICoreObject device)
        {
            // Null is rejected here, so the set never holds null. Adding an already disabled
            // device has no effect.
            if( device != null)
            {
                s_DisabledDevices.Add(device);
            }
            else
            {
                throw new ArgumentNullException("device");
            }
        }

        /// <summary>
        /// Checks, whether notifications for a device are disabled.
        /// </summary>
        /// <param name="device"></param>
        public bool IsDeviceDisabledForNotifications(ICoreObject device)
        {
            return s_DisabledDevices.Contains(device);
        }

        /// <summary>
        /// Checks, whether dcc is concerned, i.e. the drive object is a valid DriveObjectData of an offline device according to specific dcc rules.
        /// </summary>
        private bool IsDccConcerned(ICoreObject driveObject)
        {
            // Cheap checks come first. The null check also keeps IsOnlineObjectData, which
            // verifies its argument is not null, from receiving null.
            if (driveObject == null || driveObject.IsDeleted)
            {
                return false;
            }
            var sdrDriveObject = TargetSystemResolver.HackInBLServiceProvider(WorkingContext, () => driveObject);

            // When no SDR business logic service provider resolves for the object, no client is
            // created for it.
            if(sdrDriveObject == null)
            {
                return false;
            }

            // Only offline drive object data is served; online object data is skipped.
            if (UDriveObject.IsOnlineObjectData(driveObject))
            { 
                return false;
            }

            // Last, the chart part manager decides whether this drive object supports DCC at all.
            var chartsger = new DccChartDoPartManager(WorkingContext, driveObject);
            if(!chartsger.IsDccSupported())
            {
                return false;
            }
            return true;
        }

        private void RegisterNotificationClientForChangeNotifications(ISdrNotificationClient sdrNotificationClient, ICoreObject driveObject)
        {
            IDccNotificationBroker notificationBroker = 
                Utilities.LoadService<IDccNotificationBrokerFactory>(WorkingContext, "Siemens.MC.Drives.Acx.BusinessLogic.Dcc.DccNotificationBrokerFactory", true)
                    .CreateNotificationBroker(driveObject);

            // The same client is subscribed twice to all parameter changes: the read-mode handler
            // with Direct notification, and the write-mode handler with DirectDispatch.
            notificationBroker.SubscribeWithDirectNotificationToAllParameterChange(sdrNotificationClient.OnParameterChangeReadMode, 
                                                                                                        Siemens.Automation.ObjectFrame.Notification.NotificationType.Direct);

            notificationBroker.SubscribeWithDirectNotificationToAllParameterChange(sdrNotificationClient.OnParameterChangeWriteMode, 
                                                                                                        Siemens.Automation.ObjectFrame.Notification.NotificationType.DirectDispatch);
        }
    }

}
