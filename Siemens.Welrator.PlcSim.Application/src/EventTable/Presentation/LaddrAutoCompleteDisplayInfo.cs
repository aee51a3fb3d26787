/*
 * Describes how logical address suggestions are laid out: a single "Name" column of caption type.
 * The column name list is taken from the dictionary keys. Virtual column names are returned
 * unchanged as real attribute names.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    internal class LaddrAutoCompleteDisplayInfo : IAutoCompletionDisplayInfo
    {
        private readonly StringCollection ColumnNames;
        private readonly Dictionary<string, AutoCompleteSolutionColumn> ColumnsByName;

        public LaddrAutoCompleteDisplayInfo()
        {
            var columns = new List<AutoCompleteSolutionColumn>()
            {
                new AutoCompleteSolutionColumn("Name", AutoCompleteSolutionColumnType.Type_NameCaption),
            };

            // ToDictionary would throw on a repeated column name, so each column needs a distinct
            // name.
            ColumnsByName = columns.ToDictionary(c => c.ColumnName);
            ColumnNames = new StringCollection();
            ColumnNames.AddRange(ColumnsByName.Keys.ToArray());
        }


        public StringCollection GetVirtualDisplayColumnNames() => ColumnNames;


        /// <summary>
        /// Throws KeyNotFoundException for any name other than "Name".
        /// </summary>
        public AutoCompleteSolutionColumn GetColumn(string virtualColumnName) => ColumnsByName[virtualColumnName];
        

        public string GetRealAttributeName(string virtualColumnName) => virtualColumnName;
    }
}
