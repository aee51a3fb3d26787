/*
 * Declares a source that runs one filter with sort orders and returns the matching collection; the
 * type parameter named IBrowsable hides the imported interface inside this declaration.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Collection;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Data
{
    public interface IDataSource<IBrowsable>
    {
        IDataCollection<IBrowsable> ExecuteFilter(AutoCompletionFilter constraint, SortOrder[] orders);
    }
}
