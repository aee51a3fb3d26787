using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.SystemTest.Common.Interfaces
{
    /// <summary>
    /// Reads the test cases of a system test file.
    /// </summary>
    internal interface IImportTestcase
    {
        bool ImportTestcases(string filePath, bool extensionToBeValidated, out List<TestsuiteInformation> testcaseCollection);
    }
}

namespace Siemens.Welrator.Testsuite.SystemTest.Common.Interface
{
    /// <summary>
    /// Writes test cases to a system test file.
    /// </summary>
    internal interface IExportTestcase
    {
        bool ExportTestcase(ICollection<TestsuiteInformation> testsuiteInformationCollection, string path);
    }
}
