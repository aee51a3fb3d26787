using System.IO;
using System.Xml;

using Siemens.Automation.Basics.Xml;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    /// <summary>
    /// Factory for creating a secure xml reader.
    /// </summary>
    public static class SecureXmlReaderFactory
    {
        /// <summary>
        /// Creates an XmlReader with secure reader settings.
        /// </summary>
        /// <param name="stream">The stream from which the XML should be read.</param>
        /// <returns>The new XmlReader.</returns>
        public static XmlReader Create(Stream stream)
        {
            XmlReaderSettings readerSettings = SecureXmlReaderSettings.CreateXmlReaderSettings();

            // This means the stream will also be closed when the XmlReader is closed.
            readerSettings.CloseInput = true;

            return SecureXmlReader.Create(stream, readerSettings);
        }
    }
}
