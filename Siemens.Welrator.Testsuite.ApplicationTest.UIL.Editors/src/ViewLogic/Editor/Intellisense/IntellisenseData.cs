using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense
{
    /// <summary>
    /// Result of a completion context: the search kind to run and its candidate entries.
    /// </summary>
    internal class IntellisenseData
    {
        internal IntellisenseData(SearchKind searchKind) : this(searchKind, new List<IDataAccess>())
        {
        }

        internal IntellisenseData(SearchKind searchKind, IList<IDataAccess> keywords)
        {
            Scope = searchKind;
            Keywords = keywords;
        }

        internal SearchKind Scope { get; }

        internal IList<IDataAccess> Keywords { get; }
    }
}
