/*
 * Records where an XML element sits in its source document, as the element's name plus its line
 * number and line position stored as text, so validation results can point back to it.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// Tracks the Xml node line number and line postion
    /// </summary>
    internal class XLineInfo
    {
        internal string NodeName { get; }
        internal string LineNumber { get; }
        internal string LinePosition { get; }

        /// <summary>
        /// Constructor of XLineInfo
        /// </summary>
        /// <param name="xElement">Xml node e.g Rule</param>
        public XLineInfo(XElement xElement)
        {
            if (xElement == null)
            {
                throw new ArgumentNullException(nameof(xElement));
            }

            NodeName = xElement.Name.ToString();
            // Line info exists only when the document was loaded with line tracking, such as
            // LoadOptions.SetLineInfo; otherwise placeholder text is stored instead of a number.
            LineNumber = ((IXmlLineInfo)xElement).HasLineInfo() ? ((IXmlLineInfo)xElement).LineNumber.ToString() : "No Line Number";
            LinePosition = ((IXmlLineInfo)xElement).HasLineInfo() ? ((IXmlLineInfo)xElement).LinePosition.ToString() : "No Line Position";
        }

        public override string ToString()
        {
            return LineNumber + "/" + LinePosition;
        }

    }
}
