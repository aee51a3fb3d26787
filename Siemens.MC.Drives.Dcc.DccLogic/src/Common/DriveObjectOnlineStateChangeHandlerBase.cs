/*
 * Base for objects that watch one drive object's target go online or offline. Only derived code
 * can set m_OfflineDriveObjectCoreObject and call RegisterForOnline. Once registered, the online
 * service calls GoneOnline and GoingOffline. These act only when the notification concerns that
 * drive's MainNonProgrammableTargetData, and then forward to GoneOnlineImpl or GoingOfflineImpl.
 * While the field is null, both callbacks return at once. Dispose runs DisposeImpl, unregisters
 * from the online service and clears the field.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainModel;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    internal abstract class DriveObjectOnlineStateChangeHandlerBase : IOnlineNotification, IDisposable
    {
        protected DriveObjectOnlineStateChangeHandlerBase(IWorkingContext workingContext)
        {
            // Keeps the context returned by Utilities.CheckAndGetProjectContextFromPersistence,
            // not the argument itself. Every service lookup in this class uses it.
            m_WorkingContext = Utilities.CheckAndGetProjectContextFromPersistence(workingContext);
        }

        public void GoingOnline(ICoreObjectCollection targetList)
        {
            // do nothing
        }

        public void GoneOnline(ICoreObject target)
        {
            if (m_OfflineDriveObjectCoreObject == null)
            {
                return;
            }

            // Notifications for other targets are ignored. The match is by reference against the
            // drive's MainNonProgrammableTargetData.
            if (!CheckOwnTarget(target))
            {
                return;
            }

            var onlineService = Utilities.LoadService<IOnlineService>(m_WorkingContext, DlcServiceIds.s_OnlineService, true);

            // Only the Online state triggers GoneOnlineImpl; any other state reported for the
            // target does nothing.
            if (onlineService.GetOnlineState(target) == TargetOnlineState.Online)
            {
                GoneOnlineImpl();
            }
        }

        public bool CanGoOffline(ICoreObject target)
        {
            return true;
        }

        public void GoingOffline(ICoreObjectCollection targetList)
        {
            if (m_OfflineDriveObjectCoreObject == null)
            {
                return;
            }

            if (CheckOwnTarget(targetList))
            {
                GoingOfflineImpl();
            }
        }

        public OnlineUpdatePriority GetUpdatePriority(ICoreObject target)
        {
            return OnlineUpdatePriority.CompilationUnit;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void DisposeImpl();

        protected abstract void GoneOnlineImpl();

        protected abstract void GoingOfflineImpl();

        protected virtual void Dispose(bool disposing)
        {
            // A call with disposing false, or any call after the first completed one, does
            // nothing.
            if (m_Disposed || !disposing)
            {
                return;
            }

            DisposeImpl();

            // unregister from online
            UnregisterFromOnline();

            // Clearing the drive object makes any notification delivered afterwards stop at the
            // null checks in GoneOnline and GoingOffline.
            m_OfflineDriveObjectCoreObject = null;
            m_Disposed = true;
        }

        protected void RegisterForOnline()
        {
            Utilities
                .LoadService<IOnlineService>(m_WorkingContext, DlcServiceIds.s_OnlineService, true)
                .RegisterForOnline(this);
        }

        private void UnregisterFromOnline()
        {
            // Unlike the other lookups, this one passes false and skips unregistering when the
            // result is null.
            var onlineService = Utilities.LoadService<IOnlineService>(
                m_WorkingContext,
                DlcServiceIds.s_OnlineService,
                false);

            if (onlineService != null)
            {
                onlineService.UnregisterForOnline(this);
            }
        }

        private bool CheckOwnTarget(ICoreObject coreObject)
        {
            var drive = new UDriveObject(m_OfflineDriveObjectCoreObject);
            if (coreObject == drive.MainNonProgrammableTargetData)
            {
                return true;
            }

            return false;
        }

        private bool CheckOwnTarget(ICoreObjectCollection targetList)
        {
            // A null or empty list never matches, so GoingOfflineImpl is not called.
            if (targetList == null || targetList.Count == 0)
            {
                return false;
            }

            var drive = new UDriveObject(m_OfflineDriveObjectCoreObject);
            foreach (ICoreObject obj in targetList)
            {
                if (obj == drive.MainNonProgrammableTargetData)
                {
                    return true;
                }
            }

            return false;
        }

        protected ICoreObject m_OfflineDriveObjectCoreObject;
        protected IWorkingContext m_WorkingContext;
        private bool m_Disposed;
    }
}
