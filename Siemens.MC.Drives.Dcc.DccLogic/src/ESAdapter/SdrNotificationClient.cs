/*
 * Receives parameter-change notifications for one drive object and forwards the relevant ones to
 * an IBicoConnectionSynchronizer. Both the read-mode and write-mode entry points first run the
 * same chain of skip checks, then switch on the notification type and call a protected virtual
 * handler, so subclasses can change the reaction per type and mode. In the base behavior, read
 * mode forwards value and structure changes, write mode forwards only structure changes, and BICO
 * changes are ignored in both modes. Types outside the three cases fall through the switch and do
 * nothing.
 */
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Notification;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico;

namespace Siemens.MC.Drives.Dcc.DccLogic.ESAdapter
{
    internal class SdrNotificationClient : ISdrNotificationClient
    {
        /// <summary>
        /// Protected so subclasses can use them; all are set once in the constructor without null
        /// checks, though m_DriveObject is checked before each notification is processed.
        /// </summary>
        protected readonly ICoreObject m_DriveObject;
        protected readonly IWorkingContext m_WorkingContext;
        protected readonly IBicoConnectionSynchronizer m_NotificationTargetBL;
        protected readonly ISdrNotificationController m_SdrNotificationController;

        public SdrNotificationClient(ICoreObject driveObject,
            IBicoConnectionSynchronizer notificationTargetBL,
            ISdrNotificationController sdrNotificationController,
            IWorkingContext workingContext)
        {
            m_DriveObject = driveObject;
            m_WorkingContext = workingContext;
            m_NotificationTargetBL = notificationTargetBL;
            m_SdrNotificationController = sdrNotificationController;
        }

        public void OnParameterChangeReadMode(object sender, IDccNotificationSubscriptionEventArgs eventArgs)
        {
            if (CanSkipNotificationProcessing())
            {
                return;
            }

            switch (eventArgs.DccAcxNotificationType)
            {
                case DccAcxNotificationType.ValueChange:
                    OnValueChangedReadMode(eventArgs);
                    return;
                case DccAcxNotificationType.StructureChange:
                    OnStructureChangedReadMode(eventArgs);
                    return;
                case DccAcxNotificationType.BicoChange:
                    OnBicoChangedReadMode(eventArgs);
                    return;
            }            
        }

        public void OnParameterChangeWriteMode(object sender, IDccNotificationSubscriptionEventArgs eventArgs)
        {
            if (CanSkipNotificationProcessing())
            {
                return;
            }

            switch (eventArgs.DccAcxNotificationType)
            {
                case DccAcxNotificationType.ValueChange:
                    OnValueChangedWriteMode(eventArgs);
                    return;
                case DccAcxNotificationType.StructureChange:
                    OnStructureChangedWriteMode(eventArgs);
                    return;
                case DccAcxNotificationType.BicoChange:
                    OnBicoChangedWriteMode(eventArgs);
                    return;
            }
        }

        protected virtual void OnBicoChangedReadMode(IDccNotificationSubscriptionEventArgs eventArgs)
        {
        }

        protected virtual void OnValueChangedReadMode(IDccNotificationSubscriptionEventArgs eventArgs)
        {
            m_NotificationTargetBL.OnParameterValueChanged(eventArgs.GetFilterParameters());
        }

        protected virtual void OnStructureChangedReadMode(IDccNotificationSubscriptionEventArgs eventArgs)
        {
            // The as-cast gives null when the payload is of another type, and that null is passed
            // on to the synchronizer unchanged.
            var payload = eventArgs.GetPayload() as DccAcxReasonedNotification;

            m_NotificationTargetBL.OnParameterStructureChanged(payload);
        }

        protected virtual void OnBicoChangedWriteMode(IDccNotificationSubscriptionEventArgs eventArgs)
        {
        }

        protected virtual void OnValueChangedWriteMode(IDccNotificationSubscriptionEventArgs eventArgs)
        {
        }

        protected virtual void OnStructureChangedWriteMode(IDccNotificationSubscriptionEventArgs eventArgs)
        {
            // Same as-cast as in read mode: a payload of another type reaches the synchronizer as
            // null.
            var payload = eventArgs.GetPayload() as DccAcxReasonedNotification;

            m_NotificationTargetBL.OnParameterStructureChangedWriteMode(payload);
        }

        private bool CanSkipNotificationProcessing()
        {
            // Checked first because the later checks dereference m_DriveObject without guarding
            // it.
            if (m_DriveObject == null)
            {
                return true;
            }

            // Notifications arriving on any other thread are dropped, not queued.
            if (!ThreadManager.CurrentThreadIsPersistenceCreatingThread)
            {
                return true;
            }

            UDriveObject driveObject;
            // Fails when the drive object is deleted or its context is missing, closed or
            // read-only; otherwise a new UDriveObject is built for this notification only.
            if (!TryCreateDriveObjectWrapper(out driveObject))
            {
                return true;
            }

            if (AreNotificationsDisabledForDevice(driveObject))
            {
                return true;
            }

            if (IsWholeDeviceBeingDeleted(driveObject))
            {
                return true;
            }

            // Walks every drive object of the device, so it runs only after the cheaper checks
            // have passed.
            if (!IsThereAnyDccOnDeviceOfDriveObject(driveObject))
            {
                return true;
            }

            return false;
        }

        private bool TryCreateDriveObjectWrapper(out UDriveObject uDriveObject)
        {
            uDriveObject = null;

            if (!IsValidDriveObjectStateForBicoUpdate(m_DriveObject))
            {
                return false;
            }

            uDriveObject = new UDriveObject(m_DriveObject);

            return true;
        }

        private bool IsThereAnyDccOnDeviceOfDriveObject(UDriveObject driveObject)
        {
            // True as soon as one drive object of the device has a resource with non-null
            // Declarations; the Charts value selected afterwards is not inspected, so an empty
            // chart list still counts.
            return driveObject.UDevice.DriveObjects
                .Select(driveObj => driveObj.GetUResource(m_WorkingContext))
                .Where(chartContainer => chartContainer != null && chartContainer.Declarations != null)
                .Select(chartCont => chartCont.Charts)
                .Any();
        }

        private static bool IsValidDriveObjectStateForBicoUpdate(ICoreObject driveObject)
        {
            if (driveObject.IsDeleted)
            {
                return false;
            }

            // The null check keeps the IsOpen read from throwing, and an open context is required
            // before IsReadOnly is read.
            if (driveObject.Context == null || driveObject.Context.IsOpen == false)
            {
                return false;
            }

            if (driveObject.Context.IsReadOnly)
            {
                return false;
            }

            return true;
        }

        private bool AreNotificationsDisabledForDevice(UDriveObject uDriveObject)
        {
            var deviceCoreObj = uDriveObject.Device;
            return m_SdrNotificationController.IsDeviceDisabledForNotifications(deviceCoreObj);
        }

        private bool IsWholeDeviceBeingDeleted(UDriveObject driveObject)
        {
            var deviceCoreObj = driveObject.Device;
            // A missing device is treated the same as one being deleted, so processing is skipped.
            if (deviceCoreObj == null)
            {
                return true;
            }

            if (deviceCoreObj.IsDeleting)
            {
                return true;
            }

            if (deviceCoreObj.IsDeleted)
            {
                return true;
            }

            return false;
        }
    }
}
