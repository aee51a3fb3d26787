/*
 * Base for grids that expose their rows, view data and selection through one object. Initialize
 * must run first: it stores the view data and selection provider and forwards the provider's
 * selection changes to the parameterless SelectionChanged event. FirstRow, SelectionCount and the
 * selection methods use those stored objects. Subclasses supply the row collection and the row
 * insertion that pasting uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    public abstract class PlcSimGrid
    {
        public abstract StandardBrowsableCollection Rows { get; }

        public IViewData ViewData;

        private GridSelectionProvider SelectionProvider;

        public IGridRow FirstRow => ViewData.RowFromIndex(0) as IGridRow;
        public int SelectionCount => SelectionProvider.SelectionCount;

        public event Action SelectionChanged;

        public virtual void Initialize(IViewData viewData, GridSelectionProvider selectionProvider)
        {
            ViewData = viewData;
            SelectionProvider = selectionProvider;
            // Each Initialize call adds another forwarding handler to the given provider.
            SelectionProvider.SelectionChanged += (sender, args) => SelectionChanged?.Invoke();
        }

        public void ExpandRow(IGridRow row, RowExpandMode expandMode = RowExpandMode.None)
        {
            ViewData.ExpandRow(row);
            // With None only this row is expanded; any other mode recurses depth-first through
            // every descendant.
            if (expandMode == RowExpandMode.None)
            {
                return;
            }

            foreach (IGridRow child in row.Children)
            {
                ExpandRow(child, expandMode);
            }
        }

        public void ClearSelection()
        {
            SelectionProvider.Clear();
        }

        public IEnumerable<IGridRow> GetSelectedRows()
        {
            return SelectionProvider.GetSelectedComponents().OfType<IGridRow>();
        }

        public IEnumerable<T> GetSelectedRowsOfType<T>() where T : class
        {
            // Maps each selected row to itself or its nearest T ancestor, so selecting two
            // children of the same T row yields that row once.
            return GetSelectedRows()
                .Select(row => row.GetAncestorOfType<T>())
                .Where(row => row != null)
                .Distinct();
        }

        public abstract void PasteRows(int index, ICoreObject[] rows);
    }
}
