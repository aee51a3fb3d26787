/*
 * Describes the autocomplete list as a single text column called "Name", whose virtual name is
 * also the real attribute name. This matches the single "Name" property that
 * TagAutoCompleteSolution places in its display data.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tags
{
    internal class TagAutoCompleteDisplayInfo : IAutoCompletionDisplayInfo
    {
        private readonly StringCollection ColumnNames;
        private readonly Dictionary<string, AutoCompleteSolutionColumn> ColumnsByName;

        public TagAutoCompleteDisplayInfo()
        {
            var displayColumns = new List<AutoCompleteSolutionColumn>
            {
                new AutoCompleteSolutionColumn("Name", AutoCompleteSolutionColumnType.Text)
            };
            // Column names are dictionary keys, so each column must have a distinct name.
            ColumnsByName = displayColumns.ToDictionary(c => c.ColumnName);
            ColumnNames = new StringCollection();
            ColumnNames.AddRange(ColumnsByName.Keys.ToArray());
        }

        public StringCollection GetVirtualDisplayColumnNames()
        {
            return ColumnNames;
        }

        public AutoCompleteSolutionColumn GetColumn(string virtualColumnName)
        {
            // Names other than "Name" throw KeyNotFoundException.
            return ColumnsByName[virtualColumnName];
        }

        public string GetRealAttributeName(string virtualColumnName)
        {
            return virtualColumnName;
        }
    }
}
