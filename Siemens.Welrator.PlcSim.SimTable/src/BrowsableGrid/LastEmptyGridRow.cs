/*
 * Provides the permanently blank row at the bottom of the simulation table, where a tag name or
 * address can be typed to add a new row. Its eight cells are built once in the constructor. Only
 * the name and address cells are editable. When either of them converts its input to an address,
 * the row passes it to the "SimTable.AddNewRow" command and clears itself again. The other cells
 * show fixed placeholder values.
 */
using System;
using System.Drawing;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.VariableService;
using Siemens.Welrator.PlcSim.SimTable.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.SimTable.BrowsableGrid
{
    /// <summary>
    /// Placeholder row that is not backed by a model object; a real row exists only once the
    /// add-row command runs.
    /// </summary>
    internal class LastEmptyGridRow : BrowsableGridRow
    {
        private readonly IAutoCompletionSolutionProvider TagAutoComplete;
        private readonly TagTypeConverter TagConverter;
        private readonly AddressTypeConverter AddressConverter;
        private readonly ICommandProcessor CommandProcessor;
        /// <summary>
        /// Built once in the constructor; the order of this array is the order the columns are
        /// searched in GetCell.
        /// </summary>
        private readonly IGridCell[] Cells;

        /// <summary>
        /// The fields must be assigned before CreateCells runs, because the adapters it builds read
        /// the converters, the auto-complete provider and the command processor.
        /// </summary>
        public LastEmptyGridRow(IAutoCompletionSolutionProvider tagAutoComplete, TagTypeConverter tagConverter, AddressTypeConverter addressConverter, ICommandProcessor commandProcessor) : base(null, null)
        {
            this.TagAutoComplete = tagAutoComplete;
            this.TagConverter = tagConverter;
            this.AddressConverter = addressConverter;
            this.CommandProcessor = commandProcessor;

            this.Cells = this.CreateCells();
        }

        /// <summary>
        /// Linear search over the eight cells; returns null for a column id that none of them uses.
        /// </summary>
        public override IGridCell GetCell(String columnId)
        {
            return Cells.FirstOrDefault(c => c.ColumnId == columnId);
        }

        /// <summary>
        /// Shared change handler for the name and address cells, so typing in either one adds a row
        /// in the same way.
        /// </summary>
        private void OnTagOrAddressChanged(object sender, PropertyAdapterUpdateEventArgs args)
        {
            var caller = (IPropertyAdapter)sender;

            var address = caller.PropertyValue as IAddress;

            // When a invalid Tag/Address is entered, exit the method to prevent the creation of an additional row
            if (address == null) { return; }

            // The command receives the converted address and, as the string "false", a flag
            // telling it to skip input validation, since conversion has already produced an
            // address.
            var arguments = new NameObjectCollection();
            arguments.Add("Address", address);
            arguments.Add("RequiresInputValidation", "false");
            var cmd = this.CommandProcessor.CreateCommand("SimTable.AddNewRow", null, arguments);
            this.CommandProcessor.Execute(cmd);

            // Resetting the editor leaves this row blank after the new row has been created, so
            // the next entry starts from empty again.
            caller.PropertyValue = null;
        }

        /// <summary>
        /// Both address adapters start with a null value, and any converted value is moved out at
        /// once by OnTagOrAddressChanged.
        /// </summary>
        private IGridCell[] CreateCells()
        {
            // Values of wrappers are always null. When a new address is entered, return it to the row
            var address1 = StandardPropertyAdapter<IAddress>.GetBuilder("SimTable.NameColumn", null)
                .WithTypeConverter(TagConverter)
                .WithAutoCompleteProvider(TagAutoComplete)
                .WithChangeHandler(OnTagOrAddressChanged)
                .Build();

            // Unlike the name cell, the address cell has no auto-completion, only address
            // conversion.
            var address2 = StandardPropertyAdapter<IAddress>.GetBuilder("SimTable.AddressColumn", null)
                .WithTypeConverter(AddressConverter)
                .WithChangeHandler(OnTagOrAddressChanged)
                .Build();

            // Created with an empty value map and an empty standard-values list, so the combo box
            // offers no choices on this row.
            var format = StandardPropertyAdapterFactory.Enum("SimTable.FormatColumn",
                new System.Collections.Generic.Dictionary<Format, MultiLanguageString>(), new System.ComponentModel.TypeConverter.StandardValuesCollection(null), default(Format)).Build();

            // Fixed at false and read-only, so Modify cannot be switched on before the row exists.
            var modifyEnabled = StandardPropertyAdapter<bool>.GetBuilder("SimTable.ModifyEnabledColumn", false).AsReadOnly().Build();
            var comment = StandardPropertyAdapter<string>.GetBuilder("SimTable.CommentColumn", null).AsReadOnly().Build();

            return new IGridCell[]
            {
                StandardGridCellFactory.ReadOnlyCell(RowId, "SimTable.StatusColumn", null).WithPainterCreator(() => new ReadOnlyCellPainter(null)).Build(),
                StandardGridCellFactory.StringCell(RowId, "SimTable.NameColumn", address1).Build(),
                StandardGridCellFactory.StringCell(RowId, "SimTable.AddressColumn", address2).Build(),
                StandardGridCellFactory.ComboBoxCell(RowId, "SimTable.FormatColumn", format).Build(),
                StandardGridCellFactory.ReadOnlyCell(RowId, "SimTable.ValueColumn", null).Build(),
                StandardGridCellFactory.CheckBoxCell(RowId, "SimTable.ModifyEnabledColumn", modifyEnabled).Build(),
                StandardGridCellFactory.ReadOnlyCell(RowId, "SimTable.ModifyWarningColumn", null).Build(),
                StandardGridCellFactory.StringCell(RowId, "SimTable.CommentColumn", comment).Build(),
            };
        }
    }
}
