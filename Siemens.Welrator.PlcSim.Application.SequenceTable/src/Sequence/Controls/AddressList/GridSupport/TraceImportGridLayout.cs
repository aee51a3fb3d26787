/*
 * Sets up the trace import grid when the framework asks for initialization. The grid fills its
 * parent, selects one column at a time, shows separators, and gets its three columns in the order
 * checkbox, tag name, address. The checkbox column header holds a checkbox that starts checked.
 * Clicking it writes the header state into the checkbox cell of every TraceItem row.
 * TraceImportGridCustomization resolves this class from the container, so the container supplies
 * the header checkbox helper.
 */
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.DataBinding;
using SelectionMode = Siemens.Automation.UI.Controls.Grid.SelectionMode;
using Siemens.Automation.Basics;
using System.Windows.Forms;
using System.Drawing;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport
{
    /// <summary>
    ///     TraceGridLayout guide the layout of grid, which used to show raw item data(name, address, value).
    /// </summary>
    internal class TraceImportGridLayout : IInitializationSupport
    {
        /// <summary>
        /// Shared helper that sets the header checkbox state once the checkbox column exists.
        /// </summary>
        private readonly TraceImportGridColumnHeaderCheckbox HeaderCheckbox;
        /// <summary>
        ///     The constructor.
        /// </summary>
        /// <param name="headerCheckbox">the checkbox in the column header.</param>
        public TraceImportGridLayout(
            TraceImportGridColumnHeaderCheckbox headerCheckbox)
        {
            this.RegisterSingleton();
            HeaderCheckbox = headerCheckbox;
        }

        #region IInitializationSupport Members

        /// <summary>
        ///     Set layout for grid.
        /// </summary>
        public void SetLayout(Grid grid)
        {
            // A null grid is ignored and nothing is configured.
            if (null == grid)
            {
                return;
            }

            grid.BaseControl.Location = new System.Drawing.Point(0, 0);
            grid.BaseControl.Dock = DockStyle.Fill;

            grid.SelectionManager.SelectionMode = SelectionMode.SingleColumn;
            var gridBody = grid.Body;
            gridBody.GridViewMode = ViewMode.Horizontal;
            var gridLayout = gridBody.GridLayout;
            gridLayout.ShowColumnGroupSeparators = true;
            gridLayout.WholeHorizontalRoom = true;

            gridLayout.ShowColumnGroupSeparators = true;
            gridLayout.VerticalSeparatorsVisible = true;
            gridLayout.HorizontalSeparatorsVisible = true;
            gridLayout.WholeHorizontalRoom = true;
            // The order of these three calls fixes the left-to-right order of the columns.
            AddCheckboxColumn(grid, gridBody, grid.ColumnHeader);
            AddTagNameColumn(gridBody, grid.ColumnHeader);
            AddAddressColumn(gridBody, grid.ColumnHeader);
        }


        #endregion

        #region Set columns.

        private void AddAddressColumn(IGrid body, IGridColumnHeader columnHeader)
        {
            body.AddColumn(new StringCellPainter(), null, ColumnIdent.AddressColumn, null);
            columnHeader.Columns[ColumnIdent.AddressColumn].AutoSize = true;
            columnHeader.Columns[ColumnIdent.AddressColumn].Width = 70;
        }

        private void AddTagNameColumn(IGrid body, IGridColumnHeader columnHeader)
        {
            body.AddColumn(new StringCellPainter(), null, ColumnIdent.TagNameColumn, null);
            columnHeader.Columns[ColumnIdent.TagNameColumn].AutoSize = true;
            columnHeader.Columns[ColumnIdent.TagNameColumn].Width = 120;
        }

        /// <summary>
        ///     Add checkbox column to grid.
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <param name="body">Body part of grid.</param>
        /// <param name="columnHeader">Header part of grid.</param>
        private void AddCheckboxColumn(Grid grid, IGrid body, IGridColumnHeader columnHeader)
        {
            // Cells start as CheckState.Checked with the box centered, and the header checkbox is
            // set to Checked below to match.
            body.AddColumn(new CheckBoxCellPainter { CheckBoxAlignment = Alignment.MiddleCenter, CheckedState = CheckState.Checked }, null, ColumnIdent.CheckBoxColumn, null);
            columnHeader.Columns[ColumnIdent.CheckBoxColumn].ShowCheckBoxInColumnHeader = true;
            columnHeader.Columns[ColumnIdent.CheckBoxColumn].Width = 21;
            columnHeader.Columns[ColumnIdent.CheckBoxColumn].AllowResize = false;
            // Set looks up the checkbox column in the column header, so it can only run after the
            // AddColumn call above.
            HeaderCheckbox.Set(grid, CheckState.Checked);
            // The empty caption leaves the checkbox column header without text beside its
            // checkbox.
            columnHeader.CaptionItems[ColumnIdent.CheckBoxColumn, 0].Content.WriteAttribute(string.Empty);
            columnHeader.ColumnHeaderCheckBoxClick += (sender, e) =>
            {
                var gridData = body.GridData;
                // Area data covering all columns and all rows is fetched once before the loop,
                // then indexed by column id and row object.
                var areaData = gridData.RetrieveAreaData(new AreaDescription(AreaDescription.AllColumns, (object[])AreaDescription.AllRows));
                for (var rowIndex = 0; rowIndex < gridData.GetRowCount(); rowIndex++)
                {
                    var row = gridData.RowFromIndex(rowIndex);
                    // Rows that are not TraceItem objects keep their cell value.
                    if (row is TraceItem)
                    {
                        // Checked writes true, while Unchecked and Indeterminate both write false.
                        areaData[ColumnIdent.CheckBoxColumn, row].Content.WriteAttribute(e.CheckBoxState == CheckState.Checked);
                    }
                }
            };
        }
        #endregion
    }
}
