/*
 * Offers the context's keywords as auto-completion entries when the scope includes keywords and a
 * keyword list exists. A named keyword appears unconditionally in full-list mode. Otherwise it
 * must start with the typed text, compared case-insensitively after surrounding double quotes are
 * removed. Matches are wrapped as keyword solutions and sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.Services.Utility;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Contributors
{
    internal class KeywordContributor : ContributorBase
    {
        #region base override

        protected override bool IsResponsible
        {
            get
            {
                if (!Context.Scope.HasFlag(SearchKind.Keyword))
                {
                    return false;
                }
                if (Context.Keywords is null)
                {
                    return false;
                }

                return true;
            }
        }

        protected override bool Filter(AutoCompletionInput input)
        {
            IList<ISolution> solutions = Context.Keywords.Where(keyword => MatchesInput(keyword, input)).Select(keyword => new KeywordSolution(keyword)).OrderBy(b => b, NaturalOrderSolutionComparer.Instance).Cast<ISolution>().ConvertToList();
            if (solutions.Count == 0)
            {
                return false;
            }
            Solutions = SolutionCollection.FromSolutions(solutions);
            return true;
        }

        private bool MatchesInput(IDataAccess keyword, AutoCompletionInput input)
        {
            // A keyword without a name is never offered, even in full-list mode.
            if (keyword.Name == null)
            {
                return false;
            }

            if (Context.ListMode == AutoCompletionListMode.FullList)
            {
                return true;
            }

            // Only leading and trailing quotes are removed. For example, input "mo with a leading
            // quote becomes mo and matches a keyword named Mode.
            string trimmedInput = input.Text.Trim(new[] { '"' });
            return keyword.Name.StartsWith(trimmedInput, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion
    }
}
