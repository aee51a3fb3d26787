/*
 * Reads a worksheet already laid out in simulation-table column order: every row is data, property
 * names map to themselves, and cells pair by position with the fixed SimTableIds column list.
 */
namespace Siemens.Welrator.PlcSim.SimTable.ImportExport
{
    using System.Collections.Generic;
    using System.Linq;

    internal class SimTableWorksheetMapper : IWorksheetMapper
    {
        private readonly Worksheet Worksheet;

        public SimTableWorksheetMapper(Worksheet worksheet)
        {
            this.Worksheet = worksheet;
        }

        public IEnumerable<IReadOnlyList<string>> GetRows()
        {
            return this.Worksheet.Content;
        }

        public string GetMappedColumn(string property)
        {
            return property;
        }

        public IEnumerable<ColumnValue> GetColumnValues(IEnumerable<string> cellValues)
        {
            // Zip stops at the shorter sequence, so cells beyond the last known column are dropped
            // and a short row yields fewer pairs.
            return SimTableIds.Columns.Zip(cellValues, (col, value) => new ColumnValue(col, value));
        }
    }
}
