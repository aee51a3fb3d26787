/*
 * Writes a collection of test suite records into a keyword-delimited text file and returns a bool
 * for success. For each record, ImportExportUtility supplies the attribute values. The block for a
 * record holds a quoted name header, a property block of six KEY : "value" lines, the raw test
 * case data and a closing keyword, with blank lines between sections. The keywords come from
 * ImportExportKeywords, so any reader of these files must match those constants and this section
 * order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.SystemTest.Common.Interface;

namespace Siemens.Welrator.Testsuite.SystemTest.BL.ImportExportHelper
{
    /// <summary>
    /// Class use to export testcase to file
    /// </summary>
    internal class ExportTestcaseToFile : IExportTestcase
    {
        /// <summary>
        /// Export test cases into a text file
        /// </summary>
        /// <param name="testsuiteInformationCollection">test suite info collection</param>
        /// <param name="path">export path</param>
        public bool ExportTestcase(ICollection<TestsuiteInformation> testsuiteInformationCollection, string path)
        {
            // A null or empty collection returns false before the path is opened, so no existing
            // file is created or truncated.
            if (testsuiteInformationCollection == null || !testsuiteInformationCollection.Any())
            {
                return false;
            }

            var importExportUtility = new ImportExportUtility();

            try
            {
                // StreamWriter with a path creates the file or overwrites an existing one. The
                // using block flushes and closes it even when a write throws.
                using (StreamWriter fileStreamWriter = new StreamWriter(path))
                {
                    // Each record becomes one block. For a record named Demo, the first line reads
                    // TEST_CASE "Demo", with the name trimmed of surrounding whitespace.
                    foreach (TestsuiteInformation testsuiteInfo in testsuiteInformationCollection)
                    {
                        //Testsuite name
                        fileStreamWriter.WriteLine(ImportExportKeywords.BeginTestcase + " " + "\"" + importExportUtility.GetTestSuiteInformationAttributeValue(testsuiteInfo, "Name").Trim() + "\"");
                        fileStreamWriter.WriteLine();

                        //Properties
                        fileStreamWriter.WriteLine(ImportExportKeywords.BeginProperty);
                        //AUTHOR
                        WriteProperty(fileStreamWriter, ImportExportKeywords.Author,
                            importExportUtility.GetTestSuiteInformationAttributeValue(testsuiteInfo, "Author").Trim());

                        //VERSION
                        WriteProperty(fileStreamWriter, ImportExportKeywords.Version,
                            importExportUtility.GetTestSuiteInformationAttributeValue(testsuiteInfo, "Version").Trim());

                        //COMMENT
                        WriteProperty(fileStreamWriter, ImportExportKeywords.Comment,
                            importExportUtility.GetTestSuiteInformationAttributeValue(testsuiteInfo, "Comment").Trim());

                        //SERVER_ADDRESS
                        WriteProperty(fileStreamWriter, ImportExportKeywords.ServerAddress,
                            importExportUtility.GetTestSuiteInformationAttributeValue(testsuiteInfo, "OpcuaAddress").Trim());

                        //FOLDER_PATH
                        WriteProperty(fileStreamWriter, ImportExportKeywords.FolderPath,
                            importExportUtility.GetTestSuiteInformationAttributeValue(testsuiteInfo, "TargetFolderPath").Trim());

                        //SELECTED_SERVER_INTERFACE
                        WriteProperty(fileStreamWriter, ImportExportKeywords.SelectedServerInterface,
                            importExportUtility.GetTestSuiteInformationAttributeValue(testsuiteInfo, "ServerInterfaceType").Trim());

                        fileStreamWriter.WriteLine(ImportExportKeywords.EndProperty);
                        // The test case data line that follows is written as returned, without
                        // Trim. Its own line breaks and whitespace reach the file verbatim between
                        // the property block and END_TEST_CASE.
                        fileStreamWriter.WriteLine();

                        //Test Suite Data
                        fileStreamWriter.WriteLine(
                            $"{importExportUtility.GetTestSuiteInformationAttributeValue(testsuiteInfo, "TestcaseData")}");
                        fileStreamWriter.WriteLine();

                        //Closing Testsuite
                        fileStreamWriter.WriteLine(ImportExportKeywords.EndTestcase);
                        // The trailing blank line separates this END_TEST_CASE from the next
                        // record's TEST_CASE header.
                        fileStreamWriter.WriteLine();
                    }
                }

                return true;
            }
            catch (IOException)
            {
                // Only IOException is turned into false. Other exceptions, such as
                // UnauthorizedAccessException for a denied path, propagate. A file already
                // truncated or partly written stays on disk.
                return false;
            }
        }

        /// <summary>
        /// Write property into file
        /// </summary>
        /// <param name="writer">Text Writer</param>
        /// <param name="propertyName">property name</param>
        /// <param name="propertyValue">property value</param>
        private void WriteProperty(TextWriter writer, string propertyName, string propertyValue)
        {
            // Produces one property line with the value wrapped in double quotes as given. For
            // example, VERSION and 1.0 give VERSION : "1.0".
            writer.WriteLine(propertyName + " : " + "\"" + propertyValue + "\"");
        }
    }
}
