namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes.CommentNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// A line comment: its text is what follows the "//"; a new-line child ends it.
	/// </summary>
	public class LineCommentNode : CommentNode
	{
		public LineCommentNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.LineComment.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.LineComment;
			}
		}
	}
}
