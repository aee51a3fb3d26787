/*
 * Declares the contract for writing a list of testcase information entries to a given path, with a
 * boolean result.
 */
using Siemens.Welrator.Testsuite.Common.Entity;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Interfaces
{
    /// <summary>
    /// Interface for Testcase Export
    /// </summary>
    internal interface IExportTestcase
    {
        bool ExportTestcase(List<TestsuiteInformation> testcaseCollection, string path);
    }
}
