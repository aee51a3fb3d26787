namespace Siemens.Welrator.Testsuite.SystemTest.BL.ImportExportHelper
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.SystemTest.Common.Interfaces;

    /// <summary>
    /// Imports testcase from file
    /// </summary>
    internal class ImportTestcaseFromFile : IImportTestcase
    {
        /// <summary>
        /// Fill and populates the testcase data access collection using 
        /// testcase details that is read from file.
        /// </summary>
        /// <param name="filePath">The complete path of the source file.</param>
        /// <param name="extensionToBeValidated">
        /// True or false, indicating whether to validate the file extension or not."
        /// </param>
        /// <param name="testcaseCollection">List of testcase details imported from the file.</param>
        /// <returns>
        /// True/False, indicating whether the function could successfully import the 
        /// testcase collection
        /// </returns>
        public bool ImportTestcases(string filePath, bool extensionToBeValidated, out List<TestsuiteInformation> testcaseCollection)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                // An empty path is also rejected with ArgumentNullException.
                throw new ArgumentNullException(nameof(filePath));
            }

            // The list is assigned before any return, so callers never receive a null list.
            testcaseCollection = new List<TestsuiteInformation>();

            // The match is case-insensitive, so ".TST" and ".Tat" pass.
            bool isExtensionValid = filePath.EndsWith(".tst", StringComparison.InvariantCultureIgnoreCase) ||
                                    filePath.EndsWith(".tat", StringComparison.InvariantCultureIgnoreCase);

            // With validation off, a file with any extension is read.
            if (extensionToBeValidated && !isExtensionValid)
            {
                return false;
            }

            var fileReader = new SystemTestFileReader();
            testcaseCollection = fileReader.ReadFile(filePath);

            // A readable file that holds no test cases also reports failure.
            return testcaseCollection.Count != 0;
        }
    }
}
