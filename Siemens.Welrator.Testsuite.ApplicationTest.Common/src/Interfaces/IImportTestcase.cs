using Siemens.Welrator.Testsuite.Common.Entity;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Interfaces
{
    /// <summary>
    /// Interface for Testcase Import mechanism
    /// Defines Actions to be performed during / after testcase import file parsing
    /// </summary>
    internal interface IImportTestcase
    {
        /// <summary>
        /// Every implementation must assign testcaseCollection, even when the method returns false.
        /// </summary>
        bool ImportTestcases(string filePath, bool extensionToBeValidated, out List<TestsuiteInformation> testcaseCollection);
    }
}
