/*
 * Holds one AutoCompletionFilter as a filter behaviour and offers builders that create such
 * behaviours, either from a ready filter or from a data block type.
 */
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters.Builder;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    /// <summary>
    /// Filter behaviour described by a single auto-completion filter.
    /// </summary>
    public class FilterBehaviour : IFilterBehaviour
    {
        private readonly AutoCompletionFilter m_Filter;

        public AutoCompletionFilter Filter => m_Filter;

        public FilterBehaviour(AutoCompletionFilter filter)
        {
            m_Filter = filter;
        }

        public static IFilterBehaviourBuilder ForFilter(AutoCompletionFilter filter)
        {
            return new SimpleFilterBehaviourBuilder(filter);
        }

        public static IFilterBehaviourBuilder DataBlock(DatablockType type)
        {
            // Maps the enum by its name onto the model's DatablockType; if no member has that
            // name, the default value is kept, which the builder treats as matching every data
            // block.
            System.Enum.TryParse(type.ToString(), out Welrator.Lang.Model.Blocks.DatablockType parsedType);
            return new DataBlockFilterBehaviourBuilder(parsedType);
        }
    }
}
