/*
 * Auto-completion filter for one relation name that converts to the browsing library's
 * HasLinksFilter. Its Type is Complex, so Matches builds that browsing filter each time; XML
 * output, hash and equality all rest on the relation name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    internal class HasLinksFilter : AutoCompletionFilter, IEquatable<HasLinksFilter>
    {
        private readonly string m_Relation;

        internal HasLinksFilter(string relation)
        {
            m_Relation = relation;
        }

        public override AutoCompletionFilterType Type => AutoCompletionFilterType.Complex;

        protected override IBrowsingFilter ToBrowsingFilterInternal()
        {
            return new Automation.Basics.Browsing.HasLinksFilter(m_Relation);
        }

        [ExcludeFromCodeCoverage]
        public override void ToXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            writer.WriteStartElement("HasLinks");

            writer.WriteAttributeString("Relation", m_Relation);

            writer.WriteEndElement();
        }

        #region Equality
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                // Filters.HasLinks rejects a null relation before construction, so this call gets
                // a non-null string from there.
                int relationHash = m_Relation.GetHashCode();

                return hashCode ^ relationHash;
            }
        }

        public override bool Equals(object obj)
        {
            // Goes through the base cast, which then calls the virtual
            // Equals(AutoCompletionFilter) override below.
            return base.Equals(obj);
        }

        public override bool Equals(AutoCompletionFilter other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            // Type equality alone also holds for TargetTypeFilter and StringAttributeFilter, which
            // are Complex too; the cast to HasLinksFilter is what separates them.
            return Equals(other as HasLinksFilter);
        }

        public virtual bool Equals(HasLinksFilter other)
        {
            if (other == null)
            {
                return false;
            }

            if (m_Relation != other.m_Relation)
            {
                // Ordinal string comparison, so relation names differing only in case are unequal.
                return false;
            }

            return true;
        }
        #endregion
    }
}
