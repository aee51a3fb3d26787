namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// Represents a NewLine within a PLC program parse tree.
	/// </summary>
	public class NewLineNode : WhiteSpaceNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NewLineNode"/> class.
		/// </summary>
		/// <param name="plLogic">Container object</param>
		public NewLineNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		/// <summary>
		/// Gets a value indicating whether this node is line end.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is line end; otherwise, <c>false</c>.
		/// </value>
		public override bool IsLineEnd
		{
			get
			{
				// TreeHelper treats new lines as non-construct nodes and inserts new nodes before
				// trailing runs of them.
				return true;
			}
		}

		/// <summary>
		/// Returns xml tag used for serializing xml representation. Overrides PLINode.XmlTag property.
		/// </summary>
		public override string XmlTag
		{
			get
			{
				return NodeType.NewLine.ToString();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this block allows unique identifier.
		/// Implements PLINode virtual property HasUId.
		/// </summary>
		public override bool HasUId
		{
			get
			{
				// New lines never draw UIds, including those BuildTreeForLineComment adds under
				// line comments.
				return false;
			}
		}

		/// <summary>
		/// Gets ClassType of the tree node.
		/// </summary>
		public override NodeType ClassType
		{
			get
			{
				return NodeType.NewLine;
			}
		}
	}
}
