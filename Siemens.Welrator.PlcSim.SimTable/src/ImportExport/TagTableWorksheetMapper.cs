/*
 * Adapts a worksheet exported from a tag table: its first row holds headers, four of which
 * translate to simulation-table column keys, and each data row's cells are paired with those
 * header texts by position.
 */
namespace Siemens.Welrator.PlcSim.SimTable.ImportExport
{
    using System.Collections.Generic;
    using System.Linq;

    using Siemens.Welrator.PlcSim.Common;

    internal class TagTableWorksheetMapper : IWorksheetMapper
    {
        /// <summary>
        /// Header lookups are exact and case-sensitive, since the dictionary uses the default
        /// string comparer.
        /// </summary>
        private readonly Dictionary<string, string> Mappings = new Dictionary<string, string>
        {
            { "Name", "SimTable.NameColumn" },
            { "Logical Address", "SimTable.AddressColumn" },
            { "Data Type", "SimTable.FormatColumn" },
            { "Comment", "SimTable.CommentColumn" },
        };

        private readonly Worksheet Worksheet;

        public TagTableWorksheetMapper(Worksheet worksheet)
        {
            this.Worksheet = worksheet;
        }

        public IEnumerable<IReadOnlyList<string>> GetRows()
        {
            // skip header row
            return this.Worksheet.Content.Skip(1);
        }

        /// <summary>
        /// Headers without an entry, such as any column beyond the four listed, yield null instead
        /// of throwing.
        /// </summary>
        public string GetMappedColumn(string property)
        {
            if (!Mappings.ContainsKey(property))
            {
                return null;
            }

            return Mappings[property];
        }

        /// <summary>
        /// Pairs carry the raw header text, not the mapped key, e.g. a "Data Type" cell becomes
        /// ColumnValue("Data Type", value); First throws on an empty worksheet.
        /// </summary>
        public IEnumerable<ColumnValue> GetColumnValues(IEnumerable<string> cellValues)
        {
            // map first row of the worksheet
            return this.Worksheet.Content.First().Zip(cellValues, (col, value) => new ColumnValue(col, value));
        }
    }
}
