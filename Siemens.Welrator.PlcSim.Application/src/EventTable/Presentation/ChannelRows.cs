/*
 * Shows a diagnostic error interrupt's channel list as a grid row with one child row per channel,
 * followed by an entry row for adding a channel. ChannelListParameterRow subscribes to the model's
 * ChannelAdded and ChannelRemoved events and to each channel's PropertyChanged. It uses them to
 * keep its child rows and a read-only summary of channel numbers in step with the model. Typing a
 * number into the entry row makes the factory create a channel, which is added to the model inside
 * DataAccess.Update. The resulting ChannelAdded event, not the entry row, inserts the visible
 * child row. Dispose detaches the handlers the constructor and later insertions attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.Application.EventTable.TypeConverters;
using Siemens.Welrator.PlcSim.Application.EventTable.Validators;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Common.TypeConverters;
using Siemens.Welrator.PlcSim.Common.Util;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    /// <summary>
    /// Trailing row of the channel list where the user types a number to create a channel. It has a
    /// fixed label cell and an editable cell that resets to empty after each successful add.
    /// </summary>
    class LastEmptyChannelRow: BrowsableGridRow
    {
        /// <summary>
        /// Built once in the constructor and keyed by column id; only two columns have entries.
        /// </summary>
        private readonly IDictionary<string, IGridCell> Cells;
        private readonly DiagnosticErrorInterrupt Model;
        private readonly IEventDataAccess DataAccess;
        private readonly EventPresentationFactory EventFactory;
        private readonly ChannelNumberValidator Validator;

        /// <summary>
        /// Label for the event column; its text is read once, when the cells are built.
        /// </summary>
        private readonly MultiLanguageString ChannelNumberText = MultiLanguage.Load(() => Resources.ChannelNumberParameterName);

        public LastEmptyChannelRow(DiagnosticErrorInterrupt model, IEventDataAccess dataAccess, EventPresentationFactory eventFactory, IGridRow parent): base("EventTable.AddNewChannelRow", parent)
        {
            Model = model;
            DataAccess = dataAccess;
            EventFactory = eventFactory;
            // Built from the model's channel collection and attached to the editable cell's
            // property adapter. It must exist before CreateCells runs.
            Validator = new ChannelNumberValidator(model.Channels);
            // Runs last because it uses RowId from the base constructor and the Validator assigned
            // above.
            Cells = CreateCells();
        }

        public override IGridCell GetCell(string columnId)
        {
            // Columns without a built cell get a new empty read-only cell on every call.
            if (!Cells.ContainsKey(columnId))
            {
                return StandardGridCellFactory.ReadOnlyCell(RowId, columnId, string.Empty).Build();
            }

            return Cells[columnId];
        }

        private IDictionary<string, IGridCell> CreateCells()
        {
            return new Dictionary<string, IGridCell>() {
                    { "EventTable.EventColumn", StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.EventColumn", ChannelNumberText.ToString()).Build() },
                    { "EventTable.ParameterColumn", CreateParameterColumnCell() }
                };
        }

        private IGridCell CreateParameterColumnCell()
        {
            // Uses the add-row colours so the entry row stands apart from existing channel rows.
            Func<CellPainter> painterCreator = () =>
            {
                var cellPainter = new StringCellPainter();
                cellPainter.BackColor = Colors.AddCellBackColor;
                cellPainter.ForeColor = Colors.AddCellForeColor;
                return cellPainter;
            };

            // The value is a nullable uint starting at null, so an empty cell means no number yet.
            // AddNewChannelConverter turns the typed text into that value.
            var boundProperty = StandardPropertyAdapter<uint?>.GetBuilder(RowId + ".EventTable.EventColumn", null)
                .WithTypeConverter(new AddNewChannelConverter())
                .WithValidator(Validator)
                .Build();

            return StandardGridCell.GetBuilder(RowId, "EventTable.EventColumn")
                .WithPropertyAdapter(boundProperty)
                .WithPainterCreator(painterCreator)
                .WithEditorCreator(() => new StringCellEditor())
                .WithChangeHandler(OnValueChanged)
                .Build();
        }

        private void OnValueChanged(IGridCell sender, object value)
        {
            // Null or any value that is not a uint is ignored, so nothing is added.
            if (!(value is uint newNumber))
            {
                return;
            }

            // The new channel gets the next position from the collection. If the factory returns
            // null, the method stops and the typed value stays in the cell.
            var newChannel = EventFactory.CreateChannel(Model.Channels.GetNextPosition(), newNumber, Model.Channels);

            if (newChannel is null)
            {
                return;
            }

            // Reached only once a channel exists: clears the entry cell without recording a
            // command, leaving the row empty for the next number.
            sender.PropertyAdapter.SetValueWithoutCommand(null);

            var description = new MultiLanguageString(Resources.AddChannelDescription);

            // The add runs inside DataAccess.Update with a description. The model's ChannelAdded
            // event then makes ChannelListParameterRow insert the matching child row.
            DataAccess.Update(() =>
            {
                Model.AddChannel(newChannel);
            }, description);
        }
    }

    class ChannelListParameterRow : BrowsableGridRow, IDisposable
    {
        /// <summary>
        /// Passed as the limit of the child collection; CanAddRow reports whether that collection
        /// is full.
        /// </summary>
        private const int MaxChannels = 16;
        private readonly IGridCell[] Cells;
        private readonly LastEmptyRowCollection<LastEmptyChannelRow> ChildRows;
        private readonly IEventDataAccess DataAccess;
        private readonly PlcSimGrid Grid;
        private readonly DiagnosticErrorInterrupt Model;

        private readonly MultiLanguageString ParameterName = MultiLanguage.Load(() => Resources.ChannelsParameterName);

        public ChannelListParameterRow(DiagnosticErrorInterrupt model, IEventDataAccess dataAccess, EventPresentationFactory eventFactory, PlcSimGrid grid, IGridRow parent) : base("EventTable.DiagnosticErrorInterrupt.ChannelsRow", parent)
        {
            Model = model;
            DataAccess = dataAccess;
            Grid = grid;
            
            // The core clipboard service is fetched and registered as a service of this row.
            var clipboardSource = (IClipboardSource)DataAccess.CoreObject.GetCoreService(typeof(IClipboardSource));
            AddService(clipboardSource);

            // Channels present now are hooked in the loop below, and channels added later are
            // hooked in OnChannelInserted. Dispose undoes both.
            Model.ChannelAdded += OnChannelInserted;
            Model.ChannelRemoved += OnChannelRemoved;

            foreach (var channel in Model.Channels)
            {
                channel.PropertyChanged += OnChannelChanged;
            }

            // The collection is created with the entry row; PopulateChildRows then adds one row
            // per existing channel.
            ChildRows = new LastEmptyRowCollection<LastEmptyChannelRow>(new LastEmptyChannelRow(model, dataAccess, eventFactory, this), MaxChannels);

            PopulateChildRows();

            // Must come before UpdateChannelListCell, which writes into ChannelListCell, assigned
            // by CreateCells.
            Cells = CreateCells();
            UpdateChannelListCell();
        }
        
        public bool CanAddRow => !ChildRows.IsFull;
        public void Dispose()
        {
            Model.ChannelAdded -= OnChannelInserted;
            Model.ChannelRemoved -= OnChannelRemoved;

            foreach (var channel in Model.Channels)
            {
                channel.PropertyChanged -= OnChannelChanged;
            }

            ChildRows?.Dispose();
        }

        public override IGridCell GetCell(string columnId)
        {
            // Searches the five cells by column id; an unknown column yields null.
            return Cells.FirstOrDefault(c => c.ColumnId == columnId);
        }
        
        public override IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter,
            string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // Only the first relation name is checked, case-insensitively, against "children";
            // everything else goes to the base class.
            if (relationNames.Length > 0 && relationNames.First().ToLowerInvariant() == "children")
            {
                return ChildRows;
            }

            return base.GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
        }

        /// <summary>
        /// Looks up the channel by the row's ChannelId and removes it inside DataAccess.Update. The
        /// ChannelRemoved event then drops the row. A channel no longer in the model is skipped.
        /// </summary>
        public void RemoveRow(ChannelParameterRow row)
        {
            var channel = Model.Channels.FirstOrDefault(ch => ch.Id == row.ChannelId);

            if (!(channel is null))
            {
                DataAccess.Update(() =>
                {
                    Model.RemoveChannel(channel);
                });
            }
        }

        /// <summary>
        /// Returns the channel row's Position, or -1 when the row at that index is not a
        /// ChannelParameterRow, such as the entry row.
        /// </summary>
        public int PositionOf(IGridRow row)
        {
            var index = ChildRows.IndexOf(row);

            return (ChildRows[index] as ChannelParameterRow)?.Position ?? -1;
        }

        private void OnChannelInserted(ChannelEvent channel)
        {
            // Each channel row gets its own validator built from the channel collection and this
            // channel's id.
            var childRow = new ChannelParameterRow(channel, DataAccess,
                                                   new ChannelNumberValidator(Model.Channels, channel.Id),
                                                   this);
            
            // The row is inserted at the channel's Position, so row order follows model positions.
            ChildRows.Insert(channel.Position, childRow);

            Grid.ExpandRow(childRow);

            // Hooked here so number edits on the new channel also refresh the summary cell.
            channel.PropertyChanged += OnChannelChanged;
            UpdateChannelListCell();
        }

        private void OnChannelChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Only changes to ChannelNumber refresh the summary; other property changes are
            // ignored.
            if (args.PropertyName == nameof(ChannelEvent.ChannelNumber))
            {
                UpdateChannelListCell();
            }
        }

        private void OnChannelRemoved(ChannelEvent channel)
        {
            // Matches by channel id; a channel with no row leaves everything unchanged.
            var channelRow = ChildRows.OfType<ChannelParameterRow>().FirstOrDefault(c => c.ChannelId == channel.Id);

            if (channelRow is null)
            {
                return;
            }

            ChildRows.Remove(channelRow);
            channel.PropertyChanged -= OnChannelChanged;
            UpdateChannelListCell();
        }

        private void UpdateChannelListCell()
        {
            // Channels are ordered by Position before converting. For example, channels at
            // positions 1 and 0 with numbers 3 and 7 give the converted text of 7, then that of 3,
            // joined by ", ".
            var channelString = Model.Channels.OrderBy(c => c.Position).Select(c => c.ChannelNumber)
                .Select(n => ChannelNumberConverter.Instance.ConvertToString(n)).JoinStrings(", ");
            ChannelListCell.PropertyAdapter.PropertyValue = channelString;
        }

        /// <summary>
        /// Assigned in CreateCells and kept so UpdateChannelListCell can change its value.
        /// </summary>
        private IGridCell ChannelListCell;

        private IGridCell[] CreateCells()
        {
            ChannelListCell = StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.ParameterColumn", null).Build();

            var infoColumnCell = StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.InfoColumn", string.Empty).Build();
            var eventColumnCell = StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.EventColumn", ParameterName.ToString())
                .WithPainterCreator(() => new ReadOnlyCellPainter(Resources.ICO_PE_DeviceBracketLV1))
                .Build();
            var triggerColumnCell = StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.TriggerColumn", string.Empty).Build();
            var commentColumnCell = StandardGridCellFactory
                .StringCell(RowId, "EventTable.CommentColumn", new DiagChannelsCommentAdapter(Model, DataAccess)).Build();

            return new[]
            {
                infoColumnCell,
                eventColumnCell,
                ChannelListCell,
                triggerColumnCell,
                commentColumnCell
            };
        }

        private void PopulateChildRows()
        {
            // Ordered by position so the Add order matches the model order, and each row gets a
            // validator carrying its channel's id.
            foreach (var childRow in Model.Channels.OrderBy(c => c.Position)
                                          .Select(c => new ChannelParameterRow(c, DataAccess, new ChannelNumberValidator(Model.Channels, c.Id), this)))
            {
                ChildRows.Add(childRow);
            }
        }
    }
}
