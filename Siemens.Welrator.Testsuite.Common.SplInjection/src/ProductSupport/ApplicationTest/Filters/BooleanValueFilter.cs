using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    /// <summary>
    /// Boolean value filter which is primarily used for optimization of complex filters, allowing the replacement by
    /// a constant value instead of computing the full filter tree every time.
    /// </summary>
    class BooleanValueFilter : AutoCompletionFilter
    {
        private readonly bool m_Value;

        public override AutoCompletionFilterType Type
        {
            get { return m_Value ? AutoCompletionFilterType.True : AutoCompletionFilterType.False; }
        }

        #region Construction
        public BooleanValueFilter(bool value)
        {
            m_Value = value;
        }
        #endregion Construction

        #region AutoCompletionFilter Overrides

        /// <summary>
        /// Has no browsing filter counterpart and returns null; Matches and the And, Or and Not
        /// factories handle True and False before any conversion is attempted.
        /// </summary>
        protected override IBrowsingFilter ToBrowsingFilterInternal()
        {
            return null;
        }

        [ExcludeFromCodeCoverage]
        public override void ToXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // Writes an empty element named True or False, e.g. <True />.
            writer.WriteStartElement(m_Value.ToString());
            writer.WriteEndElement();
        }
        #endregion
    }
}
