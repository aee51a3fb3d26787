namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// Represents a single space within a PLC program parse tree.
	/// </summary>
	public class BlankNode : WhiteSpaceNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BlankNode"/> class.
		/// </summary>
		/// <param name="plLogic">Container object</param>
		public BlankNode(IPLLogic plLogic) 
			: base(plLogic)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BlankNode" /> class.
		/// </summary>
		/// <param name="plLogic">The pl logic.</param>
		/// <param name="value">The value.</param>
		public BlankNode(IPLLogic plLogic, ushort value) 
			: base(plLogic)
		{
			// The single-argument constructor leaves NumBlanks at its default. Only this overload
			// sets the count.
			this.NumBlanks = value;
		}

		/// <summary>
		/// Returns xml tag used for serializing xml representation. Implements PLINode inherited property XmlTag
		/// </summary>
		public override string XmlTag
		{
			get
			{
				return NodeType.Blank.ToString();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this node is blank.
		/// </summary>
		/// <value>
		///  <c>true</c> if this instance is blank; otherwise, <c>false</c>.
		/// </value>
		public override bool IsBlank
		{
			get
			{
				return true;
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
				// Blanks never draw UIds, so whitespace does not consume the shared counter.
				return false;
			}
		}

		/// <summary>
		/// Gets a value representing how to draw node from predefined set of draw styles
		/// </summary>
		public override int DrawStyleID
		{
			get
			{
				return 2;
			}
		}

		/// <summary>
		/// Gets ClassType of the tree node.
		/// </summary>
		public override NodeType ClassType
		{
			get
			{
				// TreeHelper.IsNonConstructNode tests the BlankNode class, not this value.
				return NodeType.Blank;
			}
		}
	}
}
