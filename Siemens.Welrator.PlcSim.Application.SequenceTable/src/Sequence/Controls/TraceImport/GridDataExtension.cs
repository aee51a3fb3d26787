/*
 * Lazily yields each row of the grid view data by index, rereading the row count on every step.
 */
using System.Collections.Generic;

using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.TraceImport
{

    public static class GridDataExtension
    {
        public static IEnumerable<object> GetRows(this IViewData data)
        {
            for (int i = 0; i < data.GetRowCount(); ++i)
            {
                yield return data.RowFromIndex(i);
            }
        }
    }
}
