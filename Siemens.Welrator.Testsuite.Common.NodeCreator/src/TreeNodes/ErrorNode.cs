namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// Error Node.
	/// </summary>
	public class ErrorNode : BaseNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorNode"/> class.
		/// </summary>
		/// <param name="plLogic">Container object</param>
		public ErrorNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		/// <summary>
		/// Returns xml tag used for serializing xml representation. Implements PLINode inherited property XmlTag
		/// </summary>
		public override string XmlTag
		{
			get
			{
				return NodeType.Error.ToString();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this block allows unique identifier.
		/// Implements PLINode virtual property HasUId. Overridden in ErrorNode to
		/// allow unique id creation for this type of node
		/// </summary>
		public override bool HasUId
		{
			get
			{
				// Restated so that intermediate base classes overriding HasUId cannot switch it
				// off for error nodes.
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this node has any data. An error node
		/// is defined to have data by checking lack of emptiness of TEBase
		/// </summary>
		public override bool HasData
		{
			get
			{
				// An error node whose TEBase is null or empty is reported as having no data.
				return !string.IsNullOrEmpty(this.TEBase);
			}
		}

		/// <summary>
		/// Gets ClassType of the tree node.
		/// </summary>
		public override NodeType ClassType
		{
			get
			{
				return NodeType.Error;
			}
		}
	}
}
