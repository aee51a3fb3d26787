namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes
{
	using System;

	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// Token Node
	/// </summary>
	public class TokenNode : BaseNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TokenNode"/> class.
		/// </summary>
		/// <param name="plLogic">Container object</param>
		public TokenNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TokenNode"/> class.
		/// </summary>
		/// <param name="plLogic">Container object.</param>
		/// <param name="nodeText">The node text.</param>
		/// <exception cref="System.ArgumentNullException">Argument is null.</exception>
		public TokenNode(IPLLogic plLogic, string nodeText)
			: this(plLogic)
		{
			// Only null is rejected; an empty token text is accepted.
			if (nodeText == null)
			{
				throw new ArgumentNullException("nodeText");
			}

			this.TEBase = nodeText;
		}

		/// <summary>
		/// Returns xml tag used for serializing xml representation. Implements
		/// PLINode TreeNodes.BaseNode inherited property XmlTag
		/// </summary>
		public override string XmlTag
		{
			get
			{
				return NodeType.Token.ToString();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this block allows unique identifier.
		/// Implements PLINode virtual property HasUId. Overridden in Token to
		/// prevent unique id creation for this type of node
		/// </summary>
		public override bool HasUId
		{
			get
			{
				// Tokens never draw UIds, so building many tokens leaves the shared counter
				// untouched.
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
				return NodeType.Token;
			}
		}
	}
}
