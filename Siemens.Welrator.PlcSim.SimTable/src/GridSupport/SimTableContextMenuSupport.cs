/*
 * Builds the grid body's context menu from the menu service's SimTableEditor menu, and passes the
 * row under the mouse as the only command object.
 */
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.SimTable.GridSupport
{
    internal class SimTableContextMenuSupport : StandardContextMenuSupport
    {
        public SimTableContextMenuSupport() : base("SimTableEditor")
        {}

        protected override GridParts OnSensitiveGridParts
        {
            get { return GridParts.Body; }
        }

        protected override Automation.UI.Controls.IContextMenu OnCreateBodyContextMenu(Automation.UI.Controls.Grid.IGrid body,
            Automation.UI.Controls.ContextMenuEventArgs e, Automation.FrameApplication.IMenuService menuService)
        {
            // The screen location is converted to control coordinates for the hit test; gridRow is
            // null when the hit cell does not refer to an IGridRow, and that null is still passed
            // on.
            IGridRow gridRow = body.HitTest(body.BaseControl.PointToClient(e.Location)).CellData.Content.ReferringObject as IGridRow;
            return menuService.CreateContextMenu("SimTableEditor", 
                new object[] { gridRow });
        }
    }
}
