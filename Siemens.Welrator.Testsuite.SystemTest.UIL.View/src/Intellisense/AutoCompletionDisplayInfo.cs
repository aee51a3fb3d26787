using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Determines how the information should be displayed in the IntelliSense dropdown.
    /// </summary>
    internal class AutoCompletionDisplayInfo : IAutoCompletionDisplayInfo, IEnumerable
    {
        /// <summary>
        /// m_Columns keeps the order in which columns were added, while m_ColumnInfo gives lookup
        /// by name. Add keeps the two in step.
        /// </summary>
        private readonly IList<string> m_Columns;
        private readonly IDictionary<string, AutoCompleteSolutionColumn> m_ColumnInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompletionDisplayInfo"/> class.
        /// </summary>
        public AutoCompletionDisplayInfo()
        {
            m_Columns = new PEList<string>();
            m_ColumnInfo = new PEDictionary<string, AutoCompleteSolutionColumn>();
        }

        /// <summary>
        /// Adds a displayed column to the display resources of the solution.
        /// </summary>
        /// <param name="type">The type of the column (<see cref="AutoCompleteSolutionColumnType"/>).</param>
        /// <param name="name">The (real) name of the displayed column (property in the entity in connection with type).</param>
        /// <param name="width">The width of the column.</param>
        public void Add(AutoCompleteSolutionColumnType type, string name, int width)
        {
            // Here the name serves as both the virtual and the real column name. Names must be
            // unique, because IDictionary.Add rejects a duplicate key.
            m_Columns.Add(name);
            m_ColumnInfo.Add(name, CreateColumn(type, name, width));
        }

        /// <summary>
        /// Gets a string collection of the <strong>virtual</strong> column names.
        /// </summary>
        /// <returns>List of column names.</returns>
        /// <seealso cref="IAutoCompletionDisplayInfo.GetRealAttributeName(string)"/>
        StringCollection IAutoCompletionDisplayInfo.GetVirtualDisplayColumnNames()
        {
            // Returns a new collection in the order the columns were added, so changes to it do
            // not affect this object.
            var names = new StringCollection();
            names.AddRange(m_Columns.ToArray());
            return names;
        }

        /// <summary>
        /// Gets the column info for a virtual column name.
        /// </summary>
        /// <param name="virtualColumnName">The virtual column name.
        /// As stored inside the .cs property of the <see cref="AutoCompletionListMode"/>!</param>
        /// <returns>The <see cref="AutoCompleteSolutionColumn"/> or <strong>null</strong>.</returns>
        AutoCompleteSolutionColumn IAutoCompletionDisplayInfo.GetColumn(string virtualColumnName)
        {
            AutoCompleteSolutionColumn info;
            // An unknown name yields null rather than throwing.
            if (m_ColumnInfo.TryGetValue(virtualColumnName, out info))
            {
                return info;
            }

            return null;
        }

        /// <summary>
        /// Gets the real attribute name from the virtual column name.
        /// </summary>
        /// <param name="virtualColumnName">The virtual column name.
        /// As stored inside the .cs property of the <see cref="AutoCompletionListMode"/>!</param>
        /// <returns>
        /// The real column name for the <see cref="AutoCompleteSolutionColumn.ColumnName"/>,
        /// <strong>null</strong> otherwise.
        /// </returns>
        string IAutoCompletionDisplayInfo.GetRealAttributeName(string virtualColumnName)
        {
            AutoCompleteSolutionColumn info;
            if (m_ColumnInfo.TryGetValue(virtualColumnName, out info))
            {
                return info.ColumnName;
            }

            return null;
        }

        /// <summary>
        /// Gets an enumerator over all columns with virtual names.
        /// </summary>
        /// <returns>Enumerator over all virtual names with their name and type etc.</returns>
        public IEnumerator GetEnumerator()
        {
            // This enumerates the dictionary and yields name/column pairs, not the ordered names
            // from m_Columns.
            return m_ColumnInfo.GetEnumerator();
        }

        /// <summary>
        /// Creates a column definition for the intellisense display.
        /// </summary>
        /// <param name="type">The type of the column (method, parameter etc.).</param>
        /// <param name="name">The name of the column (Property Name inside the entity).</param>
        /// <param name="width">The width of the column.</param>
        /// <returns>The column definition for display in the Intellisense dropdown.</returns>
        private static AutoCompleteSolutionColumn CreateColumn(AutoCompleteSolutionColumnType type, string name, int width)
        {
            // The header text is the column name itself, converted by the explicit
            // MultiLanguageString cast.
            return new AutoCompleteSolutionColumn(name, type)
            {
                ColumnWidth = width,
                ColumnHeaderName = (MultiLanguageString)name
            };
        }
    }
}
