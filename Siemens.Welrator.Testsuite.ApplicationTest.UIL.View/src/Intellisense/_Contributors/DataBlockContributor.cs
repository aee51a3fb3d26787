/*
 * Offers data blocks as auto-completion entries. It takes part only when the search scope includes
 * data blocks and a controller target is set. For valid level-1 input whose first part is not an
 * array access, it filters the provider's data blocks by name and by data block type. Each hit
 * becomes a block solution built from the BL provider's object for that block. When nothing
 * matches, Filter returns false and leaves Solutions untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Collection;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Siemens.Welrator.Testsuite.Common.SplInjection;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Data;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Contributors
{
    internal class DataBlockContributor : ContributorBase
    {
        #region fields

        private readonly ITargetBlDataProvider m_BldataProvider;
        /// <summary>
        /// All DatablockType values except Undef, computed once. GetDefaultTypes turns each value
        /// into one type filter.
        /// </summary>
        private readonly DatablockType[] m_DefaultTypes;

        #endregion

        #region construction

        public DataBlockContributor(ITargetBlDataProvider bldataProvider)
        {
            m_BldataProvider = bldataProvider ?? throw new ArgumentNullException("Target-BL configuration not available");
            // Every data block kind is offered.
            m_DefaultTypes = ((DatablockType[])Enum.GetValues(typeof(DatablockType))).Where(type => type != DatablockType.Undef).ToArray();
        }

        #endregion

        #region base overrides

        protected override bool IsResponsible
        {
            get
            {
                if (!Context.Scope.HasFlag(SearchKind.DataBlock))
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
            if (!input.Symbolic.IsValid)
            {
                return false;
            }

            // Only input at symbolic level 1 is completed. Any other level returns false before
            // the data blocks are searched.
            return input.Symbolic.Level == 1 && FilterForDataBlocks(input.Symbolic);
        }

        #endregion

        #region internals

        private bool FilterForDataBlocks(SymbolicInfo symbolic)
        {
            if (symbolic.Parts.First.IsArrayAccess)
            {
                return false;
            }

            var filter = new List<IFilterBehaviour>();
            filter.AddRange(GetDefaultTypes());
            // The type filters are OR-combined, so a block passes if it matches any listed type.
            var asFilter = AutoCompletionFilter.Or(filter.Select(b => b.Filter));
            // The base class builds the name filter from the first part and the current list mode.
            var nameFilter = GetNameFilter(symbolic.Parts.First, Context.ListMode);

            // A block must pass both the name filter and the type filter to be offered.
            IDataCollection<IBrowsable> dataBlocks = DataContainer.From(Context.GetDataProvider().DataBlocks).Where(nameFilter).Where(asFilter).Select();

            if (dataBlocks.Count == 0)
            {
                return false;
            }

            Solutions = SolutionCollection.FromDataCollection(dataBlocks, CreateSolution());

            return true;
        }

        private IEnumerable<IFilterBehaviour> GetDefaultTypes() => m_DefaultTypes.Select(defaultType => FilterBehaviour.DataBlock(defaultType).Build());

        private Func<IBrowsable, ISolution> CreateSolution()
        {
            // SolutionCollection calls this factory for each matching block. The block is resolved
            // through the BL provider as a DataBlock object and wrapped for access.
            return block => new BlockSolution(new DataAccess(m_BldataProvider.GetObject(block, ObjectType.DataBlock)));
        }

        #endregion
    }
}
