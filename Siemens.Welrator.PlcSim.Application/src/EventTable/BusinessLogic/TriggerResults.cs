/*
 * Holds the most recent trigger result code for each event core object and raises
 * TriggerResultChanged whenever the stored results change. Setting a result for an object that has
 * none subscribes to delete and update notifications on that object, so editing or deleting the
 * event discards its stale result. Closing the project clears the stored results and
 * subscriptions, and connecting the session clears the results.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;

namespace Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic
{
    internal class TriggerResults
    {
        /// <summary>
        /// Keyed by core object identity; holds only events that have been triggered.
        /// </summary>
        private readonly Dictionary<ICoreObject, TriggerResultCode> Results = new();
        /// <summary>
        /// Notification handles kept so a deleted event's subscription can be removed.
        /// </summary>
        private readonly Dictionary<ICoreObject, NotificationId>    RowSubscriptions = new();
        public event System.Action TriggerResultChanged;

        /// <summary>
        /// Registers itself as a singleton before hooking the project and session events.
        /// </summary>
        public TriggerResults(CurrentProject project, OmsSession OmsSession)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            project.Closed         += OnProjectClosed;
            OmsSession.Connected += OnGoneOnline;
        }

        public void SetTriggerResult(ICoreObject triggeredEvent, TriggerResultCode result)
        {
            // A subscription is created only when the object has no stored result; later results
            // for the same event reuse it.
            if (!Results.ContainsKey(triggeredEvent))
            {
                INotificationService notificationService = triggeredEvent.Persistence.GetService<INotificationService>();
                RowSubscriptions[triggeredEvent] =
                    notificationService.SubscribeNotification(NotificationType.ModelChanged,
                        ModelChangeTypes.Delete |
                        ModelChangeTypes.Update,
                        triggeredEvent,
                        (n, m, mc) =>
                        {
                            OnEventChanged(triggeredEvent, m);
                        });
            }

            Results[triggeredEvent] = result;

            TriggerResultChanged?.Invoke();
        }

        /// <summary>
        /// Events with no recorded result report Success, so untriggered rows look the same as
        /// successful ones.
        /// </summary>
        public TriggerResultCode GetTriggerResult(ICoreObject eventCoreObject)
        {
            if (!Results.ContainsKey(eventCoreObject))
            {
                return TriggerResultCode.Success;
            }

            return Results[eventCoreObject];
        }

        private void OnProjectClosed()
        {
            Results.Clear();
            RowSubscriptions.Clear();
        }

        /// <summary>
        /// Results from an earlier session are dropped on connect, but the subscriptions stay;
        /// listeners are told to refresh.
        /// </summary>
        private void OnGoneOnline()
        {
            Results.Clear();
            TriggerResultChanged?.Invoke();
        }

        /// <summary>
        /// Notifications for objects whose result has already been cleared are ignored.
        /// </summary>
        private void OnEventChanged(ICoreObject eventCoreObject, ModelChangeTypes changeTypes)
        {
            if (!Results.ContainsKey(eventCoreObject))
                return;

            // Only a delete removes the subscription, since a deleted object raises no further
            // notifications; an update keeps it.
            if (changeTypes.HasFlag(ModelChangeTypes.Delete))
            {
                INotificationService notificationService = eventCoreObject.Persistence.GetService<INotificationService>();
                notificationService.UnsubscribeNotification(RowSubscriptions[eventCoreObject]);
                RowSubscriptions.Remove(eventCoreObject);
            }

            // Any update or delete discards the result, so an edited row returns to the default
            // Success until it is triggered again.
            Results.Remove(eventCoreObject);
            TriggerResultChanged?.Invoke();
        }
    }
}
