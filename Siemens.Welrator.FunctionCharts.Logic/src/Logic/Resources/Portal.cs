/*
 * Public class with only an empty parameterless constructor.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Resources
{
    public class Portal
    {
        public Portal()
        {
        }
    }
}
