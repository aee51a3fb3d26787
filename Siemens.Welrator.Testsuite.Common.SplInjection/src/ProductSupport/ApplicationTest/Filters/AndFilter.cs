using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    /// <summary>
    /// Represents a logical AND operator for Automation's <see cref="AutoCompletionFilter"/>.
    /// </summary>
    internal class AndFilter : OperatorFilter
    {
        /// <summary>
        /// Contains the underlying filters on which the AND operator works.
        /// </summary>
        private readonly IList<AutoCompletionFilter> m_Filters;

        /// <summary>
        /// Initializes a new instance of the <see cref="AndFilter"/> class.
        /// </summary>
        /// <param name="filters">Operands of AND operation. At least two filters need to be passed.</param>
        internal AndFilter(IList<AutoCompletionFilter> filters)
        {
            // The list is kept by reference and not checked here. Operand count and null results
            // are checked only when the browsing filter is built.
            m_Filters = filters;
        }

        /// <summary>
        /// Gets the type of operation.
        /// </summary>
        /// <value>Operation type - <see cref="OperatorFilterType.And"/>.</value>
        public override OperatorFilterType OperatorType
        {
            get
            {
                return OperatorFilterType.And;
            }
        }

        /// <summary>Retrieves all the operands of the filter.</summary>
        /// <returns>List of operands of the AutoCompletionFilter. Empty list is returned if no arguments are available.</returns>
        public override IEnumerable<AutoCompletionFilter> Operands
        {
            get
            {
                // Returns the stored list itself, not a copy.
                return m_Filters;
            }
        }

        /// <summary>Generates the respective expected IBrowsingFilter for the AutoCompletionFilter.</summary>
        /// <returns>
        /// Expected IBrowsingFilter for the AutoCompletionFilter.
        /// If AutoCompletionFilter is an AttributeFilter it will generate AttributeFilter.
        /// If AutoCompletionFilter is an OperatorFilter it will generate AndFilter, OrFilter or NotFilter respectively.
        /// </returns>
        protected override IBrowsingFilter ToBrowsingFilterInternal()
        {
            // Every operand is converted first, so a conversion that returns null is caught below.
            // Fewer than two operands throws before the null check runs.
            var browsingFilters = m_Filters.Select(filter => filter.ToBrowsingFilter()).ToArray();
            if (browsingFilters.Length < 2)
            {
                throw new InvalidOperationException("Operation 'And' must have at least 2 operands.");
            }

            if (browsingFilters.Contains(null))
            {
                throw new InvalidOperationException(
                    "Operation 'And' must not be called with list of filters containing a null element.");
            }

            return new Siemens.Automation.Basics.Browsing.AndFilter(browsingFilters);
        }
    }
}
