/*
 * Builds the event table's context menus by finding the row the user clicked and passing it as the
 * selection to the menu service, always under the same view id. The row header takes its row from
 * the current selection, while the body takes the cell under the mouse. Both then go through
 * CreateContextMenu, which decides which row the menu commands receive.
 */
namespace Siemens.Welrator.PlcSim.Application.EventTable.GridSupport
{
    using System.Linq;
    using Siemens.Automation.FrameApplication;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport;
    using Siemens.Automation.UI.Controls;
    using Siemens.Automation.UI.Controls.Grid;
    using Siemens.Welrator.PlcSim.Application.EventTable.Presentation;
    using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

    internal class EventTableContextMenuSupport : StandardContextMenuSupport
    {
        // Used to identify the context menu
        private const string EventTableViewId = @"EventTableEditor";

        public EventTableContextMenuSupport() : base(EventTableViewId)
        {
        }

        /// <summary>
        /// Only the row header and the body open context menus; this class gives other grid parts
        /// none.
        /// </summary>
        protected override GridParts OnSensitiveGridParts => GridParts.RowHeader | GridParts.Body;

        protected override IContextMenu OnCreateRowHeaderContextMenu(IGridRowHeader rowHeader, ContextMenuEventArgs e, IMenuService menuService)
        {
            // Uses the first selected area and the first row in it. With nothing selected the row
            // stays null, and the menu is built without a selection.
            var cellArea = rowHeader.SelectionManager.Selection.Count > 0
                ? rowHeader.SelectionManager.Selection[0]
                : null;
            var row = cellArea?.RowIdentifiers.FirstOrDefault() as IGridRow;

            return CreateContextMenu(row, menuService);
        }

        protected override IContextMenu OnCreateBodyContextMenu(IGrid body, ContextMenuEventArgs e, IMenuService menuService)
        {
            // Gets the cell below the mouse; the selection in the body is not considered.
            var hitTest = body.BaseControl.PointToClient(e.Location);
            var cell = body.HitTest(hitTest);
            // If the cell under the mouse is not backed by a grid row, row is null and the menu
            // has no selection.
            var row = cell.CellData.Content.ReferringObject as IGridRow;
            return CreateContextMenu(row, menuService);
        }

        private IContextMenu CreateContextMenu(IGridRow row, IMenuService menuService)
        {
            if (row == null)
                return menuService.CreateContextMenu(EventTableViewId, null, null);

            if (!row.IsChannelRow())
                return CreateEventRowContextMenu(row, menuService);

            return CreateChannelRowContextMenu(row, menuService);
        }

        private IContextMenu CreateChannelRowContextMenu(IGridRow row, IMenuService menuService)
        {
            // A parameter row under a channel is replaced by its ChannelParameterRow ancestor, so
            // channel commands act on the channel rather than on the single parameter.
            if (row is EventParameterRow)
                row = row.GetAncestorOfType<ChannelParameterRow>();

            return menuService.CreateContextMenu(EventTableViewId, new object[] { row }, null);
        }

        private IContextMenu CreateEventRowContextMenu(IGridRow row, IMenuService menuService)
        {
            return menuService.CreateContextMenu(EventTableViewId, new[] { row }, null);
        }
    }
}
