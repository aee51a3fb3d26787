/*
 * Reads worksheet rows as cell text, maps property names to columns and turns cells into column
 * values.
 */
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.SimTable.ImportExport
{
    public interface IWorksheetMapper
    {
        IEnumerable<IReadOnlyList<string>> GetRows();
        string GetMappedColumn(string property);
        IEnumerable<ColumnValue> GetColumnValues(IEnumerable<string> cellValues);
    }
}
