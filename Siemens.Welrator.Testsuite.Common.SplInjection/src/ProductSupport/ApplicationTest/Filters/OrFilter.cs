/*
 * Disjunction node over the operand list built by the Or factory, which holds at least two
 * operands with no True or False among them; the list reference is stored as given. Conversion
 * recurses into each operand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    internal class OrFilter : OperatorFilter
    {
        private readonly IList<AutoCompletionFilter> m_Filters;

        internal OrFilter(IList<AutoCompletionFilter> filters)
        {
            m_Filters = filters;
        }

        public override OperatorFilterType OperatorType => OperatorFilterType.Or;

        public override IEnumerable<AutoCompletionFilter> Operands => m_Filters;

        protected override IBrowsingFilter ToBrowsingFilterInternal()
        {
            // Each operand is converted first, then checked: fewer than two operands, or any
            // operand converting to null such as a constant filter, throws rather than building a
            // partial browsing OrFilter.
            IBrowsingFilter[] browsingFilters = m_Filters.Select(filter => filter.ToBrowsingFilter()).ToArray();

            if (browsingFilters.Length < 2)
            {
                throw new InvalidOperationException("Operation 'Or' must have at least 2 operands.");
            }

            if (browsingFilters.Contains(null))
            {
                throw new InvalidOperationException("Operation 'Or' must not be called with list of filters containing a null element.");
            }

            return new Automation.Basics.Browsing.OrFilter(browsingFilters);
        }
    }
}
