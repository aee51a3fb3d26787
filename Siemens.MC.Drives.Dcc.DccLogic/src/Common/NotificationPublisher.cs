/*
 * Publishes structure change notifications for drive objects through publishers that are created
 * once per core object and cached. Parameter notifications fire at once. Pin notifications are
 * debounced: each call stores the latest publisher and restarts one shared two-second one-shot
 * timer, so a burst of calls produces one pin notification, sent through the publisher of the last
 * call. A lock guards the timer's restart and its elapsed handler against each other.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    internal static class NotificationPublisher
    {
        internal static void FirePinStructureChangeNotification(IWorkingContext workingContext, ICoreObject driveObject)
        {
            lock (s_FirePinTimerLock)
            {
                // Only the last call's publisher is kept, so when calls for different drive
                // objects fall within one interval, only the last drive object's publisher fires.
                s_Publisher.Value = GetNotificationPublisher(workingContext, driveObject);
                // Disabling, then enabling again, restarts the countdown from the full interval.
                s_FirePinTimer.Enabled = false;
                s_FirePinTimer.Interval = s_TimeInterval;
                // Removing the handler before adding it keeps exactly one subscription, however
                // often the method is called.
                s_FirePinTimer.Elapsed -= new System.Timers.ElapsedEventHandler(FirePinStructureChangeNotificationOnTimedEvent);
                s_FirePinTimer.Elapsed += new System.Timers.ElapsedEventHandler(FirePinStructureChangeNotificationOnTimedEvent);
                s_FirePinTimer.Enabled = true;
            }
        }

        internal static void FireParameterStructureChangeNotification(IWorkingContext workingContext, ICoreObject driveObject)
        {
            var publisher = GetNotificationPublisher(workingContext, driveObject);
            publisher.FireStructureChangeNotification(DccAcxChangedReason.ParameterCreated);
        }

        private static IDccNotificationPublisher GetNotificationPublisher(IWorkingContext workingContext, ICoreObject driveCoreObject)
        {
            // The factory service is loaded only when no publisher is cached yet for this core
            // object; later calls reuse the cached one.
            return s_NotificationPublishers.GetOrCreateObject(driveCoreObject,
                () => Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadService<IDccNotificationPublisherFactory>(workingContext).GetPublisher(driveCoreObject)
                );
        }

        private static void FirePinStructureChangeNotificationOnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            lock (s_FirePinTimerLock)
            {
                if (s_FirePinTimer.Enabled)
                {
                    // Restarted by a newer call; that run fires instead.
                    return;
                }
                // The handler unsubscribes itself; the next FirePinStructureChangeNotification
                // subscribes it again.
                s_FirePinTimer.Elapsed -= new System.Timers.ElapsedEventHandler(FirePinStructureChangeNotificationOnTimedEvent);
                s_FirePinTimer.Enabled = false;
            }
            // Called outside the lock, so the publisher's work does not block callers that are
            // restarting the timer.
            Publisher.FirePinStructureChangeNotification();
        }

        private static readonly object s_FirePinTimerLock = new object();

        private static readonly DccConditionalWeakTableHelper<ICoreObject, IDccNotificationPublisher> s_NotificationPublishers = new DccConditionalWeakTableHelper<ICoreObject, IDccNotificationPublisher>();
        /// <summary>
        /// With AutoReset false, the timer raises Elapsed once per start.
        /// </summary>
        private static System.Timers.Timer s_FirePinTimer = new System.Timers.Timer { AutoReset = false, Enabled = false };
        private static readonly ObjectHolderForSQ<IDccNotificationPublisher> s_Publisher = new ObjectHolderForSQ<IDccNotificationPublisher>();
        private static IDccNotificationPublisher Publisher
        {
            get
            {
                return s_Publisher.Value;
            }
        }
        /// <summary>
        /// Milliseconds, as used for Timer.Interval: two seconds without a new pin call before the
        /// notification fires.
        /// </summary>
        private const int s_TimeInterval = 2000;
    }
}
