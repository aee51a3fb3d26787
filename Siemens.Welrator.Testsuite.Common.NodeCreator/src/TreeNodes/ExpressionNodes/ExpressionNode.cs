namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// Expression Node.
	/// </summary>
	public class ExpressionNode : BaseNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExpressionNode"/> class.
		/// </summary>
		/// <param name="plLogic">Container object.</param>
		public ExpressionNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		/// <summary>
		/// Returns xml tag used for serializing xml representation. Implements
		/// TreeNodes.BaseNode inherited property XmlTag
		/// </summary>
		public override string XmlTag
		{
			get
			{
				// This tag is resolved on reading only if NodeType has a member named
				// "Expression". ClassType is not overridden, so it keeps BaseNode's default.
				return "Expression";
			}
		}
	}
}
