/*
 * Wraps another IParameterManager so that each parameter value change runs while the SDR
 * notifications of one device are switched off. Both ChangeParameterValue overloads disable
 * notifications for the device, forward the call unchanged to the wrapped manager, and re-enable
 * the notifications in a finally block. Because of that block, notifications come back even when
 * the wrapped call throws. All three dependencies are fixed at construction, and none may be null.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.Automation.ObjectFrame;
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Decorates an IParameterManager and disables the parameter notifications
    /// of a device while parameter values are changed.
    /// </summary>
    internal class SilentParameterManager : IParameterManager
    {
        /// <summary>
        /// The wrapped manager does the actual value change; this class only toggles notifications
        /// around it.
        /// </summary>
        private readonly IParameterManager m_ParameterManager;
        private readonly ISdrNotificationController m_NotificationToggler;
        /// <summary>
        /// The same device is toggled on every call, whatever address or parameter is being
        /// changed.
        /// </summary>
        private readonly ICoreObject m_DeviceToToggle;

        public SilentParameterManager(
            IParameterManager parameterManager,
            ISdrNotificationController notificationToggler,
            ICoreObject deviceToToggle)
        {
            m_ParameterManager = parameterManager ?? throw new ArgumentNullException(nameof(parameterManager));
            m_NotificationToggler = notificationToggler ?? throw new ArgumentNullException(nameof(notificationToggler));
            m_DeviceToToggle = deviceToToggle ?? throw new ArgumentNullException(nameof(deviceToToggle));
        }

        public void ChangeParameterValue(DccBicoAddress bicoAddress, object value)
        {
            DisableParameterNotifications();
            try
            {
                m_ParameterManager.ChangeParameterValue(bicoAddress, value);
            }
            finally
            {
                ReenableParameterNotifications();
            }
        }

        public bool ChangeParameterValue(DccParameterIdentifier paramId, object value)
        {
            DisableParameterNotifications();
            try
            {
                // The wrapped manager's boolean result is passed back as is; the finally block
                // runs after that value has been taken.
                return m_ParameterManager.ChangeParameterValue(paramId, value);
            }
            finally
            {
                ReenableParameterNotifications();
            }
        }

        private void ReenableParameterNotifications()
        {
            m_NotificationToggler.ReenableNotificationsForDevice(m_DeviceToToggle);
        }

        private void DisableParameterNotifications()
        {
            m_NotificationToggler.DisableNotificationsForDevice(m_DeviceToToggle);
        }
    }
}
