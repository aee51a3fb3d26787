using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    /// <summary>
    /// Represents an <see cref="AutoCompletionFilter"/> on the specified attribute.
    /// </summary>
    internal class AttributeFilter : AutoCompletionFilter, IEquatable<AttributeFilter>
    {
        /// <summary>
        /// Contains the name of the attribute on which the filter works.
        /// </summary>
        private readonly string m_Attribute;

        /// <summary>
        /// Contains the value of the attribute on which the filter works.
        /// </summary>
        private readonly object m_Value;

        /// <summary>
        /// If <c>true</c> only an exact match will be expected.
        /// </summary>
        private readonly bool m_ExactMatch;

        /// <summary>
        /// If <c>true</c> ignores case.
        /// </summary>
        private readonly bool m_IgnoreCase;

        /// <summary>
        /// Gets the type of the filter.
        /// </summary>
        /// <value>
        /// <see cref="AutoCompletionFilterType.Complex"/> denotes the AttributeFilter.
        /// </value>
        public override AutoCompletionFilterType Type
        {
            get
            {
                return AutoCompletionFilterType.Complex;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeFilter"/> class.
        /// </summary>
        /// <param name="attribute">Filter attribute to match against.</param>
        /// <param name="value">Value to match against.</param>
        /// <param name="exactMatch">If <c>true</c> only an exact match will be expected.</param>
        /// <param name="ignoreCase">If <c>true</c> ignores case.</param>
        internal AttributeFilter(string attribute, object value, bool exactMatch, bool ignoreCase)
        {
            m_Attribute = attribute;
            m_Value = value;
            m_ExactMatch = exactMatch;
            m_IgnoreCase = ignoreCase;
        }

        /// <summary>Generates the respective expected IBrowsingFilter for the AutoCompletionFilter.</summary>
        /// <returns>
        /// Expected IBrowsingFilter for the AutoCompletionFilter.
        /// If AutoCompletionFilter is an AttributeFilter it will generate AttributeFilter.
        /// If AutoCompletionFilter is an OperatorFilter it will generate AndFilter, OrFilter or NotFilter respectively.
        /// </returns>
        protected override IBrowsingFilter ToBrowsingFilterInternal()
        {
            // An exact match compares the value as given, while prefix matching uses its text form
            // and so needs a non-null value.
            if (m_ExactMatch)
            {
                return new EqualsFilter(m_Attribute, m_Value, m_IgnoreCase);
            }

            return new UntypedStartsWithFilter(m_Attribute, m_Value.ToString(), m_IgnoreCase);
        }

        /// <summary>Serializes the AutoCompletionFilter to a XML format.</summary>
        /// <param name="writer">XML writer to serialize the AutoCompletionFilter.</param>
        [ExcludeFromCodeCoverage]
        public override void ToXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // The element name records the match mode, and the value is written as element text in
            // its ToString form.
            writer.WriteStartElement(m_ExactMatch ? "Equals" : "StartsWith");
            writer.WriteAttributeString("Attribute", m_Attribute);
            writer.WriteAttributeString("IgnoreCase", m_IgnoreCase.ToString());
            writer.WriteValue(m_Value.ToString());
            writer.WriteEndElement();
        }

        #region IEquatable<AutoCompletionFilter> members

        /// <summary>Returns a hash code for this instance.</summary>
        public override int GetHashCode()
        {
            // The hash mixes the base hash with every field compared in Equals(AttributeFilter),
            // so equal filters hash alike. Attribute and value must be non-null here.
            var hash1 = base.GetHashCode();
            var hash2 = m_Attribute.GetHashCode();
            var hash3 = m_Value.GetHashCode();
            var hash4 = m_ExactMatch.GetHashCode();
            var hash5 = m_IgnoreCase.GetHashCode();

            return hash1 ^ hash2 ^ hash3 ^ hash4 ^ hash5;
        }

        /// <summary>Indicates whether the current object is equal to another object.</summary>
        /// <param name="obj">An object to compare with current object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="obj"/> parameter; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Equality for arbitrary objects is left to the base type.
            return base.Equals(obj);
        }

        /// <summary>Indicates whether the current object is equal to another object.</summary>
        /// <param name="other">An object to compare with current object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public override bool Equals(AutoCompletionFilter other)
        {
            // Both the base comparison and the field comparison must hold. A filter of another
            // type fails the cast to AttributeFilter and compares unequal.
            return base.Equals(other) && Equals(other as AttributeFilter);
        }

        /// <summary>Indicates whether the current object is equal to another object.</summary>
        /// <param name="other">An object to compare with current object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public virtual bool Equals(AttributeFilter other)
        {
            if (other == null)
            {
                return false;
            }

            // Static object.Equals tolerates nulls, and the attribute name compares
            // case-sensitively even when IgnoreCase is set.
            if (Equals(m_Attribute, other.m_Attribute) == false)
            {
                return false;
            }

            if (m_ExactMatch != other.m_ExactMatch)
            {
                return false;
            }

            if (m_IgnoreCase != other.m_IgnoreCase)
            {
                return false;
            }

            // Values compare with their own Equals, so boxed numbers of different types, such as 1
            // and 1L, are unequal.
            if (Equals(m_Value, other.m_Value) == false)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
