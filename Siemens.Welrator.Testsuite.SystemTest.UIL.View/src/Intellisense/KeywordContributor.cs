namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Welrator.Testsuite.Common.Services.Utility;
    using IDataAccess = Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense.IDataAccess;
    using SearchKind = Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense.SearchKind;

    /// <summary>
    /// Contributor for structs, arrays and fb instances.
    /// </summary>
    internal class KeywordContributor : ContributorBase
    {
        /// <summary>
        /// Gets a value indicating whether this contributor is responsible for solving a request
        /// </summary>
        protected override bool IsResponsible
        {
            get
            {
                // Needs the Keyword flag in the scope.
                if (!this.Context.Scope.HasFlag(SearchKind.Keywords))
                {
                    return false;
                }

                // Filter enumerates Keywords directly, so a null list must make the contributor
                // not responsible.
                if (this.Context.Keywords == null)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Filters the specified data.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>true, if this instance found something matching the input</returns>
        /// <exception cref="System.ArgumentNullException">context</exception>
        protected override bool Filter(AutoCompletionInput input)
        {
            // Each matching keyword becomes a KeywordSolution.
            IList<ISolution> list = this.Context.Keywords
                .Where(keyword => this.MatchesInput(keyword, input))
                .Select(keyword => new KeywordSolution(keyword))
                .Cast<ISolution>()
                .ConvertToList();

            // No match returns false and keeps the previous Solutions.
            if (list.Count == 0)
            {
                return false;
            }

            this.Solutions = SolutionCollection.FromSolutions(list);

            return true;
        }

        /// <summary>
        /// Determines whether [matches input] [the specified keyword].
        /// </summary>
        /// <param name="keyword">The keyword.</param>
        /// <param name="input">The input.</param>
        /// <returns>
        /// true, if this instance found something matching the input
        /// </returns>
        private bool MatchesInput(IDataAccess keyword, AutoCompletionInput input)
        {
            // Checked before the full-list shortcut, so keywords with a null Name are excluded in
            // both modes.
            if (keyword.Name == null)
            {
                return false;
            }

            if (this.Context.ListMode == AutoCompletionListMode.FullList)
            {
                return true;
            }

            // Only quotes at the ends of the whole text are removed. For example, a leading quote
            // plus Sta becomes Sta, which matches Start case-insensitively.
            string trimmedInput = input.Text.Trim(new char[] { '"' });
            return keyword.Name.StartsWith(trimmedInput, System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
