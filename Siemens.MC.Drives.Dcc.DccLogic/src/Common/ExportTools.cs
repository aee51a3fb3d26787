using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Builds indented XML text by hand. StartTag raises the depth and EndTag or an inline
    /// EndOpenTag lowers it, so calls must pair up. With defaults, StartTag("A", false),
    /// StartTag("B"), AddAttribute("x", 1), EndOpenTag(true), EndTag("A") give a newline,
    /// &lt;A&gt;, a newline, two spaces, &lt;B x="1" /&gt;, a newline and &lt;/A&gt;.
    /// </summary>
    internal class ExportTools
    {
        private readonly StringBuilder m_XmlContent;
        private int m_ActualIndentLength;
        private readonly int m_IndentationLength;
        private readonly string m_IndentationCharacter;

        internal ExportTools(int actualIndentationLength = 2, string indentationCharacter = " ")
        {
            m_XmlContent = new StringBuilder();
            m_IndentationLength = actualIndentationLength;
            m_ActualIndentLength = 0;
            m_IndentationCharacter = indentationCharacter;
        }

        /// <summary>
        /// Start a XML tag.
        /// </summary>
        internal void StartTag(string name, bool isOpen = true)
        {
            m_XmlContent.Append(Environment.NewLine);
            m_XmlContent.Append(GenerateIndent());

            m_ActualIndentLength += m_IndentationLength;
            m_XmlContent.Append("<");
            m_XmlContent.Append(name);
            // An open tag ends with a space so AddAttribute can follow; pass isOpen false for a
            // tag without attributes.
            string endCharacter = isOpen ? " " : ">";
            m_XmlContent.Append(endCharacter);
        }

        /// <summary>
        /// Adds a XML Attribute.
        /// </summary>
        internal void AddAttribute(string name, object value, bool escapeDataString = false)
        {
            string strValue;
            if (value == null)
            {
                strValue = "";
            }
            else if (value is string)
            {
                strValue = (string) value;
            }
            else
            {
                strValue = value.ToString();
            }

            m_XmlContent.Append(name);
            m_XmlContent.Append("=\"");

            // Values are not XML-escaped; this option applies URI percent-encoding instead, e.g.
            // "a b" becomes "a%20b".
            if (escapeDataString)
            {
                strValue = Uri.EscapeDataString(strValue);
            }

            m_XmlContent.Append(strValue);
            m_XmlContent.Append("\" ");
        }

        /// <summary>
        /// Ends a open XML tag in a inline or break version.
        /// </summary>
        internal void EndOpenTag(bool isInline)
        {
            if (isInline)
            {
                m_XmlContent.Append("/>");
                // This undoes the depth added by StartTag, since no EndTag follows a self-closed
                // tag.
                m_ActualIndentLength -= m_IndentationLength;
            }
            else
            {
                m_XmlContent.Append(">");
            }
        }

        internal string GetContent()
        {
            return m_XmlContent.ToString();
        }
        internal void ClearContent()
        {
            // Only the text is cleared; the current depth is kept.
            m_XmlContent.Clear();
        }
        /// <summary>
        /// Ends a XML tag.
        /// </summary>
        internal void EndTag(string name, bool isNewLine = true)
        {
            // Depth drops before the indent is written, so the closing tag lines up with its
            // opening tag.
            m_ActualIndentLength -= m_IndentationLength;

            if (isNewLine)
            {
                m_XmlContent.Append(Environment.NewLine);
                m_XmlContent.Append(GenerateIndent());
            }

            m_XmlContent.Append("</");
            m_XmlContent.Append(name);
            m_XmlContent.Append(">");
        }

        /// <summary>
        /// Indents a complete XmlElement, so that all elements of this element are indented, too.
        /// </summary>
        /// <param name="xmlElement">XML element, that should be indented</param>
        /// <param name="relativeIndentLength">The element will be indented relative to its current indentation
        /// by this amount. Default value: 2</param>
        /// <returns>returns indented xmlElement in string format</returns>
        internal string IndentXml(string xmlElement, int relativeIndentLength = 2)
        {
            if (!String.IsNullOrEmpty(xmlElement))
            {
                // The builder gets a newline and the indent at current depth plus
                // relativeIndentLength, but inner lines of the returned text use the current depth
                // only; the caller appends the returned text itself.
                m_XmlContent.Append(Environment.NewLine + GenerateIndent(relativeIndentLength));

                xmlElement = xmlElement.Replace(Environment.NewLine, Environment.NewLine + GenerateIndent());

                return xmlElement;
            }
            else
            {
                return String.Empty;
            }
        }
        internal void Append(string text)
        {
            m_XmlContent.Append(text);
        }

        /// <summary>
        /// Generates the XML indent/intendation of the current XML tag.
        /// </summary>
        /// <param name="relativIndentLength">Indent will be relative to apply to current indentation length</param>
        private string GenerateIndent(int relativIndentLength = 0)
        {
            int indentationLength = m_ActualIndentLength + relativIndentLength;
            // Zero or negative depth, e.g. after an unbalanced EndTag, yields no indent instead of
            // throwing.
            if (indentationLength <= 0)
            {
                return String.Empty;
            }

            StringBuilder indenter = new StringBuilder(indentationLength);
            for (int i = 0; i < indentationLength; ++i)
            {
                // The whole string is repeated, so "  " with length 2 gives four spaces per level.
                indenter.Append(m_IndentationCharacter);
            }

            return indenter.ToString();
        }
    }
}
