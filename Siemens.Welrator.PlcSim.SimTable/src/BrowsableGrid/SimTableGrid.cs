/*
 * Holds the grid rows of one simulation table and keeps them in step with the rows linked to the
 * table's model object. The constructor builds one grid row for each linked row, followed by the
 * permanent blank row. It then subscribes to model changes, so that links added or removed
 * elsewhere insert or remove grid rows. AutoFillRows and PasteRows create model rows and insert
 * their grid rows directly. Before doing so they register those objects with the suppressor, so
 * the link notification that follows does not add a second grid row for the same object. Dispose
 * removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.SimTable.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.SimTable.BrowsableGrid
{
    internal class SimTableGrid : PlcSimGrid, IDisposable
    {
        public ICoreObject CoreObject { get; }
        public override StandardBrowsableCollection Rows { get; }
        private readonly ObjectFrameTransaction InTransaction;
        private readonly INotificationService NotificationService;
        private readonly NotificationId Subscription;
        /// <summary>
        /// Records row objects whose grid rows this class inserts itself, so that the handler skips
        /// their link-added notifications.
        /// </summary>
        private readonly NotificationSuppressor Suppressor = new NotificationSuppressor();

        public SimTableGrid(ICoreObject coreObject, ObjectFrameTransaction inTransaction)
        {
            CoreObject = coreObject;
            InTransaction = inTransaction;

            var lastEmptyRow = new LastEmptyGridRow(Ioc.Resolve<VariableService.Tags.TagService>().AutoComplete,
                Ioc.Resolve<VariableService.TagTypeConverter>(), Ioc.Resolve<VariableService.AddressTypeConverter>(), CoreObject.GetDlc<ICommandProcessor>(null));
            // LastEmptyRowCollection receives the blank row together with int.MaxValue.
            Rows = new LastEmptyRowCollection<LastEmptyGridRow>(lastEmptyRow, int.MaxValue);

            // The linked-object list is disposed once the initial grid rows are built; grid rows
            // follow the model's link order.
            using (var rows = coreObject.GetLinkedObjects(BL.ObjectModel.Model.SimTable.Rows))
            {
                foreach (var row in rows.OfType<ICoreObject>())
                {
                    var simTableRow = new SimTableGridRow(row, Rows);
                    Rows.Add(simTableRow);
                }
            }

            NotificationService = CoreObject.Persistence.GetService<INotificationService>();
            Subscription = NotificationService.SubscribeNotification(NotificationType.PostModelChanged,
                    ModelChangeTypes.Attribute |
                    ModelChangeTypes.GenericHierarchy |
                    ModelChangeTypes.ObjectCreation |
                    ModelChangeTypes.Reference,
                    CoreObject, NotificationHandler);
        }

        /// <summary>
        /// Creates one model row per address inside an undoable transaction and inserts their grid
        /// rows directly below sourceRow, in address order. Each new row gets its address plus the
        /// source row's format and modify settings. The new grid rows are returned.
        /// </summary>
        public IEnumerable<SimTableGridRow> AutoFillRows(SimTableGridRow sourceRow, IList<IAddress> addresses)
        {
            ICoreObject[] rowCoreObjects = null;
            InTransaction.CanUndo(() =>
                {
                    rowCoreObjects = SimTableRow.CreateInstances(CoreObject.Context, CoreObject, addresses.Count).ToArray();
                    // Registered before any attribute is set, so the link notifications for these
                    // new rows are ignored by NotificationHandler.
                    Suppressor.Suspend(rowCoreObjects);

                    for (var i = 0; i < rowCoreObjects.Length; i++)
                    {
                        // Rows and addresses are paired by index: row i takes addresses[i].
                        rowCoreObjects[i].GetAttributes<IAddress>().CopyFrom(addresses[i]);
                        CopyAutoFillAttributes(sourceRow.CoreObject, rowCoreObjects[i]);
                    }
                },
                c => new MultiLanguageString(""),
                " ",
                null,
                null);
            
            // For example, with sourceRow at index 3 and two addresses, the new rows land at 4 and
            // 5, and the old row 4 moves to 6.
            var insertAt = this.Rows.IndexOf(sourceRow) + 1;
            var insertedRows = new List<SimTableGridRow>();

            foreach (var rowCoreObject in rowCoreObjects)
            {
                var insertedRow = new SimTableGridRow(rowCoreObject, this.Rows);

                this.Rows.Insert(insertAt, insertedRow);
                insertedRows.Add(insertedRow);
                insertAt++;
            }

            return insertedRows;
        }

        /// <summary>
        /// Copies the default format, the format selection, and the modify value together with its
        /// invalid-input state, so filled rows behave like the source row.
        /// </summary>
        private void CopyAutoFillAttributes(ICoreObject source, ICoreObject destination)
        {
            var sourceAttributes = source.GetAttributes<IFormattableRow>();
            var destinationAttributes = destination.GetAttributes<IFormattableRow>();
            destinationAttributes.DefaultFormat = sourceAttributes.DefaultFormat;
            destinationAttributes.FormatSelection = sourceAttributes.FormatSelection;

            var sourceAttributes2 = source.GetAttributes<IModify>();
            var destinationAttributes2 = destination.GetAttributes<IModify>();
            destinationAttributes2.Value = sourceAttributes2.Value;
            destinationAttributes2.InvalidInput = sourceAttributes2.InvalidInput;
        }


        /// <summary>
        /// Copies the given row objects under the table and inserts their grid rows directly. For
        /// example, pasting three rows at index 2 places them at 2, 3 and 4. A negative index
        /// leaves insertIndex negative, so every copy is appended at the end.
        /// </summary>
        public override void PasteRows(int index, ICoreObject[] rows)
        {
            var copiedRows = CoreObject.Context.CopyObjects(rows, CoreObject);

            // The copies' link notifications must be skipped, or each pasted row would appear
            // twice.
            this.Suppressor.Suspend(copiedRows);

            var insertIndex = index;

            foreach (var copiedRow in copiedRows)
            {
                this.InsertRow(insertIndex, copiedRow);

                if (insertIndex >= 0)
                {
                    insertIndex++;
                }
            }
        }

        /// <summary>
        /// Takes the grid position from the row's place in the model's link list. If IndexOf gives
        /// a negative result, the other overload appends the row instead.
        /// </summary>
        private SimTableGridRow InsertRow(ICoreObject rowCoreObject)
        {
            using (var rows = CoreObject.GetLinkedObjects(BL.ObjectModel.Model.SimTable.Rows))
            {
                return this.InsertRow(rows.IndexOf(rowCoreObject), rowCoreObject);
            }
        }

        private SimTableGridRow InsertRow(int index, ICoreObject rowCoreObject)
        {
            var cellGridRow = new SimTableGridRow(rowCoreObject, this.Rows);

            if (index >= 0)
            {
                this.Rows.Insert(index, cellGridRow);
            }
            else
            {
                this.Rows.Add(cellGridRow);
            }

            return cellGridRow;
        }

        private void RemoveRow(ICoreObject rowCoreObject)
        {
            // OfType skips the blank last row, which has no model object; nothing happens if no
            // grid row matches.
            var cellGridRow = this.Rows.OfType<SimTableGridRow>().FirstOrDefault(r => r.CoreObject == rowCoreObject);

            if (cellGridRow != null)
            {
                this.Rows.Remove(cellGridRow);
            }
        }

        /// <summary>
        /// Only the link changes on the table object are processed here, although the subscription
        /// also covers other change types.
        /// </summary>
        private void NotificationHandler(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            var objectChanges = modelChanges.GetObjectChanges(this.CoreObject.Id);

            foreach (var change in objectChanges.GetChangedLinks())
            {
                // A row this class inserted itself is passed back to the suppressor through Resume
                // and gets no second grid row.
                if (Suppressor.ShouldSuspend(change.LinkDestination))
                {
                    Suppressor.Resume(change.LinkDestination);
                    continue;
                }

                if (change.IsAdded)
                {
                    InsertRow(change.LinkDestination);
                }
                else if (change.IsRemoved)
                {
                    RemoveRow(change.LinkDestination);
                }
            }
        }

        /// <summary>
        /// After unsubscribing, model changes to the table no longer reach the grid.
        /// </summary>
        public void Dispose()
        {
            NotificationService.UnsubscribeNotification(Subscription);
        }

    }
}
