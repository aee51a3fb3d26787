/*
 * Narrows the browsable source to objects whose target type is the data-block type named by
 * DataHelper and that have no links of the relation returned by DataHelper.GetCoreObjectRelation.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Data;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest
{
internal class DataBlockSource : BrowsableSourceBase
{
    public DataBlockSource(IBrowsable browsable)
        : base(browsable)
    {
    }

    protected override AutoCompletionFilter GetFilter()
    {
        var dataBlockFilter = Filters.Filters.TargetType(DataHelper.GetDataBlockDataName());
        var dataBlockUsedByTypedFBInstanceFilter = Filters.Filters.HasLinks(DataHelper.GetCoreObjectRelation());

        // The negated link filter drops any data block that has at least one such link, and both
        // conditions must hold for an object to be kept.
        var dataBlockNotTypedInstanceFilter = dataBlockFilter && !dataBlockUsedByTypedFBInstanceFilter;

        return dataBlockNotTypedInstanceFilter;
    }
}
}
