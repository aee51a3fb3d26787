using System.Linq.Expressions;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DomainModel;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    /// <summary>
    /// Collection of factory methods for filters and sorters.
    /// </summary>
    /// <remarks>
    /// This static class provides factory methods for
    /// filters in general and filters based to specific attributes like <seealso cref="SWObjectsBelongingToMe"/>.
    /// </remarks>
    public static class BrowsingFilters
    {
        /// <summary>
        /// A IBrowsableCollection of combined BrowsingObjects for the SWObjectsBelongingToMe action. All supported
        /// Targets are included.
        /// </summary>
        /// <param name="browsable">
        /// The object from which the action will be directed to the Targets. E.g if Cpu1.SWObjectsBelongingToMe is used,
        /// the <paramref name="browsable"/> would be Cpu1.
        /// </param>
        /// <param name="filter">Filter for the action. The action's parameter "Filter" takes a Class filter</param>
        /// <param name="sorter">Sorter for the action. The action's parameter "Sorter" takes a Sajor attribute</param>

        /// <param name="behaviour">
        /// Specifies whether the returned collection is <b>live</b> or <b>snapshot</b> based, i.e. the default behaviour in the background
        /// (depending on the underlying implementation).
        /// In a live-based collection the content is immediately updated whenever the underlying data changes.
        /// Internally a live collection registers itself in the EngineeringSystem to get notified when data changes.
        /// It is the caller's responsibility to reset the collection in
        /// case it is not used anymore within a timely manner.
        /// If In case a live filtered browsing is not possible (e.g., because live browsing has been disabled for the underlying store),
        /// then a snapshot is created instead.
        /// </param>
        /// <returns>The <see cref="IBrowsableCollection"/> containing instances of type 'X';
        /// x is null if browsable is null or filter is null.</returns>
        public static IBrowsableCollection SWObjectsBelongingToMe(this IBrowsable browsable, IBrowsingFilter filter, IBrowsingSorter sorter = null, BrowsableCollectionBehavior behaviour = default(BrowsableCollectionBehavior))
        {
            // Null browsable or filter gives null rather than an exception, so callers must check
            // the result. A null sorter is passed through.
            if (browsable == null)
                return null;
            if (filter == null)
                return null;

            // The action path is the full name of BaseTargetData followed by
            // .SWObjectsBelongingToMe.
            string actionPath = $"{typeof(BaseTargetData).FullName}.SWObjectsBelongingToMe";

            // The string array cast gives the null argument a type for overload resolution;
            // behaviour is default(BrowsableCollectionBehavior) when not given.
            return browsable.GetRelatedObjects(
                new[] { actionPath },
                filter,
                sorter,
                (string[])null,
                behaviour);
        }

        /// <summary>
        /// Constructs a sorter instance for the given set of orders.
        /// </summary>
        /// <param name="orders">The orders to be used in the sorter.</param>
        /// <returns>A new BrowsingSorter object or an object implementing the null object pattern.</returns>
        public static IBrowsingSorter Sorter(params SortOrder[] orders)
        {
            // Null and empty orders both yield a NullSorter, so the result is never null and can
            // be passed on without checks.
            if (orders == null)
            {
                return new NullSorter();
            }

            if (orders.Length == 0)
            {
                return new NullSorter();
            }

            return new BrowsingSorter(orders);
        }
    }
}
