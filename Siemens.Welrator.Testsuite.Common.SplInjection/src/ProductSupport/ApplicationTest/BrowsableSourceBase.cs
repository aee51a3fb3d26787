/*
 * Supplies filtered, sorted browsable objects found from one root browsable, for use as an
 * IDataSource. ExecuteFilter joins the subclass filter from GetFilter with the caller's constraint
 * and runs the browsing query. It wraps a non-empty result in a BrowsableDataCollection. A null
 * constraint, a filter that converts to null, a null result or an empty result each give an
 * EmptyDataCollection instead.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Collection;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Data;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest
{
abstract class BrowsableSourceBase : IDataSource<IBrowsable>
{
    protected readonly IBrowsable m_Browsable;

    protected abstract AutoCompletionFilter GetFilter();

    protected BrowsableSourceBase(IBrowsable browsable)
    {
        m_Browsable = browsable;
    }

    public IDataCollection<IBrowsable> ExecuteFilter(AutoCompletionFilter constraint, SortOrder[] orders)
    {
        if (constraint == null)
            return GetEmptyCollection();
        
        // Both the subclass filter and the caller's constraint must hold. ToBrowsingFilter may
        // yield null, and that is handled the same as having no results.
        var filter = (GetFilter() && constraint).ToBrowsingFilter();
        if (filter == null)
            return GetEmptyCollection();
        
        var collection = GetCollection(m_Browsable, filter, BrowsingFilters.Sorter(orders));
        if (collection == null)
            return GetEmptyCollection();
        if (collection.Count == 0)
        {
            // An empty result is disposed here because it is not handed on to a wrapper that could
            // own it.
            collection.Dispose();
            return GetEmptyCollection();
        }
        return GetCollection(collection);
    }

    private IDataCollection<IBrowsable> GetCollection(IBrowsableCollection collection)
    {
        return new BrowsableDataCollection(collection);
    }

    private IBrowsableCollection GetCollection(IBrowsable browsable, IBrowsingFilter filter, IBrowsingSorter sorter)
    {
        return BrowsingFilters.SWObjectsBelongingToMe(browsable, filter, sorter, default(BrowsableCollectionBehavior));
    }

    private IDataCollection<IBrowsable> GetEmptyCollection()
    {
        return new EmptyDataCollection();
    }
}
}
