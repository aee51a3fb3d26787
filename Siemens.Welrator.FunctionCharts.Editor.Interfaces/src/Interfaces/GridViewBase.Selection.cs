using System;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    public abstract partial class GridViewBase
    {
        /// <summary>
        /// EDITOR
        /// The rows selected in the grid become the view's selection; with no row selected the payload is
        /// selected again.
        /// </summary>
        private void m_GridSelectionProvider_DelayedSelectionChanged(object sender, EventArgs e)
        {
            LocalSelectionProvider gridSelection = (LocalSelectionProvider)sender;
            if (gridSelection.Count > 0)
            {
                SelectionProvider.SetSelection(gridSelection.PrimarySelection, PayloadObject, gridSelection.GetSelectedComponents());
            }
            else
            {
                SelectionProvider.Clear();
                InitLocalSelection(PayloadObject);
            }
        }
    }
}
