using System;

using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.Internal
{
    /// <summary>
    /// This interface provides operations for the grid control.
    /// </summary>
    internal interface IGridViewOperation
    {
        /// <summary>
        /// Expands a grid row of a given rule
        /// </summary>
        /// <param name="ruleBrowsable">The rule data object</param>
        /// <param name="selectCells">Represents a collection of cells in a grid control</param>
        void ExpandRow(object ruleBrowsable, string[] selectCells);

        /// <summary>
        /// Collaps a grid row of a given rule
        /// </summary>
        /// <param name="ruleBrowsable">The rule data object</param>
        /// <param name="selectCells">Represents a collection of cells in a grid control</param>
        void CollapseRow(object ruleBrowsable, string[] selectCells);

        /// <summary>
        /// Expands all grid rows
        /// </summary>
        void ExpandAllRows();

        /// <summary>
        /// Collapses all grid rows
        /// </summary>
        void CollapseAllRows();

        /// <summary>
        /// Creates a grid selection
        /// </summary>
        /// <param name="columnNames">Column names</param>
        /// <param name="browsableCollection">A collection of browsable controls</param>
        /// <param name="selectionEnabled">Whether the selection is enabled.</param>
        void CreateSelection(string[] columnNames, Object[] browsableCollection, bool selectionEnabled);

        /// <summary>
        /// Sets the given name as the name for the window hosting grid control.
        /// </summary>
        /// <param name="caption">The name to be displayed in the window hosting grid control.</param>
        void SetPaletteCaption(string caption);
    }
}
