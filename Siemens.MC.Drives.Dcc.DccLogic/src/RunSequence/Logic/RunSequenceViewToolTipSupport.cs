using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.FormattedText.Model;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing;
using System;
using Argument = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument;


namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    /// <summary>
    /// Supplies help-linked tooltips for the Name, Type and SamplingInterval column headers, and a
    /// parameter-name tooltip for sampling interval cells. Row headers get none.
    /// </summary>
    internal class RunSequenceViewToolTipSupport : IToolTipSupport, IGridPartSensitiveSupport
    {
        public GridParts SensitiveGridParts
        {
            get
            {
                return GridParts.RowHeader
                 | GridParts.ColumnHeader
                 | GridParts.Body;
            }
        }

        /// <summary>
        /// Create the tooltip information for the ColumnHeader
        /// </summary>
        /// <param name="columnHeader">column header</param>
        /// <param name="e">event args for tooltip.</param>
        /// <returns>Tootip info created for the event args.</returns>
        public ToolTipInfo CreateColumnHeaderToolTipInfo(IGridColumnHeader columnHeader, GridToolTipInfoEventArgs e)
        {
            Argument.VerifyNotNull(e, "e");

            ToolTipInfo toolTip;
            // These identifiers must match the grid's column ids. An unknown column gets an empty
            // ToolTipInfo rather than null.
            switch (e.Cell.ColumnIdentifier)
            {
                case "Name":
                    // Each column has its own help topic id, passed unchanged to the tip provider.
                    toolTip = CreateToolTip(columnHeader, e, "oh-hlp:CTSDRBausteintooltips/2105616");
                    break;

                case "Type":
                    toolTip = CreateToolTip(columnHeader, e, "oh-hlp:CTSDRBausteintooltips/2105617");
                    break;

                case "SamplingInterval":
                    toolTip = CreateToolTip(columnHeader, e, "oh-hlp:CTSDRBausteintooltips/2105618");
                    break;

                default:
                    toolTip = new ToolTipInfo();
                    break;
            }
            return toolTip;
        }

        /// <summary>
        /// Create the tooltip information for the RowHeader
        /// </summary>
        /// <param name="rowHeader">row header</param>
        /// <param name="e">event args for tooltip.</param>
        /// <returns>Tootip info created for the event args.</returns>
        public ToolTipInfo CreateRowHeaderToolTipInfo(IGridRowHeader rowHeader, GridToolTipInfoEventArgs e)
        {
            // Null means no tooltip for row headers.
            return null;
        }

        /// <summary>
        /// Create the tooltip information for the body
        /// </summary>
        /// <param name="body">body</param>
        /// <param name="e">event args for tooltip.</param>
        /// <returns>Tootip info created for the event args.</returns>
        public ToolTipInfo CreateBodyToolTipInfo(IGrid body, GridToolTipInfoEventArgs e)
        {
            Argument.VerifyNotNull(e, "e");

            IBrowsable browsable = e.Cell.RowIdentifier as IBrowsable;
            if (browsable == null)
            {
                return null;
            }

            string columnIdentifier = e.Cell.ColumnIdentifier;

            // Only sampling interval cells of runtime group rows get a tooltip; every other body
            // cell returns null.
            if (browsable is RuntimeGroupBrowsable
                && columnIdentifier.Equals("SamplingInterval"))
            {
                ToolTipInfo toolTip = BuildToolTipInfoText(body, e.Cell);
                // The event args are filled as well as returned, as in CreateToolTip.
                e.ToolTipText = toolTip.ToolTipStandardText;
                e.FixedFormattedTipInfo = toolTip.CascadedTipInfo;
                return toolTip;
            }

            return null;
        }

        /// <summary>
        /// Build the ToolTipInfo for the cell.
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <param name="cellIdentifier">The cell identifier.</param>
        /// <returns>Information built for the cell.</returns>
        private ToolTipInfo BuildToolTipInfoText(IGrid grid, CellIdentifier cellIdentifier)
        {
            Cell cell = grid.Cells[cellIdentifier.ColumnIdentifier, cellIdentifier.RowIdentifier];
            // Any missing link from the cell to its property adapter gives an empty tooltip rather
            // than an exception.
            if (cell == null || cell.CellData == null || cell.CellData.Content == null || cell.CellData.Content.PropertyAdapter == null)
            {
                return new ToolTipInfo();
            }

            if (cellIdentifier.RowIdentifier is RuntimeGroupBrowsable runtimeGroup)
            {
                return new ToolTipInfo((MultiLanguageString)runtimeGroup.GetFullRuntimeGroupParameterName());
            }

            // For all other cases return an empty tool tip.
            return new ToolTipInfo();
        }


        private ToolTipInfo CreateToolTip(IGridColumnHeader columnHeader, GridToolTipInfoEventArgs e, string helpId)
        {
            ToolTipInfo toolTip = new ToolTipInfo();

            // The header text is read from row 0 of the header cells for this column; that cell,
            // its data and its content must exist.
            toolTip.ToolTipStandardText = (MultiLanguageString)columnHeader.Cells[e.Cell.ColumnIdentifier,
                0].CellData.Content.ReadAttribute().ToString();

            TipInfo topicTipInfo = null;
            // The result of TryResolve is not checked; CascadedTipInfo takes whatever the provider
            // puts in the out value.
            TipInfoProviderFactory.Create().TryResolve(
                helpId, null, out topicTipInfo);

            toolTip.CascadedTipInfo = topicTipInfo;

            e.ToolTipText = toolTip.ToolTipStandardText;
            e.FixedFormattedTipInfo = toolTip.CascadedTipInfo;

            return toolTip;
        }
    }
}
