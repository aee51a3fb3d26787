/*
 * Two outcomes of an assert step's actual-versus-expected comparison.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency
{
    internal enum AssertStatus
    {
        Success,

        Failure
    }
}
