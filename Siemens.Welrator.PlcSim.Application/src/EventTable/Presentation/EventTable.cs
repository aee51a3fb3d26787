/*
 * Shows an event table's linked event objects as grid rows, ordered by each event's stored
 * position, with a trailing empty row for adding events. Choosing an event type on the empty row
 * builds an EventRow, gives it the next position, creates its core object, and shifts later events
 * down one place. The grid row itself appears only when the model's link-changed notification
 * arrives; removals take the same path, so the grid follows the model rather than the user action.
 * CoreObject must be set before Initialize or Dispose, because its setter creates the row deleter
 * and the notification subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using EventTableModel = Siemens.Welrator.PlcSim.BL.ObjectModel.Model.EventTable;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    class EventTable : PlcSimGrid, IDisposable
    {
        public EventPresentationFactory EventFactory { get; }

        private readonly ObjectFrameTransaction InTransaction;
        private readonly RowFactory RowFactory = new RowFactory();
        private readonly LastEmptyRowCollection<LastEmptyEventRow> _Rows;
        private NotificationId Subscription;
        private EventTableRowDeleter RowDeleter;
        private ICoreObject _CoreObject;

        public EventTable(EventPresentationFactory eventFactory, ObjectFrameTransaction inTransaction)
        {
            EventFactory = eventFactory;
            // Gives the factory access to this grid's view data, which it needs to build rows.
            EventFactory.Grid = this;
            InTransaction = inTransaction;

            _Rows = new LastEmptyRowCollection<LastEmptyEventRow>(new LastEmptyEventRow(), int.MaxValue);
            _Rows.EmptyRow.EventTypeSelected += OnEventTypeSelected;
        }

        public ICoreObject CoreObject
        {
            get => _CoreObject;
            // Each assignment builds a new deleter and a new link-change subscription for the
            // given object. Dispose unsubscribes the subscription stored here.
            set
            {
                _CoreObject = value;

                RowDeleter = new EventTableRowDeleter(_CoreObject);

                var notificationService = CoreObject.Persistence.GetService<INotificationService>();
                Subscription = notificationService.SubscribeNotification(NotificationType.ModelChanged, ModelChangeTypes.LinkChanged, _CoreObject, OnNotificationReceived);
            }
        }

        public override StandardBrowsableCollection Rows => _Rows;

        public override void Initialize(IViewData viewData, GridSelectionProvider selectionProvider)
        {
            base.Initialize(viewData, selectionProvider);

            // Inserting in ascending position order lets each event's stored position serve
            // directly as its row index.
            using var events = CoreObject.GetLinkedObjects(EventTableModel.Events);
            var eventsInOrder = events.Cast<ICoreObject>().OrderBy(co => co.GetEventRowPosition());
            foreach (var @event in eventsInOrder)
            {
                InsertEventRow(@event);
            }
        }

        /// <summary>
        /// Appends the event at the next free position, then creates it the same way as an insert.
        /// </summary>
        public void AddRow(EventRow eventRow)
        {
            var position = CoreObject.GetNextEventRowPosition();
            eventRow.Position = position;
            InsertRow(eventRow);
        }
        public void InsertRow(EventRow eventRow)
        {
            // Creating the link only changes the model. The grid row is added later by
            // OnNotificationReceived.
            var newEventCoreObject = CreateEventCoreObjectLink(eventRow);
            using var events = CoreObject.GetLinkedObjects(EventTableModel.Events);
            // The new object is excluded because it already holds the target position. For
            // example, inserting at 2 among positions 0..3 moves the old 2 and 3 to 3 and 4.
            var eventRowsToShift = events.OfType<ICoreObject>()
                .Where(co => co != newEventCoreObject && co.GetEventRowPosition() >= newEventCoreObject.GetEventRowPosition());
            foreach (var shiftedEvent in eventRowsToShift)
            {
                shiftedEvent.GetAttributes<IEventData>().UpdateEvent(e => e.Position++);
            }
        }

        public void RemoveRow(EventGridRow eventRow)
        {
            // Only the model is changed here. The row leaves the grid when the removal
            // notification arrives.
            RowDeleter.DeleteRow(eventRow.DataAcess.CoreObject);
        }

        public IEnumerable<EventGridRow> GetCheckedEvents()
        {
            // Evaluated lazily, so the checked state is read each time the result is enumerated.
            return _Rows.OfType<EventGridRow>().Where(e=>e.IsTriggerChecked());
        }

        public override void PasteRows(int index, ICoreObject[] rows)
        {
            throw new NotImplementedException();
        }

        private void OnNotificationReceived(NotificationType notificationType, ModelChangeTypes modelChangeTypes,
            IModelChanges modelChanges)
        {
            // Changes are handled in position order, so added rows are inserted at ascending
            // indexes.
            var eventLinkChanges = modelChanges.GetObjectChanges(CoreObject.Id).GetChangedLinks()
                .OrderBy(link => link.LinkDestination.GetEventRowPosition());
            foreach (var linkChanges in eventLinkChanges)
            {
                if (linkChanges.IsAdded)
                {
                    InsertEventRowAndExpand(linkChanges.LinkDestination);
                }
                else if (linkChanges.IsRemoved)
                {
                    RemoveEventRow(linkChanges.LinkDestination);
                }
            }
        }

        private EventGridRow InsertEventRow(ICoreObject insertedEvent)
        {
            // The event's stored position is used as its grid index, so positions are expected to
            // stay contiguous with the rows already present.
            var insertIndex = insertedEvent.GetEventRowPosition();
            var eventRow = EventFactory.CreateEventRow(insertedEvent);
            eventRow.EventTypeChanged += OnEventTypeChanged;

            _Rows.Insert(insertIndex, eventRow);

            return eventRow;
        }

        private ICoreObject CreateEventCoreObjectLink(EventRow eventRow)
        {
            ICoreObject newEventCoreObject = null;
            // The lambda writes the created object into the local, so the method returns null if
            // the body does not run.
            InTransaction.CanUndoNoValidate(() =>
            {
                var initializer = new Dictionary<string, object>
                {
                    ["SerializedEvent"] = new CoreBlob(eventRow.ToByteArray())
                };
                var createParams = new CreateParams
                {
                    Initializer = new Dictionary<Type, Dictionary<string, object>>
                    {
                        [typeof(IEventData)] = initializer
                    }
                };
                newEventCoreObject = EventData.CreateInstance(CoreObject.Context, CoreObject, createParams);
            }, _ => MultiLanguage.Load(() => Resources.AddEventDescription), " ");
            return newEventCoreObject;
        }

        private void InsertEventRowAndExpand(ICoreObject insertedEvent)
        {
            var eventRow = InsertEventRow(insertedEvent);
            ExpandRow(eventRow);
        }

        private void RemoveEventRow(ICoreObject deletedCoreObject)
        {
            // A removal for an event that has no row is ignored.
            var eventRow = _Rows.OfType<EventGridRow>().FirstOrDefault(row => row.DataAcess.CoreObject == deletedCoreObject);
            if (eventRow == null)
            {
                return;
            }

            _Rows.Remove(eventRow);

            // Detaches the handler attached in InsertEventRow so the removed row no longer calls
            // back into the table.
            eventRow.EventTypeChanged -= OnEventTypeChanged;
        }

        private void OnEventTypeChanged(EventGridRow eventRow)
        {
            // A changed event type needs its row refreshed and expanded again so the new parameter
            // rows are shown.
            _Rows.Refresh(eventRow);
            ExpandRow(eventRow);
        }

        private void OnEventTypeSelected(EventRow.EventOneofCase eventType)
        {
            var eventRow = RowFactory.Create(eventType);

            AddRow(eventRow);
            
            // Refreshes the empty row after the add so it shows its blank state again.
            _Rows.Refresh(_Rows.EmptyRow);
        }

        public void Dispose()
        {
            // Relies on CoreObject having been set. Otherwise there is no subscription or
            // persistence to release.
            CoreObject.Persistence.GetService<INotificationService>().UnsubscribeNotification(Subscription);

            _Rows.EmptyRow.EventTypeSelected -= OnEventTypeSelected;
            _Rows.Dispose();
        }
    }
}
