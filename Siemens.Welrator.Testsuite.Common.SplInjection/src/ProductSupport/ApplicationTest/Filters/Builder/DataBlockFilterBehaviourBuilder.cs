/*
 * Builds a data block FilterBehaviour: for the default DatablockType, filter || returns the True
 * filter so every block passes; otherwise Or(False, check) folds down to only the Type.Is
 * attribute filter.
 */
using Siemens.Welrator.Lang.Model.Blocks;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters.Builder
{
    internal class DataBlockFilterBehaviourBuilder : IFilterBehaviourBuilder
    {
        private readonly DatablockType m_DatablockType;

        public DataBlockFilterBehaviourBuilder(DatablockType type)
        {
            m_DatablockType = type;
        }

        public IFilterBehaviour Build()
        {
            AutoCompletionFilter filter = new BooleanValueFilter(m_DatablockType == default(DatablockType));
            return new FilterBehaviour(
                    filter ||
                    AttributeSetFilters.GeneralDataBlockSourceData.Type.Is(m_DatablockType));
        }
    }
}
