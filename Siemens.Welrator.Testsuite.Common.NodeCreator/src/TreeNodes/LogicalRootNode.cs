namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// Root Node
	/// </summary>
	public class LogicalRootNode : BaseNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LogicalRootNode"/> class.
		/// </summary>
		/// <param name="plLogic">The plL logic.</param>
		public LogicalRootNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		/// <summary>
		/// Gets a value indicating whether this node can be a logical root.
		/// </summary>
		/// <value>
		///  <c>true </c>; otherwise<c> false</c>.
		/// </value>
		public override bool IsLogicalRoot
		{
			get
			{
				// TreeHelper.Find and Context both stop at this node, which makes it the top of
				// every rearrangement.
				return true;
			}
		}

		/// <summary>
		/// Returns xml tag used for serializing xml representation. Implements BaseNode
		/// inherited property XmlTag
		/// </summary>
		public override string XmlTag
		{
			get
			{
				// XmlReadNode parses the tag back into a NodeType, so the tag must name the same
				// member as ClassType.
				return NodeType.Root.ToString();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this block allows unique identifier.
		/// Implements PLINode inherited virtual property HasUId. Overriden to BaseNode implementation
		/// to prevent unique identifier creation for this type of node
		/// </summary>
		public override bool HasUId
		{
			get
			{
				// Constructing the root never draws a UId from the shared provider.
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
				return NodeType.Root;
			}
		}
	}
}
