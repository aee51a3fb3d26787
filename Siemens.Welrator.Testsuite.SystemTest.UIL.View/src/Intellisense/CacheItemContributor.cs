namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
    using Siemens.Welrator.Testsuite.Common.OpcuaInjection;
    using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
    using DataAccess = Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense.DataAccess;
    using IDataAccess = Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense.IDataAccess;
    using SearchKind = Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense.SearchKind;

    /// <summary>
    /// Contributor for global message strings.
    /// </summary>
    internal class CacheItemContributor : ContributorBase
    {
        private readonly ScopeData m_ScopeData;

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheItemContributor"/> class.
        /// </summary>
        /// <param name="scope">The ScopeData instance.</param>
        internal CacheItemContributor(ScopeData scope)
        {
            this.m_ScopeData = scope;
        }

        /// <summary>
        /// Determines whether this contributor is responsible for solving a request
        /// </summary>
        protected override bool IsResponsible
        {
            get
            {
                // Responsible only when the scope includes CacheItems; otherwise Filter leaves
                // Success false.
                if (!this.Context.Scope.HasFlag(SearchKind.CacheItems))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Filters the specified input.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>true if contributor had any result</returns>
        protected override bool Filter(AutoCompletionInput input)
        {
            // Without a valid symbolic parse there is no last identifier to match against.
            if (!input.Symbolic.IsValid)
            {
                return false;
            }

            return this.FilterForCacheItems(input);
        }

        /// <summary>
        /// Filters the input symbol for Cacheitems
        /// </summary>
        /// <param name="input">The text Box Input</param>
        /// <returns>true if contributor had any result</returns>
        private bool FilterForCacheItems(AutoCompletionInput input)
        {
            // Nodes are fetched again for the current system test case on every filter call.
            var operations =
              new OpcuaDataManager().GetNodes(this.m_ScopeData.SystemTestcaseId) as List<INode>;

            // An empty node list ends with no result and keeps the previous Solutions.
            if(operations?.Count == 0)
            {
                return false;
            }

            var func = new FilteringCacheItemsUtility(input, operations);

            // Nodes sharing a DisplayName keep only the first one. The rest are sorted by
            // DisplayName, and names containing a double quote are dropped before prefix matching.
            // For example, two nodes named Speed give one entry.
            var list = func.GetNodeDataForIntellisence()
                .GroupBy(x => x.DisplayName)
                .Select(x => x.FirstOrDefault())
                .OrderBy(nodes => nodes?.DisplayName)
                .Where(node => !node.DisplayName.Contains('"'))
                .Select(node => new DataAccess(node))
                .Cast<IDataAccess>()
                .ToList()
                .Where(dataAccess => this.MatchesInput(dataAccess, input.Symbolic.Parts.Last.Identifier))
                .Select(dataAccess => new CacheItemSolution(dataAccess))
                .Cast<ISolution>()
                .ToList();

            this.Solutions = SolutionCollection.FromSolutions(list);

            // Reports success even when no node matched, so Solutions may be an empty collection.
            return true;
        }

        /// <summary>
        /// Determines whether [matches input] [the specified data].
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="inputString">The input string.</param>
        /// <returns>
        /// true, if there are global message strings, otherwise false.
        /// </returns>
        private bool MatchesInput(IDataAccess data, string inputString)
        {
            // Full-list mode offers every entry whatever the typed text.
            if (this.Context.ListMode == AutoCompletionListMode.FullList)
            {
                return true;
            }

            // Quotes are removed before the case-insensitive prefix test; for example, typed mot
            // matches Motor_1.
            string unquotedName = data.DisplayName.Replace("\"", string.Empty);
            return unquotedName.StartsWith(inputString, System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
