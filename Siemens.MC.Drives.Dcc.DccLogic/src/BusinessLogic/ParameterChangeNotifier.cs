/*
 * Delays a parameter structure change notification for one drive object. Callers mark changes with
 * ParametersHaveBeenChangedSilently and later call NotifyParameterClientsIfNecessary, which fires
 * at most one notification however many marks came before.
 */
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal class ParameterChangeNotifier
    {
        private bool m_ParameterSetHasBeenChanged;
        private readonly IWorkingContext m_WorkingContext;
        private readonly UDriveObject m_DriveObject;

        public ParameterChangeNotifier(IWorkingContext workingContext, UDriveObject driveObject)
        {
            m_WorkingContext = workingContext;
            m_DriveObject = driveObject;
            m_ParameterSetHasBeenChanged = false;
        }

        public void ParametersHaveBeenChangedSilently()
        {
            m_ParameterSetHasBeenChanged = true;
        }

        public void NotifyParameterClientsIfNecessary()
        {
            if (m_ParameterSetHasBeenChanged)
            {
                NotificationPublisher.FireParameterStructureChangeNotification(m_WorkingContext, m_DriveObject.CoreObject);
            }

            // The flag is reset even when nothing fired, so each batch of changes starts unmarked.
            m_ParameterSetHasBeenChanged = false;
        }
    }
}
