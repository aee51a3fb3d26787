namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes
{
	using Siemens.Automation.CommonServices.TextEditor;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.Interfaces;

	/// <summary>
	/// A keyword of the test case language. Its text is the keyword as written.
	/// </summary>
	public abstract class KeywordNode : TokenNode
	{
		protected KeywordNode(IPLLogic plLogic, string keyword)
			: base(plLogic, keyword)
		{
		}

		public override bool HasUId
		{
			get
			{
				return true;
			}
		}
	}

	/// <summary>
	/// The keyword that opens the declaration section.
	/// </summary>
	public class VarNode : KeywordNode
	{
		public VarNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "VAR";

		public override string XmlTag
		{
			get
			{
				return NodeType.Var.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Var;
			}
		}
	}

	/// <summary>
	/// The keyword that closes the declaration section.
	/// </summary>
	public class EndVarNode : KeywordNode
	{
		public EndVarNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "END_VAR";

		public override string XmlTag
		{
			get
			{
				return NodeType.EndVar.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.EndVar;
			}
		}
	}

	/// <summary>
	/// The keyword that opens a test step.
	/// </summary>
	public class StepNode : KeywordNode
	{
		public StepNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "STEP";

		public override string XmlTag
		{
			get
			{
				return NodeType.Step.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Step;
			}
		}
	}

	/// <summary>
	/// The keyword that closes a test step.
	/// </summary>
	public class EndStepNode : KeywordNode, ISystemTestNodeElement
	{
		public EndStepNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "END_STEP";

		public bool Accept(ISystemTestTreeVisitor visitor)
		{
			return visitor.Visit(this);
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.EndStep.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.EndStep;
			}
		}
	}

	/// <summary>
	/// The keyword of a run statement.
	/// </summary>
	public class RunNode : KeywordNode
	{
		public RunNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "RUN";

		public override string XmlTag
		{
			get
			{
				return NodeType.Run.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Run;
			}
		}
	}

	/// <summary>
	/// The keyword of an assert statement.
	/// </summary>
	public class AssertNode : KeywordNode
	{
		public AssertNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "ASSERT";

		public override string XmlTag
		{
			get
			{
				return NodeType.Assert.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Assert;
			}
		}
	}

	/// <summary>
	/// The keyword of a wait statement.
	/// </summary>
	public class WaitNode : KeywordNode
	{
		public WaitNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "WAIT";

		public override string XmlTag
		{
			get
			{
				return NodeType.WAIT.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.WAIT;
			}
		}
	}

	/// <summary>
	/// The keyword that names the cycle count of a run.
	/// </summary>
	public class CyclesNode : KeywordNode
	{
		public CyclesNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "CYCLES";

		public override string XmlTag
		{
			get
			{
				return NodeType.Cycles.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Cycles;
			}
		}
	}

	/// <summary>
	/// The keyword that names the run time of a run.
	/// </summary>
	public class TimeNode : KeywordNode
	{
		public TimeNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "TIME";

		public override string XmlTag
		{
			get
			{
				return NodeType.Time.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.Time;
			}
		}
	}

	/// <summary>
	/// The keyword that opens a test case in an exchange file.
	/// </summary>
	public class TestcaseNode : KeywordNode
	{
		public TestcaseNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "TEST_CASE";

		public override string XmlTag
		{
			get
			{
				return NodeType.TEST_CASE.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.TEST_CASE;
			}
		}
	}

	/// <summary>
	/// The keyword that closes a test case in an exchange file.
	/// </summary>
	public class EndTestcaseNode : KeywordNode
	{
		public EndTestcaseNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "END_TEST_CASE";

		public override string XmlTag
		{
			get
			{
				return NodeType.END_TEST_CASE.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.END_TEST_CASE;
			}
		}
	}

	/// <summary>
	/// The keyword that opens the property block of an exchange file.
	/// </summary>
	public class PropertyNode : KeywordNode
	{
		public PropertyNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "PROPERTY";

		public override string XmlTag
		{
			get
			{
				return NodeType.PROPERTY.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.PROPERTY;
			}
		}
	}

	/// <summary>
	/// The keyword that closes the property block of an exchange file.
	/// </summary>
	public class EndPropertyNode : KeywordNode
	{
		public EndPropertyNode(IPLLogic plLogic)
			: base(plLogic, Keyword)
		{
		}

		public const string Keyword = "END_PROPERTY";

		public override string XmlTag
		{
			get
			{
				return NodeType.END_PROPERTY.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.END_PROPERTY;
			}
		}
	}
}
