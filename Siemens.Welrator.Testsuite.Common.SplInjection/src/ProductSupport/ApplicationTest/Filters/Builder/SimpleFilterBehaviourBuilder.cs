/*
 * Build wraps the filter given at construction in a new FilterBehaviour, so each call returns a
 * separate behaviour instance sharing that same filter.
 */
namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters.Builder
{
    internal class SimpleFilterBehaviourBuilder : IFilterBehaviourBuilder
    {
        private readonly AutoCompletionFilter m_Filter;

        public SimpleFilterBehaviourBuilder(AutoCompletionFilter filter)
        {
            m_Filter = filter;
        }

        public IFilterBehaviour Build()
        {
            return new FilterBehaviour(m_Filter);
        }
    }
}
