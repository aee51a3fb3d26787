using System;
using System.Globalization;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    /// <summary>
    /// Prefix match on the string form of any attribute value, compared culture-sensitively with
    /// CultureInfo.CurrentCulture.
    /// </summary>
    internal class UntypedStartsWithFilter : GenericFilter
    {
        private readonly IBrowsingExpression m_ReferenceExpression;
        private readonly BrowsingInputExpression m_ValueExpression;
        private readonly bool m_IgnoreCase;

        /// <summary>
        /// Constructs the "starts with" filter of a specific attribute names and a specific value.
        /// </summary>
        /// <param name="attributeName">The name of the attribute to be compared.</param>
        /// <param name="value">The value to compare against.</param>
        /// <param name="ignoreCase">Specifies to ignore the case (case sensitivity).</param>
        public UntypedStartsWithFilter(string attributeName, string value, bool ignoreCase)
            : this(new BrowsingAttributeReference(attributeName), new BrowsingConstant(value), ignoreCase)
        {
            // These checks run only after the chained constructor, so attributeName has already
            // been passed to BrowsingAttributeReference when they fire.
            if (attributeName == null)
            {
                throw new ArgumentNullException(nameof(attributeName));
            }

            if (attributeName.Length == 0)
            {
                throw new ArgumentException("cannot be an empty string", nameof(attributeName));
            }
        }

        /// <summary>
        /// Constructs a specific starts-with filter using a specific reference and value expression.
        /// </summary>
        /// <param name="referenceExpression">
        /// Specifies the reference to the browsable object used by this filter whose <b>string</b> representation should
        /// correspond to <paramref name="valueExpression">valueExpression</paramref>.
        /// </param>
        /// <param name="valueExpression">
        /// Expression representing the expected string value
        /// (the value of this expression is <b>fix</b> and must be of type string.
        /// </param>
        /// <param name="ignoreCase">
        /// Specifies whether this filter should ignore the case (case sensitivity) when comparing
        /// <paramref name="referenceExpression">referenceExpression</paramref> with <paramref name="valueExpression">valueExpression</paramref>
        /// </param>
        private UntypedStartsWithFilter(IBrowsingExpression referenceExpression, BrowsingInputExpression valueExpression, bool ignoreCase)
        {
            if (referenceExpression == null)
            {
                throw new ArgumentNullException(nameof(referenceExpression));
            }

            if (valueExpression == null)
            {
                throw new ArgumentNullException(nameof(valueExpression));
            }
            // A null value also fails this test, since null is string is false.
            if (!(valueExpression.Value is string))
            {
                throw new ArgumentException("Expression value must be a string.", nameof(valueExpression));
            }

            m_ReferenceExpression = referenceExpression;
            m_ValueExpression = valueExpression;
            m_IgnoreCase = ignoreCase;
        }

        protected override bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException(nameof(browsable));
            }

            bool match = false;
            object referenceValue = m_ReferenceExpression.Evaluate(browsable);
            // An attribute that evaluates to null never matches. Other values are compared through
            // ToString, e.g. an integer 123 matches the prefix "12".
            if (referenceValue != null)
            {
                string referenceString = referenceValue.ToString();
                var value = (string)m_ValueExpression.Value;
                // Culture-sensitive comparison: results can differ between machines with different
                // current cultures, and an empty prefix always matches.
                match = referenceString.StartsWith(value, m_IgnoreCase, CultureInfo.CurrentCulture);
            }
            return match;
        }

        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException(nameof(treeGenerator));
            }

            return treeGenerator.MustCallMatchesFilter(this);
        }

        protected override IBrowsingFilter Clone()
        {
            // The clone shares the same expression instances; the private constructor validates
            // them again.
            var clone = new UntypedStartsWithFilter(m_ReferenceExpression, m_ValueExpression, m_IgnoreCase);
            CloneGuid(clone);
            return clone;
        }
    }
}
