/*
 * Completes the members of an interface for the current controller target. It takes part only when
 * the scope equals the interface search kind and a target is set. For valid input, it points the
 * test case provider at the target and asks for a navigator over the typed parts. It then lists
 * the navigator's children whose names start with the last part's identifier, or all of them in
 * full-list mode. Each hit becomes a block solution that records whether the member is an array,
 * and the results are sorted before they are published.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense._InterfaceMember;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Contributors
{
    internal class InterfaceContributor : ContributorBase
    {
        #region construction

        public InterfaceContributor(ITargetDataProvider targetDataProvider)
        {  
            if (targetDataProvider is null)
            {
                throw new ArgumentNullException("Target configuration not available");
            }
            ITestcaseProvider oPl = targetDataProvider.GetApplicationTestProvider();
            // A target without an application test provider is rejected here, so Filter uses
            // m_AtfPRovider without a null check.
            m_AtfPRovider = oPl ?? throw new InvalidDataException("ATF configuration not available");
        }

        #endregion

        #region fields

        private readonly ITestcaseProvider m_AtfPRovider;

        #endregion

        #region ContributorBase overrides

        protected override bool IsResponsible
        {
            get
            {
                if (Context.ControllerTarget is null)
                {
                    return false;
                }

                // Equals requires the scope to be exactly Interface, whereas the other
                // contributors test their kind with HasFlag.
                if (Context.Scope.Equals(SearchKind.Interface))
                {
                    return true;
                }

                return false;
            }
        }

        protected sealed override bool Filter(AutoCompletionInput input)
        {
            if (!input.Symbolic.IsValid)
            {
                return false;
            }
            // The target is set on every call because the provider instance is kept across calls,
            // while the context's target can change between them.
            m_AtfPRovider.SetTarget(Context.ControllerTarget);
            IInterfaceNavigator navigator = m_AtfPRovider.GetInterfaceNavigator(input.Symbolic.Parts);

            if (navigator is null)
            {
                return false;
            }

            // All parts were passed to locate the navigator; only the last part is used to match
            // member names.
            Part last = input.Symbolic.Parts.Last;

            // The result is materialised once, so the empty check and the solution collection use
            // the same list.
            IList<ISolution> matches = FilterMember(navigator, last).ConvertToList();

            if (matches.Count == 0)
            {
                return false;
            }

            Solutions = SolutionCollection.FromSolutions(matches);

            return true;
        }

        private IEnumerable<ISolution> GetInterfaceMember(IEnumerable<ITiaObject> children, string identifier)
        {
            if (children is null)
            {
                yield break;
            }

            foreach (ITiaObject interfaceMember in children)
            {
                if (!IsNameMatch(interfaceMember, identifier))
                {
                    continue;
                }

                // The IsArray attribute value is cast to bool, so every child must carry that
                // attribute as a boolean. Both branches yield a solution; only the isArray flag
                // differs.
                if ((bool)interfaceMember.GetAttribute("IsArray").Value)
                {
                    IDataAccess dataAccess = new DataAccess(interfaceMember, isArray: true);
                    yield return new BlockSolution(dataAccess);
                    continue;
                }
                else
                {
                    IDataAccess dataAccess = new DataAccess(interfaceMember, isArray: false);
                    yield return new BlockSolution(dataAccess);
                }
            }
        }

        private bool IsNameMatch(ITiaObject interfaceMember, string identifier)
        {
            // In full-list mode every child is offered, whatever was typed.
            if (Context.ListMode == AutoCompletionListMode.FullList)
            {
                return true;
            }

            // A case-insensitive prefix match under the invariant culture. For example, identifier
            // "sp" matches "Speed" and "SPEED_MAX" but not "MaxSpeed".
            if (interfaceMember.Name.StartsWith(identifier, System.StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        private IEnumerable<ISolution> FilterMember(IInterfaceNavigator navigator, Part last)
        {
            if (navigator is null)
            {
                yield break;
            }
            // Matches are ordered with NaturalOrderSolutionComparer before they are yielded.
            var members = GetInterfaceMember(navigator.Children, last.Identifier).OrderBy(b => b, NaturalOrderSolutionComparer.Instance);
            foreach (ISolution member in members)
            {
                yield return member;
            }
        }

        #endregion
    }
}
