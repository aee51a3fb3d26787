using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport
{
    /// <summary>
    ///     TraceImportGridToolTips
    /// </summary>
    internal class TraceImportGridToolTips : AbstractToolTipSupport
    {
        /// <summary>
        ///     Called when [create body tool tip information].
        /// </summary>
        /// <param name="body">The body.</param>
        /// <param name="e">The <see cref="GridToolTipInfoEventArgs" /> instance containing the event data.</param>
        protected override ToolTipInfo OnCreateBodyToolTipInfo(IGrid body, GridToolTipInfoEventArgs e)
        {
            // The tooltip text is the column identifier itself, cast to a MultiLanguageString, not
            // looked up as a resource; OnSensitiveGridParts limits tooltips to GridParts.Header.
            return new ToolTipInfo((MultiLanguageString)e.Cell.ColumnIdentifier);
        }

        /// <summary>
        ///     Called when [create column header tool tip information].
        /// </summary>
        /// <param name="columnHeader">The column header.</param>
        /// <param name="e">The <see cref="GridToolTipInfoEventArgs" /> instance containing the event data.</param>
        protected override ToolTipInfo OnCreateColumnHeaderToolTipInfo(IGridColumnHeader columnHeader,
            GridToolTipInfoEventArgs e)
        {
            // The column header shows the same identifier text as body cells.
            return new ToolTipInfo((MultiLanguageString)e.Cell.ColumnIdentifier);
        }

        /// <summary>
        ///     Called when [create row header tool tip information].
        /// </summary>
        /// <param name="rowHeader">The row header.</param>
        /// <param name="e">The <see cref="GridToolTipInfoEventArgs" /> instance containing the event data.</param>
        protected override ToolTipInfo OnCreateRowHeaderToolTipInfo(IGridRowHeader rowHeader,
            GridToolTipInfoEventArgs e)
        {
            // Row header cells also show the column identifier rather than row data.
            return new ToolTipInfo((MultiLanguageString)e.Cell.ColumnIdentifier);
        }

        /// <summary>
        ///     Called when [sensitive grid parts].
        /// </summary>
        /// <value>The on sensitive grid parts.</value>
        protected override GridParts OnSensitiveGridParts =>
            GridParts.Header;
    }
}
