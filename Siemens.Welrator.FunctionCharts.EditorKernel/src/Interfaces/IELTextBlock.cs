/*
 * Declares an interface that extends IEL and adds no members of its own.
 */
namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	public interface IELTextBlock : IEL
	{
	}
}
