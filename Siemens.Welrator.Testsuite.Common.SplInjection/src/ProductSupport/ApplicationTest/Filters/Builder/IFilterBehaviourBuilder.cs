/*
 * Builder contract whose single Build call produces an IFilterBehaviour.
 */
namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters.Builder
{
    public interface IFilterBehaviourBuilder
    {
        IFilterBehaviour Build();
    }
}
