namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes.CommentNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// Standard comment node.
	/// </summary>
	public abstract class CommentNode : WhiteSpaceNode
	{
		/// <summary>
		/// Gets a value indicating whether unique identifier is allowed.
		/// Implements PLINode inherited virtual property HasUId
		/// </summary>
		public override bool HasUId
		{
			get
			{
				// Comments never draw UIds from the shared provider.
				return false;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CommentNode"/> class.
		/// </summary>
		/// <param name="plLogic">Container object.</param>
		protected CommentNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		/// <summary>
		/// Gets a value indicating whether this node is a comment.
		/// </summary>
		/// <value>
		///  <c>true</c> if this instance is a comment; otherwise<c> false</c>.
		/// </value>
		public override bool IsComment
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this node is a whitespace.
		/// </summary>
		/// <value>
		///  <c>true</c> if this instance is a whitespace; otherwise<c> false</c>.
		/// </value>
		public override bool IsWhitespace
		{
			get
			{
				// False even though this derives from WhiteSpaceNode. GetErrorNode still skips
				// comments through IsComment.
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this node has data.
		/// </summary>
		/// <value>
		///  <c>true</c> if node has data; otherwise<c> false</c>.
		/// </value>
		public override bool HasData
		{
			get
			{
				// Always true, even when the comment text is empty.
				return true;
			}
		}
	}
}
