/*
 * Holds parameter name strings for a single system test case, a system test folder and a list of
 * test cases.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.Openness.Constants
{
  internal static class OpennessConstants
  {
    internal const string SystemTestcaseParameterName = "systemtestcase";

    internal const string SystemTestFolderParameterName = "systemTestFolder";

    internal const string SystemTestcaseListParameterName = "systemtestcaseList";
  }
}
