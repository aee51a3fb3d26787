/*
 * Exposes the read-only AutoCompletionFilter that a behaviour carries.
 */
namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    public interface IFilterBehaviour
    {
        AutoCompletionFilter Filter { get; }
    }
}
