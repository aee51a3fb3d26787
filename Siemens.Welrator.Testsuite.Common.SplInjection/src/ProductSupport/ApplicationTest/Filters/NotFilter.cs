/*
 * Negation node holding exactly one operand, which it exposes through Operands for equality,
 * hashing and XML. The Not factory already folds True and False, so the operand converted here is
 * expected to give a real browsing filter; a null result throws InvalidOperationException instead
 * of silently matching anything.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    internal class NotFilter : OperatorFilter
    {
        private readonly AutoCompletionFilter m_Filter;

        internal NotFilter(AutoCompletionFilter filter)
        {
            m_Filter = filter;
        }

        public override OperatorFilterType OperatorType => OperatorFilterType.Not;

        public override IEnumerable<AutoCompletionFilter> Operands
        {
            get
            {
                yield return m_Filter;
            }
        }

        protected override IBrowsingFilter ToBrowsingFilterInternal()
        {
            IBrowsingFilter filter = m_Filter.ToBrowsingFilter();
            if (filter == null)
            {
                throw new InvalidOperationException("Operation 'Not' must not be called on a null element.");
            }

            return new Automation.Basics.Browsing.NotFilter(filter);
        }
    }
}
