/*
 * Static entry point that wraps an IDataSource in a new DataContainer exposed as IDataContainer.
 */
namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Data
{
    public static class DataContainer
    {
        public static IDataContainer<TData> From<TData>(IDataSource<TData> source)
        {
            return new DataContainer<TData>(source);
        }
    }
}
