namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// Expression Identifier Node.
	/// </summary>
	public class ExpressionIdentifierNode : ExpressionNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExpressionIdentifierNode"/> class.
		/// </summary>
		/// <param name="plLogic">The logical block.</param>
		public ExpressionIdentifierNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		/// <summary>
		/// Returns xml tag used for serializing xml representation. Overrides
		/// TreeNodes.BaseNode property
		/// </summary>
		public override string XmlTag
		{
			get
			{
				// XmlReadNode parses this tag back into a NodeType, so tag and ClassType must name
				// the same member. VariableDetails accepts only this ClassType.
				return NodeType.ExpressionIdentifier.ToString();
			}
		}

		/// <summary>
		/// Gets ClassType of the tree node.
		/// </summary>
		public override NodeType ClassType
		{
			get
			{
				return NodeType.ExpressionIdentifier;
			}
		}
	}
}
