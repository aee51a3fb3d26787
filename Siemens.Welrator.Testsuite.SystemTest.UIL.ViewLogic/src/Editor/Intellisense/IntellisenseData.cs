/*
 * Carries what a context wants searched: a SearchKind scope, which contexts combine as flags such
 * as Keywords | CacheItems, and a list of candidate items. The one-argument constructor supplies
 * an empty list, so Keywords is not null there. The two-argument constructor stores the caller's
 * list reference as it is.
 */
#region Namespaces

using System.Collections.Generic;

#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    internal class IntellisenseData
    {
        #region Ctors

        internal IntellisenseData(SearchKind searchKind)
        {
            Scope = searchKind;
            Keywords = new List<IDataAccess>();
        }

        internal IntellisenseData(SearchKind searchKind, IList<IDataAccess> keywords)
        {
            Scope = searchKind;
            Keywords = keywords;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the scope of the search process.
        /// </summary>
        internal SearchKind Scope { get; }

        /// <summary>
        /// Gets the keyword list.
        /// </summary>
        internal IList<IDataAccess> Keywords { get; }

        #endregion
    }
}
