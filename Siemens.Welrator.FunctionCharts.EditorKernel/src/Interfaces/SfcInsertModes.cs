/*
 * Insert modes: five match IELElement's insert commands, plus TextBlock.
 */
namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	public enum SfcInsertModes
	{
		None,
		Sequence,
		Simultaneous,
		Alternative,
		Jump,
		Loop,
		TextBlock
	}
}
