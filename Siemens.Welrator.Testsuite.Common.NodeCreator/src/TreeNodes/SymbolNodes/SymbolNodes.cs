namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// A punctuation or operator token of the test case language.
	/// </summary>
	public abstract class SymbolNode : TokenNode
	{
		protected SymbolNode(IPLLogic plLogic, string token)
			: base(plLogic, token)
		{
		}
	}

	/// <summary>
	/// The semicolon that ends a statement.
	/// </summary>
	public class SemicolonNode : SymbolNode
	{
		public SemicolonNode(IPLLogic plLogic)
			: base(plLogic, TokenString)
		{
		}

		public const string TokenString = ";";

		public override string XmlTag
		{
			get
			{
				return NodeType.Semicolon.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Semicolon;
			}
		}
	}

	/// <summary>
	/// The dot between the parts of a member name and after ASSERT.
	/// </summary>
	public class DotNode : SymbolNode
	{
		public DotNode(IPLLogic plLogic)
			: base(plLogic, TokenString)
		{
		}

		public const string TokenString = ".";

		public override string XmlTag
		{
			get
			{
				return NodeType.Dot.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Dot;
			}
		}
	}

	/// <summary>
	/// The comma between arguments.
	/// </summary>
	public class CommaNode : SymbolNode
	{
		public CommaNode(IPLLogic plLogic)
			: base(plLogic, TokenString)
		{
		}

		public const string TokenString = ",";

		public override string XmlTag
		{
			get
			{
				return NodeType.Comma.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Comma;
			}
		}
	}

	/// <summary>
	/// The colon after STEP and in an alias declaration.
	/// </summary>
	public class ColonNode : SymbolNode
	{
		public ColonNode(IPLLogic plLogic)
			: base(plLogic, TokenString)
		{
		}

		public const string TokenString = ":";

		public override string XmlTag
		{
			get
			{
				return NodeType.Colon.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Colon;
			}
		}
	}

	/// <summary>
	/// The assignment operator.
	/// </summary>
	public class AssignNode : SymbolNode
	{
		public AssignNode(IPLLogic plLogic)
			: base(plLogic, TokenString)
		{
		}

		public const string TokenString = ":=";

		public override string XmlTag
		{
			get
			{
				return NodeType.Assign.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Assign;
			}
		}
	}

	/// <summary>
	/// The equals sign of a run condition and of a property.
	/// </summary>
	public class EqualsNode : SymbolNode
	{
		public EqualsNode(IPLLogic plLogic)
			: base(plLogic, TokenString)
		{
		}

		public const string TokenString = "=";

		public override string XmlTag
		{
			get
			{
				return NodeType.Equals.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Equals;
			}
		}
	}

	/// <summary>
	/// The opening bracket of an argument list.
	/// </summary>
	public class LeftRoundBracketNode : SymbolNode
	{
		public LeftRoundBracketNode(IPLLogic plLogic)
			: base(plLogic, TokenString)
		{
		}

		public const string TokenString = "(";

		public override string XmlTag
		{
			get
			{
				return NodeType.LeftRoundBracket.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.LeftRoundBracket;
			}
		}
	}

	/// <summary>
	/// The closing bracket of an argument list.
	/// </summary>
	public class RightRoundBracketNode : SymbolNode
	{
		public RightRoundBracketNode(IPLLogic plLogic)
			: base(plLogic, TokenString)
		{
		}

		public const string TokenString = ")";

		public override string XmlTag
		{
			get
			{
				return NodeType.RightRoundBracket.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.RightRoundBracket;
			}
		}
	}

	/// <summary>
	/// The opening bracket of an array index.
	/// </summary>
	public class LeftSquareBracketNode : SymbolNode
	{
		public LeftSquareBracketNode(IPLLogic plLogic)
			: base(plLogic, TokenString)
		{
		}

		public const string TokenString = "[";

		public override string XmlTag
		{
			get
			{
				return NodeType.LeftSquareBracket.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.LeftSquareBracket;
			}
		}
	}

	/// <summary>
	/// The closing bracket of an array index.
	/// </summary>
	public class RightSquareBracketNode : SymbolNode
	{
		public RightSquareBracketNode(IPLLogic plLogic)
			: base(plLogic, TokenString)
		{
		}

		public const string TokenString = "]";

		public override string XmlTag
		{
			get
			{
				return NodeType.RightSquareBracket.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.RightSquareBracket;
			}
		}
	}
}
