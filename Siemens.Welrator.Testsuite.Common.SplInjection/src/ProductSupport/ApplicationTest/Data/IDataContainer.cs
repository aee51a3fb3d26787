/*
 * Declares a chainable query over TData: Where and OrderBy each return a container so calls can be
 * strung together, and Select ends the chain with an IDataCollection.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Collection;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Data
{
    public interface IDataContainer<TData>
    {
        IDataContainer<TData> Where(AutoCompletionFilter filter);

        IDataContainer<TData> OrderBy(params SortOrder[] orders);

        IDataCollection<TData> Select();
    }
}
