using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Collection;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Data
{
    /// <summary>
    ///   Class holding a set of filters and/or sort orders to be applied for a certain <see cref="IDataSource{TData}"/>.
    /// </summary>
    /// <typeparam name="TData">
    ///   The type of the data to be retrieved from the underlying <see cref="IDataSource{TData}"/>.
    /// </typeparam>
    internal class DataContainer<TData> : IDataContainer<TData>
    {
        #region field members

        private readonly IList<AutoCompletionFilter>     m_Filter     = new PEList<AutoCompletionFilter>();
        private readonly IDataSource<TData>              m_Source;
        private readonly PEList<SortOrder>               m_SortOrders = new PEList<SortOrder>();

        #endregion

        #region constructors and destructor

        public DataContainer(IDataSource<TData> source)
        {
            this.m_Source = source;
        }

        #endregion

        #region methods

        /// <summary>
        ///   Adds the provided <paramref name="filter"/> to this container.
        /// </summary>
        /// <param name="filter">
        ///   The filter to be applied to the data of the underlying source.
        /// </param>
        /// <returns>
        ///   Returns this container instance.
        /// </returns>
        public IDataContainer<TData> Where(AutoCompletionFilter filter)
        {
            // Where is refused once any sort order is stored, so filters always come before sort
            // orders. An OrderBy call with no orders leaves the count at zero and does not block
            // later filters.
            if (m_SortOrders.Count > 0)
            {
                throw new InvalidOperationException("Operator 'Where' is not allowed after 'OrderBy'-");
            }

            m_Filter.Add(filter);

            // Returns this same instance, so chained calls add to one shared container rather than
            // to a copy.
            return this;
        }

        /// <summary>
        ///   Adds the provided <paramref name="orders"/> to this container.
        /// </summary>
        /// <param name="orders">
        ///   The list of sort orders to be applied.
        /// </param>
        /// <returns>
        ///   Returns this container instance.
        /// </returns>
        public IDataContainer<TData> OrderBy(params SortOrder[] orders)
        {
            // Repeated calls append, so sort orders are applied in the order they were added.
            m_SortOrders.AddRange(orders);

            return this;
        }

        /// <summary>
        ///   Selects the filtered and sorted data from the underlying <see cref="IDataSource{TData}"/>.
        /// </summary>
        /// <returns>
        ///   Returns the data matching all filters, sorted by the sort orders.
        /// </returns>
        public IDataCollection<TData> Select()
        {
            // All stored filters are joined with a logical AND and passed, together with every
            // sort order, in a single call to the source.
            return m_Source.ExecuteFilter(AutoCompletionFilter.And(m_Filter), m_SortOrders.ToArray());
        }

        #endregion
    }
}
