/*
 * Supplies the eight monitor-bit cells of one table row and keeps them matched to the bit width of
 * the row's address. The constructor subscribes to attribute changes on the row's model object and
 * builds the cells immediately. Whenever an IAddress attribute changes afterwards, the cells are
 * rebuilt and CellsChanged is raised so the grid can fetch them again. Dispose must be called to
 * remove the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.SimTable.Adapters;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.BrowsableGrid
{
    internal class MonitorBitCellProvider : IDisposable
    {
        /// <summary>
        /// Raised only after a rebuild triggered by an address change, not for the first build in
        /// the constructor.
        /// </summary>
        public event Action CellsChanged;
        private readonly string RowId;
        private readonly ICoreObject CoreObject;
        /// <summary>
        /// Keyed by column id, "SimTable.MonitorBitColumn0" to "SimTable.MonitorBitColumn7"; after
        /// every UpdateCells it holds exactly those eight entries.
        /// </summary>
        private readonly Dictionary<string, IGridCell> Cells = new Dictionary<String, IGridCell>();
        private readonly NotificationId AttributeChangedId;


        public MonitorBitCellProvider(string rowId, ICoreObject coreObject)
        {
            RowId = rowId;
            CoreObject = coreObject;
            var notificationService = CoreObject.Persistence.GetService<INotificationService>();
            AttributeChangedId = notificationService.SubscribeNotification(NotificationType.PostModelChanged,
                ModelChangeTypes.Attribute, CoreObject, AttributeChangedHandler);
            UpdateCells();
        }

        /// <summary>
        /// Returns null for any column id other than the eight monitor-bit columns.
        /// </summary>
        public IGridCell GetCell(string columnId)
        {
            return !Cells.TryGetValue(columnId, out var cell) ? null : cell;
        }

        private void AttributeChangedHandler(NotificationType notificationType,
            ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            var objectChanges = modelChanges.GetObjectChanges(CoreObject.Id);
            var changedAttributes = objectChanges.GetChangedAttributes();

            // Changes to attributes other than the address leave the cells as they are.
            if (changedAttributes.Any(c => c.AttributeSetInfo.FullName == typeof(IAddress).FullName))
            {
                UpdateCells();
                CellsChanged?.Invoke();
            }
        }

        /// <summary>
        /// Clearing first means no editable cell from the previous address width survives the
        /// rebuild.
        /// </summary>
        private void UpdateCells()
        {
            var address = CoreObject.GetAttributes<IAddress>();
            Cells.Clear();

            // A 1-bit address gets an editable checkbox on bit 0 only. An 8-bit address outside an
            // optimized data block gets all eight checkboxes. An 8-bit optimized-DB address, or
            // any other width such as 16, gets eight read-only empty cells.
            switch (address.BitWidth)
            {
                case 1L:
                    this.CreateBitCells();
                    break;
                case 8L:
                    if (address.IsOptimizedDb())
                    {
                        this.CreateWordCells();
                    }
                    else
                    {
                        this.CreateByteCells();
                    }
                    break;
                default:
                    this.CreateWordCells();
                    break;
            }
        }

        /// <summary>
        /// Fills all eight columns with read-only empty cells, so no bit can be edited.
        /// </summary>
        private void CreateWordCells()
        {
            foreach (int bitNum in Enumerable.Range(0, 8))
            {
                Cells[$"SimTable.MonitorBitColumn{bitNum}"] = CreateEmptyCell(bitNum);
            }
        }

        /// <summary>
        /// Only column 0 is editable; columns 1 to 7 are read-only empty cells.
        /// </summary>
        private void CreateBitCells()
        {
            Cells["SimTable.MonitorBitColumn0"] = CreateMonitorBitCell(0);

            foreach (int bitNum in Enumerable.Range(1, 7))
            {
                Cells[$"SimTable.MonitorBitColumn{bitNum}"] = CreateEmptyCell(bitNum);
            }
        }

        private void CreateByteCells()
        {
            foreach (int bitNum in Enumerable.Range(0, 8))
            {
                Cells[$"SimTable.MonitorBitColumn{bitNum}"] = CreateMonitorBitCell(bitNum);
            }
        }

        /// <summary>
        /// The checkbox is bound through MonitorBitAdapter to bit bitNum of this row's model
        /// object.
        /// </summary>
        private IGridCell CreateMonitorBitCell(int bitNum)
        {
            return StandardGridCellFactory.CheckBoxCell(RowId, $"SimTable.MonitorBitColumn{bitNum}",
                    MonitorBitAdapter.GetBl(CoreObject, bitNum)).Build();
        }

        private IGridCell CreateEmptyCell(int bitNum)
        {
            return StandardGridCellFactory.ReadOnlyCell(RowId, $"SimTable.MonitorBitColumn{bitNum}", null).Build();
        }

        /// <summary>
        /// Unsubscribing with the id saved in the constructor stops AttributeChangedHandler from
        /// running once the provider is discarded.
        /// </summary>
        public void Dispose()
        {
            var notificationService = CoreObject.Persistence.GetService<INotificationService>();
            notificationService.UnsubscribeNotification(AttributeChangedId);
        }
    }
}
