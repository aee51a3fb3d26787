/*
 * Supplies tooltips for body cells: the status and modify-warning columns show the row's matching
 * message, while other columns and cells that are not rows show none.
 */
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.SimTable.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.SimTable.GridSupport
{
    internal class SimTableToolTipSupport : StandardToolTipSupport
    {
        protected override GridParts OnRequiredForGridParts
        {
            get { return GridParts.Body; }
        }

        protected override ToolTipInfo OnCreateBodyToolTipInfo(IGrid body, GridToolTipInfoEventArgs e)
        {
            SimTableGridRow row = e.Cell.RowIdentifier as SimTableGridRow;
            if (row == null)
                return null;
            // Columns other than these two map to null, and so get no tooltip.
            var message = e.Cell.ColumnIdentifier switch
            {
                "SimTable.StatusColumn" => row.StatusMessage,
                "SimTable.ModifyWarningColumn" => row.ModifyWarningMessage,
                _ => null
            };
            // A row with no message for the column also gets no tooltip.
            if (message == null)
                return null;
            return new ToolTipInfo(message);
        }
    }
}
