/*
 * Offers the data provider's tags as auto-completion entries when the scope includes tags and a
 * controller target is set. Only valid level-1 input whose first part is not an array access is
 * considered. Each tag must pass the base class's name filter and a data type filter. Each hit
 * becomes a block solution built from the BL provider's Variable object for that tag.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Collection;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Data;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Contributors
{
    internal class TagContributor : ContributorBase
    {
        #region construction

        public TagContributor(ITargetBlDataProvider bldataProvider)
        {
            m_BldataProvider = bldataProvider ?? throw new ArgumentNullException("Target-BL configuration not available");
        }

        #endregion

        #region fields

        private readonly ITargetBlDataProvider m_BldataProvider;

        #endregion

        #region base overrides

        protected override bool IsResponsible
        {
            get
            {
                if (!Context.Scope.HasFlag(SearchKind.Tag))
                {
                    return false;
                }

                if (Context.ControllerTarget is null)
                {
                    return false;
                }

                return true;
            }
        }

        protected override bool Filter(AutoCompletionInput input)
        {
            // The level is tested before validity here, the reverse of DataBlockContributor. Both
            // orders return false for invalid input and for any level other than 1.
            return input.Symbolic.Level == 1 && FilterByNameForTag(input.Symbolic);
        }

        #endregion

        #region internals

        private bool FilterByNameForTag(SymbolicInfo symbolic)
        {
            if (!symbolic.IsValid)
            {
                return false;
            }

            if (symbolic.Parts.First.IsArrayAccess)
            {
                return false;
            }

            // The array holds one behaviour, so Or combines only this single ForFilter(true)
            // filter.
            var dataTypeFilter = AutoCompletionFilter.Or(new IFilterBehaviour[] { FilterBehaviour.ForFilter(true).Build() }.Select(b => b.Filter));

            var nameFilter = GetNameFilter(symbolic.Parts.First, Context.ListMode);

            // A tag must pass both filters. An empty result leaves Solutions unchanged and reports
            // no match.
            IDataCollection<IBrowsable> tags = DataContainer.From(Context.GetDataProvider().Tags).Where(nameFilter).Where(dataTypeFilter).Select();

            if (tags.Count == 0)
            {
                return false;
            }

            Solutions = SolutionCollection.FromDataCollection(tags, CreateSolution());

            return true;
        }

        private Func<IBrowsable, ISolution> CreateSolution()
        {
            // Each tag is resolved through the BL provider as a Variable object before it is
            // wrapped as a solution.
            return tag => new BlockSolution(new DataAccess(m_BldataProvider.GetObject(tag, ObjectType.Variable)));
        }

        #endregion
    }
}
