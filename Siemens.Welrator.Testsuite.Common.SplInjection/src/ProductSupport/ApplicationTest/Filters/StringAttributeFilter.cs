/*
 * String attribute test built by AutoCompletionStringAttribute.Is and StartsWith: the exact-match
 * flag chooses between the browsing library's EqualsFilter and StartsWithFilter, and the
 * ignore-case flag is passed to either. Type is Complex, so Matches converts it on every call.
 * Equality and hashing cover all four fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    internal class StringAttributeFilter : AutoCompletionFilter, IEquatable<StringAttributeFilter>
    {
        private readonly string m_Attribute;
        private readonly string m_Value;
        private readonly bool m_ExactMatch;
        private readonly bool m_IgnoreCase;

        public override AutoCompletionFilterType Type => AutoCompletionFilterType.Complex;

        internal StringAttributeFilter(string attribute, string value, bool exactMatch, bool ignoreCase)
        {
            m_Attribute = attribute;
            m_Value = value;
            m_ExactMatch = exactMatch;
            m_IgnoreCase = ignoreCase;
        }

        protected override IBrowsingFilter ToBrowsingFilterInternal()
        {
            if (m_ExactMatch)
            {
                // Is passes true for m_ExactMatch; StartsWith passes false and lands on the prefix
                // filter below.
                return new EqualsFilter(m_Attribute, m_Value, m_IgnoreCase);
            }

            return new StartsWithFilter(m_Attribute, m_Value, m_IgnoreCase);
        }

        [ExcludeFromCodeCoverage]
        public override void ToXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // The element name records the match mode and the value becomes element text, e.g.
            // <StartsWith StringAttribute="Name" IgnoreCase="True">Mo</StartsWith>.
            writer.WriteStartElement(m_ExactMatch ? "Equals" : "StartsWith");

            writer.WriteAttributeString("StringAttribute", m_Attribute);
            writer.WriteAttributeString("IgnoreCase", m_IgnoreCase.ToString());
            writer.WriteValue(m_Value);

            writer.WriteEndElement();
        }

        #region Equality
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                int attribHash = m_Attribute.GetHashCode();
                int valueHash = m_Value.GetHashCode();
                int matchedHash = m_ExactMatch.GetHashCode();
                int ignoreCaseHash = m_IgnoreCase.GetHashCode();

                // XOR of the Type hash and all four field hashes; the two bools contribute 1 or 0
                // each, so filters differing only in those flags can collide, which Equals
                // resolves.
                return hashCode ^ attribHash ^ valueHash ^ matchedHash ^ ignoreCaseHash;
            }
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override bool Equals(AutoCompletionFilter other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            // The base only checks for the same Type, which every Complex filter shares, so the
            // cast is what rejects e.g. a TargetTypeFilter.
            return Equals(other as StringAttributeFilter);
        }

        public virtual bool Equals(StringAttributeFilter other)
        {
            if (other == null)
            {
                return false;
            }

            if (m_Attribute != other.m_Attribute)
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

            // Ordinal comparison, so case differences in the value make filters unequal even when
            // m_IgnoreCase is true.
            if (m_Value != other.m_Value)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
