using System.Linq;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.SystemTest.Common.Helpers
{
    /// <summary>
    /// Reads the attribute lists a system test case stores (MetaInfo, ExecutionInfo,
    /// ApplicationInfo): a root element whose children are &lt;Attribute key="..." value="..."/&gt;.
    /// </summary>
    internal class XmlDataExtractor
    {
        /// <summary>
        /// The value of the attribute entry with the given key, or null when there is none.
        /// Malformed XML throws XmlException.
        /// </summary>
        internal string ReadPropertyValueFromXml(string xmlData, string key)
        {
            return XElement.Parse(xmlData).Elements("Attribute")
                .FirstOrDefault(attribute => (string)attribute.Attribute("key") == key)?.Attribute("value")?.Value;
        }
    }
}
