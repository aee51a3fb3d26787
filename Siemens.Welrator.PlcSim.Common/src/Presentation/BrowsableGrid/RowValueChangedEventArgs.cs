/*
 * Immutable event data naming the column and row of a changed value, together with the new value.
 */
using System;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    public class RowValueChangedEventArgs : EventArgs
    {
        public string ColumnId { get; }
        public string RowId { get; }
        public object Value { get; }

        public RowValueChangedEventArgs(string columnId, string rowId, object value)
        {
            ColumnId = columnId;
            RowId = rowId;
            Value = value;
        }
    }
}
