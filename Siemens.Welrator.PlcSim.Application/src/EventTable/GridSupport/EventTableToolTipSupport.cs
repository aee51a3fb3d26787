/*
 * Supplies tooltips for the event table body, showing a row's error message when the mouse rests
 * on its info column.
 */
namespace Siemens.Welrator.PlcSim.Application.EventTable.GridSupport
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport;
    using Siemens.Automation.UI.Controls;
    using Siemens.Automation.UI.Controls.Grid;
    using Siemens.Welrator.PlcSim.Application.EventTable.Adapters;
    using Siemens.Welrator.PlcSim.Application.EventTable.Presentation;

    internal class EventTableToolTipSupport : StandardToolTipSupport
    {
        protected override GridParts OnRequiredForGridParts => GridParts.Body;

        protected override ToolTipInfo OnCreateBodyToolTipInfo(IGrid body, GridToolTipInfoEventArgs e)
        {
            // Other columns, non-event rows, and info cells whose InfoAdapter has no error message
            // all return null, meaning no tooltip is shown.
            if (e.Cell.ColumnIdentifier != "EventTable.InfoColumn")
                return null;

            var row = e.Cell.RowIdentifier as EventGridRow;
            if (row == null)
                return null;

            var infoAdapter = row.GetCell("EventTable.InfoColumn")?.PropertyAdapter as InfoAdapter;
            if (infoAdapter?.ErrorMessage != null)
                return new ToolTipInfo(infoAdapter.ErrorMessage);

            return null;
        }
    }
}
