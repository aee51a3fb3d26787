/*
 * Builds boolean filter trees for auto-completion and turns them into browsing-library filters for
 * matching. The factory methods and the !, & and | operators fold constants as they build: True
 * and False operands absorb or drop out, a single remaining operand is returned as is, nested
 * operators of the same kind are flattened one level, and only the rest is wrapped in a NotFilter,
 * AndFilter or OrFilter. Matches answers True and False from Type alone and converts every other
 * filter through ToBrowsingFilter on each call. Equality starts from Type, and subclasses extend
 * it and the hash with their own fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Xml;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    /// <summary>
    /// Defines one filter for the auto-completion
    /// </summary>
    public abstract class AutoCompletionFilter : IEquatable<AutoCompletionFilter>
    {
        protected AutoCompletionFilter()
        {
        }

        /// <summary>
        /// filter that matches every object
        /// </summary>
        public static AutoCompletionFilter True { get; } = new BooleanValueFilter(true);

        /// <summary>
        /// filter that matches no object
        /// </summary>
        public static AutoCompletionFilter False { get; } = new BooleanValueFilter(false);

        /// <summary>
        /// declares the type of the filter, this is used for optimization
        /// </summary>
        public abstract AutoCompletionFilterType Type { get; }

        /// <summary>
        /// Matches the given object against this filter.
        /// </summary>
        /// <param name="browsable">The object to be matched against this filter</param>
        /// <returns>Returns <c>true</c> if <paramref name="browsable"/> matches this filter, otherwise <c>false</c></returns>
        public bool Matches(IBrowsable browsable)
        {
            // only call ToBrowsingFilter() if we really need a real filter for this
            switch (Type)
            {
                // Constant filters convert to a null browsing filter, so they have to be answered
                // here before any conversion is attempted.
                case AutoCompletionFilterType.True:
                    return true;
                case AutoCompletionFilterType.False:
                    return false;
                default:
                    // Complex and operator filters build a fresh browsing filter on every call; a
                    // null result here is treated as an error, not as a non-match.
                    IBrowsingFilter browsingFilter = ToBrowsingFilter();
                    if (browsingFilter == null)
                        throw new InvalidOperationException("AutoCompletionFilter could not be converted to BrowsingFilter.");
                    return browsingFilter.MatchesFilter(browsable);
            }
        }

        /// <summary>
        /// returns the BrowsingFilter matching the behaviour of the AutoCompletionFilter
        /// </summary>
        /// <returns>a BrowsingFilter matching the behaviour of the AutoCompletionFilter</returns>
        public IBrowsingFilter ToBrowsingFilter()
        {
            // Non-virtual entry point; subclasses supply the conversion through
            // ToBrowsingFilterInternal, and NotFilter and OrFilter call this on their operands
            // recursively.
            return ToBrowsingFilterInternal();
        }

        /// <summary>
        /// May return null, as BooleanValueFilter does; Matches and the Not and Or nodes throw
        /// InvalidOperationException when they get null back.
        /// </summary>
        protected abstract IBrowsingFilter ToBrowsingFilterInternal();

        /// <summary>
        /// Writes the XML representation of this filter using an XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter to use.</param>
        [ExcludeFromCodeCoverage]
        public abstract void ToXml(XmlWriter writer);

        /// <summary>
        /// Returns the XML representation of this filter as string.
        /// </summary>
        /// <returns>The XML string.</returns>
        [DebuggerBrowsable(DebuggerBrowsableState.Collapsed)]
        [ExcludeFromCodeCoverage]
        public string Xml
        {
            get
            {
                StringBuilder builder = new StringBuilder();

                XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
                // The writer is disposed before ToString is read, so all buffered output has been
                // flushed into the builder.
                using (XmlWriter writer = XmlWriter.Create(builder, settings))
                {
                    ToXml(writer);
                }

                return builder.ToString();
            }
        }

        #region Implicit Conversions

        /// <summary>
        /// Lets the factories write return true or return false and hand out the shared True or
        /// False instance; for example And(a, False) returns the False singleton this way.
        /// </summary>
        public static implicit operator AutoCompletionFilter(bool value)
        {
            return value ? True : False;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Only a BooleanValueFilter of type True counts as definitely true, so a || b returns a
        /// unchanged when a is True and otherwise evaluates b and builds Or(a, b); null and complex
        /// filters are never definitely true.
        /// </summary>
        public static bool operator true(AutoCompletionFilter filter)
        {
            var f = filter as BooleanValueFilter;
            return f != null && f.Type == AutoCompletionFilterType.True;
        }

        /// <summary>
        /// Mirror for a &amp;&amp; b: a is returned when it is the False filter, otherwise b is
        /// evaluated and And(a, b) is built through operator &amp;.
        /// </summary>
        public static bool operator false(AutoCompletionFilter filter)
        {
            var f = filter as BooleanValueFilter;
            return f != null && f.Type == AutoCompletionFilterType.False;
        }

        public static AutoCompletionFilter operator !(AutoCompletionFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            return Not(filter);
        }

        public static AutoCompletionFilter operator &(AutoCompletionFilter left, AutoCompletionFilter right)
        {
            if (left == null)
            {
                throw new ArgumentNullException(nameof(left));
            }

            if (right == null)
            {
                throw new ArgumentNullException(nameof(right));
            }

            return And(left, right);
        }

        /// <summary>
        /// No own null check: a null operand lands in the params array and Or rejects it with
        /// ArgumentException instead of ArgumentNullException.
        /// </summary>
        public static AutoCompletionFilter operator |(AutoCompletionFilter left, AutoCompletionFilter right)
        {
            return Or(left, right);
        }
        #endregion Operators

        #region Factory Methods

        public static AutoCompletionFilter Not(AutoCompletionFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // Constants are negated directly, so Not never wraps a True or False filter in a
            // NotFilter.
            if (filter.Type == AutoCompletionFilterType.True)
            {
                return false;
            }

            if (filter.Type == AutoCompletionFilterType.False)
            {
                return true;
            }

            return new NotFilter(filter);
        }

        public static AutoCompletionFilter And(params AutoCompletionFilter[] filters)
        {
            // The cast picks the IList overload; without it the call would bind to this params
            // overload again and recurse endlessly.
            return And((IList<AutoCompletionFilter>)filters);
        }

        public static AutoCompletionFilter And(IEnumerable<AutoCompletionFilter> filters)
        {
            return And(filters.ConvertToList());
        }

        public static AutoCompletionFilter And(IList<AutoCompletionFilter> filters)
        {
            if (filters == null)
            {
                throw new ArgumentNullException(nameof(filters));
            }

            // Nulls are rejected before flattening because the Type checks below would dereference
            // them.
            if (filters.Contains(null))
            {
                throw new ArgumentException("Filter list must not contain null values.", nameof(filters));
            }

            // Example: with x an And operator over [b, c], And(a, x, True) flattens to [a, b, c,
            // True], drops True and returns an AndFilter over [a, b, c].
            var flatFilters = Flatten(filters, OperatorFilterType.And).ConvertToList();

            // Test for false first, we don't have to wory then about true
            if (flatFilters.Any(filter => filter.Type == AutoCompletionFilterType.False))
            {
                return false;
            }

            // Remove all true filters
            IList<AutoCompletionFilter> filtersWithoutTrue = flatFilters.Where(filter => filter.Type != AutoCompletionFilterType.True).ConvertToList();

            // Nothing but True was given, or the list was empty, so And() and And(True, True) both
            // return True.
            if (filtersWithoutTrue.Count == 0)
            {
                return true;
            }

            // And with 1 filter == filter
            if (filtersWithoutTrue.Count == 1)
            {
                return filtersWithoutTrue[0];
            }

            return new AndFilter(filtersWithoutTrue);
        }

        public static AutoCompletionFilter Or(params AutoCompletionFilter[] filters)
        {
            return Or((IList<AutoCompletionFilter>)filters);
        }

        public static AutoCompletionFilter Or(IEnumerable<AutoCompletionFilter> filters)
        {
            return Or(filters.ConvertToList());
        }

        public static AutoCompletionFilter Or(IList<AutoCompletionFilter> filters)
        {
            if (filters == null)
            {
                throw new ArgumentNullException(nameof(filters));
            }

            if (filters.Contains(null))
            {
                throw new ArgumentException("Filter list must not contain null values.", nameof(filters));
            }

            // Or operators among the operands are expanded one level, so Or(a, Or(b, c)) works on
            // [a, b, c]; And and Not operands stay whole.
            var flatFilters = Flatten(filters, OperatorFilterType.Or).ConvertToList();

            // Test for true first, we don't have to wory then about false
            if (flatFilters.Any(filter => filter.Type == AutoCompletionFilterType.True))
            {
                return true;
            }

            // Remove all false filters
            IList<AutoCompletionFilter> filtersWithoutFalse = flatFilters.Where(filter => filter.Type != AutoCompletionFilterType.False).ConvertToList();

            // Example: Or(a, False, b) keeps [a, b] and builds an OrFilter, Or(a, False) returns a
            // itself, and Or() or Or(False, False) return False.
            if (filtersWithoutFalse.Count == 0)
            {
                return false;
            }

            // Or with 1 filter == filter
            if (filtersWithoutFalse.Count == 1)
            {
                return filtersWithoutFalse[0];
            }

            return new OrFilter(filtersWithoutFalse);
        }

        public static AutoCompletionAttribute<T> Attribute<T>(string attribute)
        {
            if (attribute == null)
            {
                throw new ArgumentNullException(nameof(attribute));
            }

            return new AutoCompletionAttribute<T>(attribute);
        }

        public static AutoCompletionStringAttribute StringAttribute(string attribute)
        {
            if (attribute == null)
            {
                throw new ArgumentNullException(nameof(attribute));
            }

            return new AutoCompletionStringAttribute(attribute);
        }

        #endregion Factory Methods

        #region Equality

        /// <summary>
        /// Base equality compares only Type, so any two filters of the same type pass here;
        /// subclasses call this first and then compare their own fields.
        /// </summary>
        public virtual bool Equals(AutoCompletionFilter other)
        {
            if (other == null)
            {
                return false;
            }

            if (Type != other.Type)
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var shadow = obj as AutoCompletionFilter;
            // A non-filter object becomes null and yields false; a filter reaches the subclass
            // override through the virtual call.
            return Equals(shadow);
        }

        public override int GetHashCode()
        {
            // Equal filters always share Type, so this stays consistent with Equals; subclasses
            // XOR their field hashes into it.
            return Type.GetHashCode();
        }

        #endregion Equality

        /// <summary>
        /// Lazy and one level deep: an operator filter of the requested kind yields its operands,
        /// and everything else, including other operator kinds, is yielded unchanged; And and Or
        /// pass the result to ConvertToList before inspecting it.
        /// </summary>
        private static IEnumerable<AutoCompletionFilter> Flatten(IEnumerable<AutoCompletionFilter> source, OperatorFilterType type)
        {
            foreach (AutoCompletionFilter filter in source)
            {
                var operatorFilter = filter as OperatorFilter;
                if (operatorFilter != null && operatorFilter.OperatorType == type)
                {
                    foreach (AutoCompletionFilter flattenedFilter in operatorFilter.Operands)
                    {
                        yield return flattenedFilter;
                    }
                }
                else
                {
                    yield return filter;
                }
            }
        }

        #region Nested Classes

        public class AutoCompletionAttribute<T>
        {
            private readonly string m_Attribute;

            public AutoCompletionAttribute(string attribute)
            {
                if (attribute == null)
                {
                    throw new ArgumentNullException(nameof(attribute));
                }

                m_Attribute = attribute;
            }

            public AutoCompletionFilter Is(T value)
            {
                return new AttributeFilter(m_Attribute, value, true, false);
            }

            public AutoCompletionFilter StartsWith(T value, CaseSensitivity sensitivity)
            {
                // The CaseSensitivity choice becomes a bool that is true only for Insensitive; Is
                // passes false in that position.
                return new AttributeFilter(m_Attribute, value, false, CaseSensitivity.Insensitive == sensitivity);
            }
        }

        public class AutoCompletionStringAttribute
        {
            private readonly string m_Attribute;

            public AutoCompletionStringAttribute(string attribute)
            {
                if (attribute == null)
                {
                    throw new ArgumentNullException(nameof(attribute));
                }

                m_Attribute = attribute;
            }

            public AutoCompletionFilter Is(string value, CaseSensitivity sensitivity)
            {
                // Arguments map to StringAttributeFilter's attribute, value, exactMatch and
                // ignoreCase, so Is asks for an exact match and StartsWith for a prefix match.
                return new StringAttributeFilter(m_Attribute, value, true, CaseSensitivity.Insensitive == sensitivity);
            }

            public AutoCompletionFilter StartsWith(string value, CaseSensitivity sensitivity)
            {
                // Every string starts with the empty string, so a null or empty prefix returns
                // True, which And drops and Or turns into True.
                if (string.IsNullOrEmpty(value))
                {
                    return True;
                }

                return new StringAttributeFilter(m_Attribute, value, false, CaseSensitivity.Insensitive == sensitivity);
            }
        }
        #endregion
    }
}
