/*
 * Classifies exceptions by type for use in catch filters, so only the listed kinds are handled and
 * anything else keeps propagating. FileSystemUtils uses IsFileException this way to turn file
 * errors into a false result or a silent no-op. A null exception returns false from each method.
 */
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Siemens.MC.Drives.Dcc.Common.Utilities
{
    public static class ExceptionHandlerForSQ
    {
        public static bool IsArgumentException(Exception ex)
        {
            // ArgumentNullException and ArgumentOutOfRangeException derive from ArgumentException,
            // so the first test alone already decides the result.
            if (ex is ArgumentException ||
                ex is ArgumentNullException ||
                ex is ArgumentOutOfRangeException)
            {
                return true;
            }
            return false;
        }

        public static bool IsFileException(Exception ex)
        {
            // The list mixes argument, XML, encoding, security and I/O failures; the IOException
            // test also covers its subclasses, such as FileNotFoundException,
            // DirectoryNotFoundException and PathTooLongException.
            if (ex is ArgumentException ||
                ex is ArgumentNullException ||
                ex is ArgumentOutOfRangeException ||
                ex is InvalidOperationException ||
                ex is EncoderFallbackException ||
                ex is XmlException ||

                // Start exceptions used for FileService invocation
                ex is ObjectDisposedException ||
                ex is SecurityException ||
                ex is NotSupportedException ||
                ex is FileNotFoundException ||
                ex is IOException || // subclasses: e.g. FileNotFoundException, PathTooLongException, DirectoryNotFoundException
                ex is DirectoryNotFoundException ||
                ex is UnauthorizedAccessException ||
                ex is PathTooLongException ||
                ex is XmlSchemaException ||
                ex is InvalidDataException)
            {
                return true;
            }
            return false;
        }

        public static bool IsException(this Exception ex)
        {
            if (ex is null)
            {
                return false;
            }
            return true;
        }
    }
}
