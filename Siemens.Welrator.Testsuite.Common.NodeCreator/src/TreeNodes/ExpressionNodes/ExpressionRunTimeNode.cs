namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// Expression Run time node.
	/// </summary>
	public class ExpressionRunTimeNode : ExpressionNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExpressionRunTimeNode"/> class.
		/// </summary>
		/// <param name="plLogic">The pl logic.</param>
		public ExpressionRunTimeNode(IPLLogic plLogic)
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
				// XmlReadNode parses this tag back into a NodeType, so tag and ClassType must name
				// the same member.
				return NodeType.ExpressionRunTime.ToString();
			}
		}

		/// <summary>
		/// Gets ClassType of the tree node.
		/// </summary>
		public override NodeType ClassType
		{
			get
			{
				return NodeType.ExpressionRunTime;
			}
		}
	}
}
