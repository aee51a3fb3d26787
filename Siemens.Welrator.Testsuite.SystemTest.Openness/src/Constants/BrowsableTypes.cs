/*
 * Holds the type name string for the test case executor browsable.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.Openness.Constants
{
    class BrowsableTypes
    {
        internal const string SystemTestcaseExecutor = "Openness.SystemTest.SystemTestcaseExecutor";
    }
}
