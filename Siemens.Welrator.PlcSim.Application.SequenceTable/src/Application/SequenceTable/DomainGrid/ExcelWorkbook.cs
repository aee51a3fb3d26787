/*
 * Plain in-memory model of a spreadsheet: a workbook maps sheet names to sheets, each sheet holds
 * rows, and each row holds its cell texts in order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    public class ExcelRow
    {
        public List<string> Cells = new List<string>();

        /// <summary>
        /// A row counts as empty when its cell list is null, has no cells, or every cell is null or
        /// "".
        /// </summary>
        public bool IsEmpty()
        {
            return Cells == null || Cells.Count == 0 || Cells.All(string.IsNullOrEmpty);
        }
    }

    public class ExcelSheet
    {
        public List<ExcelRow> Rows = new List<ExcelRow>();
    }

    public class ExcelWorkbook
    {
        public Dictionary<string, ExcelSheet> Sheets = new Dictionary<string, ExcelSheet>();
    }
}
