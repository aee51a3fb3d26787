namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes
{
	using System.Linq;
	using Siemens.Automation.CommonServices.TextEditor;
	using Siemens.Automation.CommonServices.TextEditor.Tree;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.Interfaces;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;

	/// <summary>
	/// A statement or section of a test case; its children are the tokens and statements it is made of.
	/// </summary>
	public class StatementNode : BaseNode
	{
		public StatementNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		/// <summary>
		/// Gets a value indicating whether the statement and everything in it parsed without an error.
		/// </summary>
		public bool IsStatementValid
		{
			get
			{
				return !this.HasError && !this.Descendants().OfType<BaseNode>().Any(node => node.HasError);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the statement ends with its closing token (semicolon or END_ keyword).
		/// </summary>
		public bool IsComplete
		{
			get
			{
				PLINode last = this.LastChild;
				while (last != null && (last.IsWhitespace || last.IsComment))
				{
					last = last.PrevSib;
				}

				return last is SemicolonNode || last is EndStepNode || last is EndVarNode;
			}
		}
	}

	/// <summary>
	/// The declaration section: VAR, its alias declarations, END_VAR.
	/// </summary>
	public class StatementVarNode : StatementNode
	{
		public StatementVarNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public override bool IsFoldable
		{
			get
			{
				return true;
			}
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.StatementVar.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.StatementVar;
			}
		}
	}

	/// <summary>
	/// A test step: STEP, colon, its name, its statements, END_STEP.
	/// </summary>
	public class StatementStepNode : StatementNode, IAtfNodeElement, ISystemTestNodeElement, IPreSemanticNodeElement
	{
		public StatementStepNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		/// <summary>
		/// Gets the step's name as written (the identifier after STEP:), or null.
		/// </summary>
		public IdentifierNode StepNameNode
		{
			get
			{
				return this.Children().OfType<IdentifierNode>().FirstOrDefault();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the step is closed by END_STEP, so that its fold is shown.
		/// </summary>
		public bool IsFoldVisible
		{
			get
			{
				return this.IsComplete;
			}
		}

		/// <summary>
		/// Returns the step's name without its quotes, or an empty string for a step without a name.
		/// </summary>
		public string GetStepName()
		{
			return this.StepNameNode?.DeepText.Trim().Trim('"') ?? string.Empty;
		}

		public void Accept(IAtfTreeVisitor visitor)
		{
			visitor.Visit(this);
		}

		public bool Accept(ISystemTestTreeVisitor visitor)
		{
			return visitor.Visit(this);
		}

		public void Accept(IPreSemanticTreeVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override bool IsFoldable
		{
			get
			{
				return true;
			}
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.StatementStep.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.StatementStep;
			}
		}
	}

	/// <summary>
	/// An alias declaration: the alias, colon, the PLC member, optionally := and its start value, semicolon.
	/// </summary>
	public class StatementAliasNode : StatementNode, IAtfNodeElement, ISystemTestNodeElement, IPreSemanticNodeElement
	{
		public StatementAliasNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		/// <summary>
		/// Gets the alias as written (its first token, quotes included).
		/// </summary>
		public string Name
		{
			get
			{
				return this.FirstChild?.DeepText ?? string.Empty;
			}
		}

		public void Accept(IAtfTreeVisitor visitor)
		{
			visitor.Visit(this);
		}

		public bool Accept(ISystemTestTreeVisitor visitor)
		{
			return visitor.Visit(this);
		}

		public void Accept(IPreSemanticTreeVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.StatementAlias.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.StatementAlias;
			}
		}
	}

	/// <summary>
	/// An assignment: a member or alias, :=, a value, semicolon.
	/// </summary>
	public class StatementAssignNode : StatementNode, IAtfNodeElement, ISystemTestNodeElement
	{
		public StatementAssignNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public void Accept(IAtfTreeVisitor visitor)
		{
			visitor.Visit(this);
		}

		public bool Accept(ISystemTestTreeVisitor visitor)
		{
			return visitor.Visit(this);
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.StatementAssign.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.StatementAssign;
			}
		}
	}

	/// <summary>
	/// A run: RUN with a cycle or a time expression, semicolon.
	/// </summary>
	public class StatementRunNode : StatementNode, IAtfNodeElement
	{
		public StatementRunNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public void Accept(IAtfTreeVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.StatementRun.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.StatementRun;
			}
		}
	}

	/// <summary>
	/// An assert: ASSERT, dot, the method, and in brackets the member and the expected values, semicolon.
	/// </summary>
	public class StatementAssertNode : StatementNode, IAtfNodeElement, ISystemTestNodeElement
	{
		public StatementAssertNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public void Accept(IAtfTreeVisitor visitor)
		{
			visitor.Visit(this);
		}

		public bool Accept(ISystemTestTreeVisitor visitor)
		{
			return visitor.Visit(this);
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.StatementAssert.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.StatementAssert;
			}
		}
	}

	/// <summary>
	/// A wait: WAIT with a time in brackets, semicolon.
	/// </summary>
	public class StatementWaitNode : StatementNode, ISystemTestNodeElement
	{
		public StatementWaitNode(IPLLogic plLogic)
			: base(plLogic)
		{
		}

		public bool Accept(ISystemTestTreeVisitor visitor)
		{
			return visitor.Visit(this);
		}

		public override string XmlTag
		{
			get
			{
				return NodeType.StatementWait.ToString();
			}
		}

		public override NodeType ClassType
		{
			get
			{
				return NodeType.StatementWait;
			}
		}
	}
}

namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes.Assert
{
	// The assert statement's namespace; the assert node is StatementNodes.StatementAssertNode.
	internal static class NamespaceMarker
	{
	}
}

namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SectionNodes
{
	// The sections (VAR, STEP) are statement nodes: StatementNodes.StatementVarNode and StatementStepNode.
	internal static class NamespaceMarker
	{
	}
}

namespace Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.AssignmentNodes
{
	// The assignment's namespace; the assignment node is StatementNodes.StatementAssignNode.
	internal static class NamespaceMarker
	{
	}
}
