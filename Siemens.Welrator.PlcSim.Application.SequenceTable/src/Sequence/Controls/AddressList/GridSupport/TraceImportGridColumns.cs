/*
 * Describes the trace import grid's three columns for the browsable grid framework: a checkbox
 * column, a tag name column and an address column, together with the editor and painter each one
 * uses. The checkbox column gets the checkbox editor and painter, and every other column name
 * falls back to string editing and painting. The default sort is by address, ascending.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.BusinessLogic;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport
{
    internal class TraceImportGridColumns : IColumnSupport
    {
        /// <summary>
        ///     Gets the column infos.
        /// </summary>
        /// <value>The column infos.</value>
        public IList<BrowsableGridColumnInfo> ColumnInfos
        {
            // Builds a new list on every read, always in the order checkbox, name, address, with
            // widths of 22, 120 and 70. None of the three columns is read-only.
            get
            {
                // The header caption is looked up by ResourceId in the named resource set of the
                // named assembly. All three columns use the same assembly and resource names.
                var boolColumnInfo = new BrowsableGridColumnInfo
                {
                    ColumnName = ColumnIdent.CheckBoxColumn,
                    ColumnWidth = 22,
                    ResourceAssemblyName = "Siemens.Welrator.PlcSim.Application.SequenceTable",
                    ResourceName = "Siemens.Welrator.PlcSim.Application.SequenceTable.Resources",
                    ResourceId = "ColumnHeader_CheckBox",
                    ToolTipTextResourceId = "",
                    ToolTipCascadeUri = "",
                    ReadOnly = false
                };

                var nameColumn = new BrowsableGridColumnInfo
                {
                    ColumnName = ColumnIdent.TagNameColumn,
                    ColumnWidth = 120,
                    ResourceAssemblyName = "Siemens.Welrator.PlcSim.Application.SequenceTable",
                    ResourceName = "Siemens.Welrator.PlcSim.Application.SequenceTable.Resources",
                    ResourceId = "ColumnHeader_Name",
                    ToolTipTextResourceId = "",
                    ToolTipCascadeUri = "",
                    ReadOnly = false
                };

                var addressColumn = new BrowsableGridColumnInfo
                {
                    ColumnName = ColumnIdent.AddressColumn,
                    ColumnWidth = 70,
                    ResourceAssemblyName = "Siemens.Welrator.PlcSim.Application.SequenceTable",
                    ResourceName = "Siemens.Welrator.PlcSim.Application.SequenceTable.Resources",
                    ResourceId = "ColumnHeader_Address",
                    ToolTipTextResourceId = "",
                    ToolTipCascadeUri = "",
                    ReadOnly = false
                };

                return new List<BrowsableGridColumnInfo>
                {
                    boolColumnInfo,
                    nameColumn,
                    addressColumn
                };
            }
        }

        /// <summary>
        ///     Creates the editor.
        /// </summary>
        /// <param name="columnInfo">The column info.</param>
        public CellEditor CreateEditor(BrowsableGridColumnInfo columnInfo)
        {
            // The match is on ColumnName alone. Any column whose name differs from
            // ColumnIdent.CheckBoxColumn, including one not listed in ColumnInfos, gets a
            // StringCellEditor.
            if (columnInfo.ColumnName == ColumnIdent.CheckBoxColumn)
            {
                return new TraceImportGridCheckboxEditor();
            }

            return new StringCellEditor();
        }

        /// <summary>
        ///     Creates the painter.
        /// </summary>
        /// <param name="columnInfo">The column info.</param>
        public CellPainter CreatePainter(BrowsableGridColumnInfo columnInfo)
        {
            // Uses the same name test as CreateEditor, so the checkbox column pairs
            // CheckBoxCellPainter with TraceImportGridCheckboxEditor.
            if (columnInfo.ColumnName == ColumnIdent.CheckBoxColumn)
            {
                return new CheckBoxCellPainter();
            }

            return new StringCellPainter();
        }

        /// <summary>
        ///     Gets the default sorter.
        /// </summary>
        /// <value>The default sorter.</value>
        public IBrowsingSorter DefaultSorter =>
            new TraceImportGridSorterByAddress(SortDirection.Ascending);
    }
}
