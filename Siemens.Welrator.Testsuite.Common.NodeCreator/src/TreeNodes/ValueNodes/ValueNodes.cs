namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes
{
	using Siemens.Automation.CommonServices.TextEditor;

	/// <summary>
	/// A literal value. Its text is the literal as written.
	/// </summary>
	public abstract class ValueNode : BaseNode
	{
		protected ValueNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}
	}

	/// <summary>
	/// A name: an alias, a step name, an assert method or a part of a member name.
	/// </summary>
	public class IdentifierNode : BaseNode
	{
		public IdentifierNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.Identifier.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Identifier;
			}
		}
	}

	/// <summary>
	/// An integer or real literal, also with a type prefix (INT#5, 16#FF, 1.5E3).
	/// </summary>
	public class NumberNode : ValueNode
	{
		public NumberNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.Number.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Number;
			}
		}
	}

	/// <summary>
	/// TRUE or FALSE.
	/// </summary>
	public class BoolNode : ValueNode
	{
		public BoolNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.Bool.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Bool;
			}
		}
	}

	/// <summary>
	/// A character literal ('a', CHAR#'a').
	/// </summary>
	public class CharNode : ValueNode
	{
		public CharNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.Char.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Char;
			}
		}
	}

	/// <summary>
	/// A wide character literal (WCHAR#'a').
	/// </summary>
	public class WCharNode : ValueNode
	{
		public WCharNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.WChar.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.WChar;
			}
		}
	}

	/// <summary>
	/// A string literal ('text', STRING#'text').
	/// </summary>
	public class StringNode : ValueNode
	{
		public StringNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.String.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.String;
			}
		}
	}

	/// <summary>
	/// A wide string literal (WSTRING#'text').
	/// </summary>
	public class WStringNode : ValueNode
	{
		public WStringNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.WString.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.WString;
			}
		}
	}

	/// <summary>
	/// A time, date or time-of-day literal (T#1s, LT#5ms, D#2020-01-01, TOD#10:00:00).
	/// </summary>
	public class TimeFormatNode : ValueNode
	{
		public TimeFormatNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.TimeFormat.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.TimeFormat;
			}
		}
	}
}
