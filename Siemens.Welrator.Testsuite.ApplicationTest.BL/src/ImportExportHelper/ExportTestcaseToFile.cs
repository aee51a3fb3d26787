/*
 * Writes a list of test cases to a text file in the keyword layout that ApplicationTestFileReader
 * parses back. Each case becomes a TEST_CASE line with the quoted name, a PROPERTY block with four
 * quoted attributes, the stored body text and END_TEST_CASE. All values are looked up by key
 * through ImportExportUtility, and each call replaces the whole file.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;
using System.IO;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper
{
    /// <summary>
    /// Specifies the application level export testcase to file
    /// </summary>
    class ExportTestcaseToFile : IExportTestcase
    {

        #region Methods
        /// <summary>
        /// Export test case to file.
        /// </summary>
        /// <param name="testcaseCollection">Input list of test case's information available in the file.</param>
        /// <param name="path">Specifies the path</param>
        public bool ExportTestcase( List<TestsuiteInformation> testcaseCollection, string path)
        {

            // A null or empty list writes nothing and leaves any existing file untouched.
            if (testcaseCollection == null || testcaseCollection.Count == 0)
            {
                return false;
            }

            var importExport = new ImportExportUtility();
 
            try
            {
                // The StreamWriter constructor creates or overwrites the file, and the using block
                // closes it even when a write throws.
                using (StreamWriter sw = new StreamWriter(path))
                {

                    foreach (TestsuiteInformation testsuiteInformation in testcaseCollection)
                    {

                        // The name is trimmed and wrapped in a single pair of quotes, which is the
                        // form IsTestcaseNameComplete accepts when the file is read back.
                        sw.WriteLine("TEST_CASE" + " " + "\"" +
                                     importExport.GetTestSuiteInformationAttributeValue(
                                         testsuiteInformation, "Name").Trim()  + "\"");

                        sw.WriteLine();
                        sw.WriteLine("PROPERTY");
                        sw.WriteLine("AUTHOR" + " : \"" + importExport.GetTestSuiteInformationAttributeValue(
                                         testsuiteInformation, "Author").Trim() +  "\"");
                        sw.WriteLine("VERSION" + " : \"" + importExport.GetTestSuiteInformationAttributeValue(
                                         testsuiteInformation, "Version").Trim() + "\"");
                        sw.WriteLine("COMMENT" + " : \"" + importExport.GetTestSuiteInformationAttributeValue(
                                         testsuiteInformation, "Comment").Trim() + "\"");
                        sw.WriteLine("SCOPE" + " : \"" + importExport.GetTestSuiteInformationAttributeValue(
                                         testsuiteInformation, "Scope").Trim() + "\"");
                        sw.WriteLine("END_PROPERTY");
                        sw.WriteLine();

                        // The body is written unquoted, exactly as stored; the blank line before
                        // it is dropped by the reader when the body resumes after END_PROPERTY.
                        sw.WriteLine(importExport.GetTestSuiteInformationAttributeValue(testsuiteInformation, "TestcaseData"));
                        sw.WriteLine();
                        sw.WriteLine("END_TEST_CASE");
                        sw.WriteLine();
                    }
                }

                // This is returned only after every case has been written and the writer has been
                // closed.
                return true;
            }
            catch (IOException)
            {
              
                // Only IOException maps to false; other exceptions, such as
                // UnauthorizedAccessException, propagate, and the file may be left partly written.
                return false;
            }


        }

        #endregion
    }
}
