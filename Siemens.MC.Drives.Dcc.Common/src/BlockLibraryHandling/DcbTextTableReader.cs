using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Siemens.Automation.Basics.Xml;
using Siemens.MC.Drives.Dcc.Common.Utilities;

namespace Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling
{
    /// <summary>
    /// Class for reading BT text tables xml stream
    /// </summary>
    public static class DcbTextTableReader
    {
        /// <summary>
        /// Texttable Xml attribute id
        /// </summary>
        const string s_AttributeId = "Id";
        /// <summary>
        /// Texttable Xml attribute txt
        /// </summary>
        const string s_AttributeTxt = "Txt";

        /// <summary>
        /// Load Dictionary of texts. Loaded texts are loaded in format of id and text.
        /// </summary>
        /// <param name="xmlStream">BT text tables xml stream</param>
        /// <returns>Return empty dictionary if reader fail</returns>
        public static Dictionary<string, string> LoadTextTable(Stream xmlStream)
        {
            var result = new Dictionary<string, string>();

            // Every descendant of the root, at any depth, is read as an entry and must carry both
            // Id and Txt. A missing attribute throws NullReferenceException and a repeated Id
            // throws ArgumentException. Only Txt is trimmed.
            var doc = ReadXmlDocumentSafe(xmlStream);
            if (doc == null)
            {
                // Only exceptions accepted by IsFileException produce this empty table. Any other
                // load failure propagates.
                return result;
            }

            // iterate all items which represetn translated string for certain language
            foreach (var element in doc.Root.Descendants())
            {
                // Create dictionary of id(key) and string(value)
                result.Add(element.Attribute(s_AttributeId).Value, element.Attribute(s_AttributeTxt).Value.Trim());
            }
            return result;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1031: Do not catch general exception types",
            Justification = "It is necessary")]
        private static XDocument ReadXmlDocumentSafe(Stream stream)
        {
            try
            {
                return SecureXDocument.Load(stream);
            }
            catch (System.Exception ex)
                // Catch a base class 'Exception' instead of two individual types FileNotFoundException and DirectoryNotFoundException will enhance the readability of the code
                when (ExceptionHandlerForSQ.IsFileException(ex))
            {
                return null;
            }
        }
    }
}
