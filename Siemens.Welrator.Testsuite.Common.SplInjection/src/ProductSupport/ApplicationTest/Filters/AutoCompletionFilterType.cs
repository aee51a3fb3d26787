/*
 * Four kinds of auto-completion filter, valued 0 to 3 in declaration order.
 */
namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    public enum AutoCompletionFilterType
    {
        Operator,
        True,
        False,
        Complex
    }
}
