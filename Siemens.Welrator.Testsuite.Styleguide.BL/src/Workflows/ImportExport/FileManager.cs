/*
 * Picks an XML reader or writer for a path by its extension and wraps the outcome in a workflow
 * result whose Result dictionary carries any error codes. WriteToFile checks the path, gets a
 * writer through GetFileWriter and hands the write to it, returning the writer's own result.
 * ReadFromFile checks that the file exists and gets a reader through GetFileReader, which also
 * reports the detected format. It then turns a null read or a caught IO or NotSupported exception
 * into a Failure with an ErrorCode list. Only the ".xml" extension, in any letter case, is
 * recognised, unless the caller allows all extensions for writing.
 */
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.ImportExport;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport._Xml;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport.Interfaces;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using System;
using System.Collections.Generic;
using System.IO;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    internal class FileManager : IFileManager
    {
        /// <summary>
        /// Compared against the lower-cased extension, so "Data.XML" and "data.xml" both match.
        /// </summary>
        private const string c_Xml = ".xml";

        /// <summary>
        /// Creates the output file.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        /// <param name="allowAllExtension"></param>
        /// <returns></returns>
        public IWorkflowResult WriteToFile(string filePath, IList<TestsuiteInformation> data, bool allowAllExtension)
        {
            // The result is named after the runtime type and starts with an empty message; Status
            // and Result are filled in on each exit path below.
            IWorkflowResult result = new WorkflowResult(GetType().Name, string.Empty);
            Dictionary<string, object> output = new Dictionary<string, object>();

            if (filePath == null)
            {
                // Here ErrorCode holds a single enum value, whereas ReadFromFile stores a
                // one-element list under the same key.
                output.Add("ErrorCode", ExportImportErrorCode.Directory);
                result.Status = Status.Failure;
                result.Result = output;
                return result;
            }

            // creating a writer
            IWriter fileWriter = GetFileWriter(filePath, allowAllExtension);
            // A null writer means the extension was rejected; this failure carries an empty output
            // dictionary with no ErrorCode.
            if (fileWriter == null)
            {
                result.Status = Status.Failure;
                result.Result = output;
                return result;
            }

            // On this path the writer's own workflow result is returned unchanged and the local
            // output dictionary is not attached.
            return fileWriter.WriteToFile(filePath, data);
        }

        public IWorkflowResult ReadFromFile(string filePath, out object fileContent, out FileExtension dataFormat)
        {
            IWorkflowResult result = new WorkflowResult(GetType().Name, string.Empty);
            Dictionary<string, object> output = new Dictionary<string, object>();
            // Out parameters are set first, so every early failure leaves them as null and
            // Unknown.
            fileContent = null;
            dataFormat = FileExtension.Unknown;

            // if file doesn't exist
            if (filePath == null || !File.Exists(filePath))
            {
                output.Add("ErrorCode", new List<ExportImportErrorCode>() { ExportImportErrorCode.Directory });
                result.Result = output;
                result.Status = Status.Failure;
                return result;
            }

            // For a path such as "rules.txt" no reader is found and dataFormat stays Unknown.
            IReader fileReader = GetFileReader(filePath, out dataFormat);
            if (fileReader == null)
            {
                output.Add("ErrorCode", new List<ExportImportErrorCode>() { ExportImportErrorCode.FileFormat });
                result.Status = Status.Failure;
                result.Result = output;
                return result;
            }

            try
            {
                ExportImportErrorCode errorCode;
                // The reader signals failure by returning null and setting errorCode; that code is
                // copied into the list, and Result is assigned after the try block.
                var content = fileReader.ReadFromFile(filePath, out errorCode);
                if (content == null)
                {
                    result.Status = Status.Failure;
                    output.Add("ErrorCode", new List<ExportImportErrorCode>() { errorCode });
                }
                else
                {
                    fileContent = content;
                    result.Status = Status.Success;
                }
            }
            catch (IOException e)
            {
                // IO errors raised while reading, such as the file being removed after the
                // existence check, are reported as Directory with the exception message under
                // TargetName.
                output.Add("ErrorCode", new List<ExportImportErrorCode>() { ExportImportErrorCode.Directory });
                output.Add("TargetName", e.Message);
                result.Status = Status.Failure;
                result.Result = output;
                return result;
            }
            catch (NotSupportedException nse)
            {
                output.Add("ErrorCode", new List<ExportImportErrorCode>() { ExportImportErrorCode.Directory });
                output.Add("TargetName", nse.Message);
                result.Status = Status.Failure;
                result.Result = output;
                return result;
            }
            // Reached after both a successful read and a reader-reported failure; after a success
            // output is empty.
            result.Result = output;
            return result;
        }

        /// <summary>
        /// Gets the file writer interface.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="allowAllExtension"></param>
        /// <returns>writer interface instance</returns>
        private IWriter GetFileWriter(string filePath, bool allowAllExtension)
        {
            // With all extensions allowed, any path, for example "out.txt", gets an XML writer.
            if (allowAllExtension)
            {
                return new XmlFileWriter();
            }

            // Without that flag only ".xml" qualifies; any other extension gives null and
            // WriteToFile fails.
            return Path.GetExtension(filePath)?.ToLowerInvariant() == c_Xml ? new XmlFileWriter() : (IWriter)null;
        }

        /// <summary>
        /// Gets the file reader interface.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>IReader.</returns>
        private IReader GetFileReader(string filePath, out FileExtension dataFormat)
        {
            dataFormat = FileExtension.Unknown;

            // Checks for extension with which it is stored
            if (Path.GetExtension(filePath)?.ToLowerInvariant() == c_Xml)
            {
                dataFormat = FileExtension.Xml;
                return new XMlFileReader();
            }

            return null;
        }
    }
}
