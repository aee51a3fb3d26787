using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Text;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Class representing the Display information for the intellisense display window
    /// </summary>
    internal class AutoCompletionDisplayInfo : IAutoCompletionDisplayInfo
    {

        /// <summary>
        /// List of Columns which needs to be displayed in the IntellisenseWindow
        /// </summary>
        readonly IList<string> m_Columns;

        /// <summary>
        /// Dictionary containing type, width and header text for each column
        /// </summary>
        readonly IDictionary<string, AutoCompleteSolutionColumn> m_ColumnInfo;

        /// <summary>
        /// Both collections start empty. Columns appear in the order Add is called.
        /// </summary>
        public AutoCompletionDisplayInfo()
        {
            m_Columns = new PEList<string>();
            m_ColumnInfo = new PEDictionary<string, AutoCompleteSolutionColumn>();
        }

        /// <summary>
        /// Add a column to the intellisense window
        /// </summary>
        /// <param name="type">Type of Column</param>
        /// <param name="name">Name of the Column</param>
        /// <param name="width">Width of the Column</param>
        public void Add(AutoCompleteSolutionColumnType type, string name, int width)
        {
            // The name goes into m_Columns before the dictionary insert. If that insert fails, the
            // two collections no longer hold the same names.
            m_Columns.Add(name);
            m_ColumnInfo.Add(name, CreateColumn(type, name, width));
        }

        #region IAutoCompletionDisplayInfo Members

        /// <summary>
        /// Get the virtual column names
        /// </summary>
        /// <returns>Columns collection</returns>
        StringCollection IAutoCompletionDisplayInfo.GetVirtualDisplayColumnNames()
        {
            // Returns a new collection on each call, so callers can change it without affecting
            // the column list.
            var results = new StringCollection();
            results.AddRange(m_Columns.ToArray());
            return results;
        }

        /// <summary>
        /// Get the column info for the given column name
        /// </summary>
        /// <param name="virtualColumnName">column name</param>
        /// <returns>Column info for the given column name</returns>
        AutoCompleteSolutionColumn IAutoCompletionDisplayInfo.GetColumn(string virtualColumnName)
        {
            // An unknown column name yields null rather than an exception.
            if (m_ColumnInfo.TryGetValue(virtualColumnName, out AutoCompleteSolutionColumn column))
                return column;

            return null;
        }

        /// <summary>
        /// Get the name associated with the given column info
        /// </summary>
        /// <param name="virtualColumnName">column info name</param>
        /// <returns>name</returns>
        string IAutoCompletionDisplayInfo.GetRealAttributeName(string virtualColumnName)
        {
            if (m_ColumnInfo.TryGetValue(virtualColumnName, out AutoCompleteSolutionColumn column))
                return column.ColumnName;

            // Also null for an unknown name.
            return null;
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Enumerates the column dictionary, not m_Columns, so items are key and column pairs.
            return m_ColumnInfo.GetEnumerator();
        }

        #endregion IEnumerable Members

        /// <summary>
        /// Creates the column.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <param name="width">The width.</param>
        /// <returns>AutoCompleteSolutionColumn.</returns>
        static AutoCompleteSolutionColumn CreateColumn(AutoCompleteSolutionColumnType type, string name, int width)
        {
            // The header text is always the column name itself.
            return new AutoCompleteSolutionColumn(name, type)
            {
                ColumnWidth = width,
                ColumnHeaderName = name
            };
        }
    }
}
