/*
 * Parses an import file into an XElement and turns XML syntax errors and bad URIs into a null
 * result with an error code.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport._Xml
{
    internal class XMlFileReader : IReader
    {
        private const string c_ImportXML = "ImportXML: ";

        /// <summary>
        /// Reads from file.
        /// </summary>
        /// <param name="path">The file Path.</param>
        /// <param name="errorCode"></param>
        /// <returns>Returns object.</returns>
        public object ReadFromFile(string path, out ExportImportErrorCode errorCode)
        {
            // Success is preset, so a normal load leaves it unchanged; other exceptions, such as
            // IOException, propagate to the caller.
            errorCode = ExportImportErrorCode.Success;
            try
            {
                return XElement.Load(path);
            }
            catch (XmlException ex)
            {
                // Only XML parse errors show a message box, prefixed with "ImportXML: ", before
                // returning.
                MessageBox.Show(c_ImportXML + ex.Message);
                errorCode = ExportImportErrorCode.XmlInvalid;
                return null;
            }
            catch (UriFormatException)
            {
                errorCode = ExportImportErrorCode.FileFormat;
                return null;
            }
        }
    }
}
