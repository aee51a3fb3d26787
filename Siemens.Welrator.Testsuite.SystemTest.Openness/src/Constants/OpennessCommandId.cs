/*
 * Defines the command ID strings that the dispatcher uses both as handler keys and as
 * license-checked IDs.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.Openness.Constants
{
  internal static class OpennessCommandId
  {
    internal const string ImportOpennessTestcase= "Testsuite.SystemTest.Openness.ImportTestcase";

    internal const string ExecuteTestcase = "Testsuite.SystemTest.Openness.ExecuteTestcase";

    internal const string ExportOpennessTestcase = "Testsuite.SystemTest.Openness.ExportTestcase";
  }
}
