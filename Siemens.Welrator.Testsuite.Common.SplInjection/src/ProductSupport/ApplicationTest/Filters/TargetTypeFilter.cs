/*
 * Auto-completion filter for one target type name that converts to the browsing library's
 * TargetTypeFilter. Its Type is Complex, so Matches builds that browsing filter each time; XML,
 * hash and equality all rest on the type name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    internal class TargetTypeFilter : AutoCompletionFilter
    {
        private readonly string m_TargetType;

        public override AutoCompletionFilterType Type => AutoCompletionFilterType.Complex;

        internal TargetTypeFilter(string targetType)
        {
            m_TargetType = targetType;
        }

        protected override IBrowsingFilter ToBrowsingFilterInternal()
        {
            return new Automation.Basics.Browsing.TargetTypeFilter(m_TargetType);
        }

        [ExcludeFromCodeCoverage]
        public override void ToXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            writer.WriteStartElement("TargetType");

            writer.WriteAttributeString("Type", m_TargetType);

            writer.WriteEndElement();
        }

        #region Equality
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                // Filters.TargetType rejects a null name before construction, so this call gets a
                // non-null string from there.
                int typeHash = m_TargetType.GetHashCode();

                return hashCode ^ typeHash;
            }
        }

        public override bool Equals(object obj)
        {
            // Goes through the base cast, which then calls the virtual override below.
            return base.Equals(obj);
        }

        public override bool Equals(AutoCompletionFilter other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            // Type equality alone also holds for HasLinksFilter and StringAttributeFilter; the
            // cast to TargetTypeFilter separates them.
            return Equals(other as TargetTypeFilter);
        }

        public virtual bool Equals(TargetTypeFilter other)
        {
            if (other == null)
            {
                return false;
            }

            // Ordinal string comparison, so type names differing only in case are unequal.
            if (m_TargetType != other.m_TargetType)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
