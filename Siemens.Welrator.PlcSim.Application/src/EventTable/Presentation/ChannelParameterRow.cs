/*
 * Builds one grid row for a single channel of a diagnostic error interrupt event. The row has five
 * cells of its own and four child rows: error type, extended error type, severity and direction.
 * The constructor stores the channel, data access and validator, and registers the clipboard
 * service taken from the data access core object. It then builds the cells and child rows, each
 * bound to an adapter over the same ChannelEvent instance and data access. The grid reads cells
 * through GetCell by column id and reaches the child rows through GetRelatedObjects with the
 * "children" relation, which is also the relation RowExtensions walks.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.Application.EventTable.TypeConverters;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    internal class ChannelParameterRow : BrowsableGridRow
    {
        /// <summary>
        /// The channel model shared by every cell adapter and child row adapter, so an edit through
        /// any of them acts on this one object.
        /// </summary>
        private readonly ChannelEvent Channel;
        private readonly IEventDataAccess DataAccess;
        private readonly IPropertyValidateValue Validator;
        private readonly IGridCell[] Cells;
        private readonly StandardBrowsableCollection ChildRows;
        private readonly TypeConverter ChannelNumberConverter;
        /// <summary>
        /// ToString is taken once when the parameter cell is built in CreateCells, so that cell
        /// holds a fixed string rather than this multi-language object.
        /// </summary>
        private readonly MultiLanguageString ParameterName = MultiLanguage.Load(() => Resources.ChannelNumberParameterName);

        /// <summary>
        /// Represents a single channel id row.
        /// </summary>
        public ChannelParameterRow(ChannelEvent channel, IEventDataAccess dataAccess, IPropertyValidateValue validator, IGridRow parent)
            : base($"EventTable.DiagnosticErrorInterrupt.Channel_{channel.Id}Row", parent)
        {
            Channel = channel;
            DataAccess = dataAccess;
            Validator = validator;

            // The clipboard source comes from the core object's services and is added to this row;
            // CreateChildRows fetches the same service again for its child rows.
            var clipboardSource = (IClipboardSource)DataAccess.CoreObject.GetCoreService(typeof(IClipboardSource));
            this.AddService(clipboardSource);

            // Cells and child rows read Channel, DataAccess and Validator, so they must be built
            // after those fields are assigned.
            Cells = CreateCells();

            ChildRows = CreateChildRows();

            // Only ChannelNumberText uses the converter, so creating it after the cells does not
            // affect construction.
            ChannelNumberConverter = new ChannelNumberConverter();
        }


        /// <summary>
        /// Unique identifier of the channel.
        /// </summary>
        public int ChannelId => Channel.Id;


        /// <summary>
        /// Index of channel in channel list.
        /// </summary>
        public int Position => Channel.Position;


        /// <summary>
        /// Channel number of channel represented by this row.
        /// </summary>
        public string ChannelNumberText => ChannelNumberConverter.ConvertToString(Channel.ChannelNumber);


        public override IGridCell GetCell(string columnId)
        {
            // Returns null when no cell has the column id; the lookup scans the five cells in
            // order.
            return Cells.FirstOrDefault(c => c.ColumnId == columnId);
        }


        public override IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // Only the first relation name is checked, case-insensitively, so "Children" also
            // returns the child rows; an empty array or any other name falls through to the base
            // class.
            if (relationNames.Length > 0 && relationNames.First().ToLowerInvariant() == "children")
            {
                // The same collection instance is returned on every call, and the filter, sorter
                // and preload attributes are not applied to it.
                return ChildRows;
            }
            return base.GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
        }


        /// <summary>
        /// Only the parameter column (channel number) and the comment column are editable, through
        /// adapters over the channel; info and trigger cells are empty read-only text.
        /// </summary>
        private IGridCell[] CreateCells()
        {
            var infoCell = StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.InfoColumn", string.Empty).Build();
            var parameterCell = StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.EventColumn", ParameterName.ToString())
                .WithPainterCreator(() => new ReadOnlyCellPainter(Resources.ICO_PE_DeviceBracketLV1)).Build();
            // Only the channel number adapter receives the validator, so entered channel numbers
            // go through it while the comment adapter gets none.
            var valueCell = StandardGridCellFactory.IntegerCell(RowId, "EventTable.ParameterColumn", 
                new DiagChannelNumberAdapter(Channel, Validator, DataAccess)).Build();
            var triggerCell = StandardGridCellFactory.ReadOnlyCell(RowId, "EventTable.TriggerColumn", string.Empty).Build();
            var commentCell = StandardGridCellFactory.StringCell(RowId, "EventTable.CommentColumn", 
                new DiagChannelNumberCommentAdapter(Channel, DataAccess)).Build();
            
            return new IGridCell[] { infoCell, parameterCell, valueCell, triggerCell, commentCell };
        }


        /// <summary>
        /// Each child row id embeds ChannelId, e.g. channel 3 yields
        /// "EventTable.DiagnosticErrorInterrupt.Channel_3.ErrorTypeRow", keeping ids distinct
        /// across channels; every child row uses this row as its parent.
        /// </summary>
        private StandardBrowsableCollection CreateChildRows()
        {
            var clipboardSource = (IClipboardSource)DataAccess.CoreObject.GetCoreService(typeof(IClipboardSource));

            var errorTypeParameterName = MultiLanguage.Load(() => Resources.ErrorTypeParameterName).ToString();
            var errorTypeRow = EventParameterRow.GetBuilder(
                $"EventTable.DiagnosticErrorInterrupt.Channel_{ChannelId}.ErrorTypeRow", errorTypeParameterName, this)
                .WithIntegerParameter(new DiagChannelErrorTypeAdapter(Channel, DataAccess))
                .WithCommentAdapter(new DiagChannelErrorTypeCommentAdapter(Channel, DataAccess))
                .AsClipboardSource(clipboardSource)
                .Build();

            var extendedErrorTypeParameterName = MultiLanguage.Load(() => Resources.ExtendedErrorTypeParameterName).ToString();
            var extendedErrorTypeRow = EventParameterRow.GetBuilder(
                $"EventTable.DiagnosticErrorInterrupt.Channel_{ChannelId}.ExtendedErrorTypeRow", extendedErrorTypeParameterName, this)
                .WithIntegerParameter(new DiagChannelExtendedErrorTypeAdapter(Channel, DataAccess))
                .WithCommentAdapter(new DiagChannelExtendedErrorTypeCommentAdapter(Channel, DataAccess))
                .AsClipboardSource(clipboardSource)
                .Build();

            // Severity and direction use enum parameters (combo box cells), while the two error
            // type rows above use integer cells.
            var severityParameterName = MultiLanguage.Load(() => Resources.SeverityParameterName).ToString();
            var severityRow = EventParameterRow.GetBuilder(
                $"EventTable.DiagnosticErrorInterrupt.Channel_{ChannelId}.SeverityRow", severityParameterName, this)
                .WithEnumParameter(new DiagChannelSeverityAdapter(Channel, DataAccess))
                .WithCommentAdapter(new DiagChannelSeverityCommentAdapter(Channel, DataAccess))
                .AsClipboardSource(clipboardSource)
                .Build();

            var directionParameterName = MultiLanguage.Load(() => Resources.DirectionParameterName).ToString();
            var directionRow = EventParameterRow.GetBuilder(
                $"EventTable.DiagnosticErrorInterrupt.Channel_{ChannelId}.DirectionRow", directionParameterName, this)
                .WithEnumParameter(new DiagChannelDirectionAdapter(Channel, DataAccess))
                .WithCommentAdapter(new DiagChannelDirectionCommentAdapter(Channel, DataAccess))
                .AsClipboardSource(clipboardSource)
                .Build();

            // The order here is the order in which the child rows are returned to the grid.
            return new StandardBrowsableCollection { errorTypeRow, extendedErrorTypeRow, severityRow, directionRow };
        }
    }
}
