namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// Represents a White space within a PLC program parse tree.
	/// </summary>
	public class WhiteSpaceNode : BaseNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WhiteSpaceNode"/> class.
		/// </summary>
		/// <param name="logic">Container object</param>
		public WhiteSpaceNode(IPLLogic logic) 
			: base(logic)
		{
		}
	}
}
