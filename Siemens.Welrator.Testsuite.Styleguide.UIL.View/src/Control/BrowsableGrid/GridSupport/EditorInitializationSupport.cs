/*
 * Sets the grid's layout: it hides the row header, sets standard view mode on both the grid and
 * its body, and assigns the fixed accessible name.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport {
    using System;

    using Siemens.Automation.FrameApplication.BrowsableGridSupport;
    using Siemens.Automation.UI.Controls.Grid;

    internal class EditorInitializationSupport : AbstractInitializationSupport {
        /// <summary>
        /// Name for accessibility that can be used in test scripts
        /// </summary>
        private const string s_GridAccesssibleName = "RulesetGridEditor";
        protected override void OnSetLayout(Automation.UI.Controls.Grid.Grid grid) {
            if (grid == null) {
                throw new System.ArgumentNullException("grid");
            }
            grid.RowHeader.RowHeaderVisible = false;
            grid.GridViewMode = ViewMode.Standard;
            ((IGridStockLayout)grid.Body).GridViewMode = ViewMode.Standard;
            grid.AccessibleName = s_GridAccesssibleName;
        }
    }
}
