/*
 * Declares an interface that extends IELElement and adds no members of its own.
 */
namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	public interface IELTransition : IELElement
	{
	}
}
