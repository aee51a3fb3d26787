/*
 * Keeps one deserialized EventRow for a core object and writes it back as a serialized blob after
 * each change. Edits go through Update, which runs the change and the serialization inside one
 * undoable transaction step. Model notifications trigger a fresh deserialization, and
 * EventRowCopier copies its contents into the existing EventRow so that object stays the same.
 * Dispose ends the notification subscription.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using System;
using Google.Protobuf;

namespace Siemens.Welrator.PlcSim.Application.EventTable.DataAccess
{
    internal class EventDataAccess : IEventDataAccess
    {
        private readonly ObjectFrameTransaction InTransaction;
        private readonly EventRowCopier RowCopier;
        /// <summary>
        /// Nullable so that Dispose can tell whether a subscription is still open and unsubscribe
        /// at most once.
        /// </summary>
        private NotificationId? NotificationId;

        public EventDataAccess(ICoreObject coreObject, ObjectFrameTransaction inTransaction)
        {
            CoreObject = coreObject;
            InTransaction = inTransaction;
            RowCopier = new EventRowCopier();
            EventRow = CoreObject.GetAttributes<IEventData>().DeserializeRow();
            var notificationService = CoreObject.Persistence.GetService<INotificationService>();
            NotificationId = notificationService.SubscribeNotification(
                NotificationType.UpdateModelData,
                ModelChangeTypes.Properties | ModelChangeTypes.Data | ModelChangeTypes.CoreObject |
                ModelChangeTypes.Relation,
                CoreObject,
                OnNotificationReceived);
        }

        public ICoreObject CoreObject { get; }
        public EventRow EventRow { get; }

        public void Update(Action update, MultiLanguageString undoText = null)
        {
            // A null undoText falls back to a generic parameter-change description.
            undoText = undoText ?? MultiLanguage.Load(() => Resources.GenericParameterChangeDescription);
            InTransaction.CanUndoNoValidate(() =>
            {
                update();
                // Serializing right after update(), within the same step, keeps the stored blob in
                // line with the in-memory row.
                CoreObject.GetAttributes<IEventData>().SerializedEvent = new CoreBlob(EventRow.ToByteArray());
            }, c => undoText);
        }

        private void OnNotificationReceived(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            var updated = CoreObject.GetAttributes<IEventData>().DeserializeRow();
            // Copies into the existing row instead of replacing it. EventRow has no setter, and
            // adapters are built on it and on its sub-messages.
            RowCopier.Synchronize(EventRow, updated);
        }

        public void Dispose()
        {
            if (NotificationId.HasValue)
            {
                var notificationService = CoreObject.Persistence.GetService<INotificationService>();
                notificationService.UnsubscribeNotification(NotificationId.Value);
                NotificationId = null;
            }
        }
    }
}
