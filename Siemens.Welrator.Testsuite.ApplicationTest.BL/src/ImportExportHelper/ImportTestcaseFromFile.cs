using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper
{
    /// <summary>
    /// Specifies the application level import testcase from file
    /// </summary>
    class ImportTestcaseFromFile : IImportTestcase
    {
        #region Methods
        /// <summary>
        /// Import test case from file
        /// </summary>
        /// <param name="filePath">Specifies the file path</param>
        /// <param name="extensionToBeValidated">Specifies whether the file extension is checked</param>
        /// <param name="testcaseCollection">Return the list of test case's information available in the file.</param>
        /// <returns>Returns true when test cases were read otherwise false</returns>
        public bool ImportTestcases(string filePath, bool extensionToBeValidated, out List<TestsuiteInformation> testcaseCollection)
        {
            // An empty path throws here, although the reader on its own would return an empty
            // list.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            testcaseCollection = new List<TestsuiteInformation>();

            if (extensionToBeValidated)
            {
                // The extension check ignores case, so ".TAT" also passes.
                if (!filePath.EndsWith(".tat", StringComparison.InvariantCultureIgnoreCase)) //Valid extension
                {
                    return false;
                }
            }

            ApplicationTestFileReader fileReader = new ApplicationTestFileReader();


            testcaseCollection = fileReader.ReadAttFile(filePath);

            // Records carrying format errors still count. False only means nothing was read, for
            // example a file of blank lines. The out list is never null.
            return testcaseCollection.Count != 0;

        }
        #endregion
    }
}
