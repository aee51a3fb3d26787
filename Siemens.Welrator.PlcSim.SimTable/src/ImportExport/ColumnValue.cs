/*
 * Immutable pair of a column name and one cell's text, produced by the worksheet mappers during
 * import.
 */
namespace Siemens.Welrator.PlcSim.SimTable.ImportExport
{
    public class ColumnValue
    {
        public ColumnValue(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }
}
