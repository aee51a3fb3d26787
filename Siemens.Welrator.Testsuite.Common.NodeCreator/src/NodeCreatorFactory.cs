/*
 * Builds tree nodes on request: a static table maps each NodeType to a lambda that constructs the
 * matching node class from an IPLLogic, and Create looks up the requested type and runs that
 * lambda. The table is static and read-only, so every factory instance shares the same mapping,
 * while each instance keeps its own logic reference, fixed at construction and passed to every
 * node it creates. Adding a node type only needs a new entry in the table, since Create has no
 * per-type code. A type with no entry yields null instead of an exception.
 */
using System.Collections.Generic;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes.CommentNodes;

namespace Siemens.Welrator.Testsuite.Common.NodeCreator
{
	/// <summary>
	/// This is is a factory class for the <see cref="PLINode">tree nodes</see>.
	/// Whenever a node of a certain <see cref="NodeType">NodeType</see>
	/// is created, use the <see cref="Create">Create</see> method here.
	/// </summary>
	public class NodeCreatorFactory
	{
		// List of node types and their creation procedure.
		// This is used by the Create method.
		internal static readonly Dictionary<NodeType, System.Func<IPLLogic, PLINode>> NodeDefinition = new Dictionary<NodeType, System.Func<IPLLogic, PLINode>>
		{
			{ NodeType.EndVar, plLogic => new EndVarNode(plLogic) },
			{ NodeType.EndStep, plLogic => new EndStepNode(plLogic) },
			{ NodeType.Var, plLogic => new VarNode(plLogic) },
			{ NodeType.Step, plLogic => new StepNode(plLogic) },
			{ NodeType.Root, plLogic => new LogicalRootNode(plLogic) },
			{ NodeType.Error, plLogic => new TreeNodes.ErrorNode(plLogic) },
			{ NodeType.Identifier, plLogic => new IdentifierNode(plLogic) },
			{ NodeType.Assign, plLogic => new AssignNode(plLogic) },
			{ NodeType.Number, plLogic => new NumberNode(plLogic) },
			{ NodeType.Bool, plLogic => new BoolNode(plLogic) },
			{ NodeType.Char, plLogic => new CharNode(plLogic) },
			{ NodeType.String, plLogic => new StringNode(plLogic) },
			{ NodeType.WChar, plLogic => new WCharNode(plLogic) },
			{ NodeType.WString, plLogic => new WStringNode(plLogic) },
			{ NodeType.Semicolon, plLogic => new SemicolonNode(plLogic) },
			{ NodeType.NewLine, plLogic => new NewLineNode(plLogic) },
			{ NodeType.Blank, plLogic => new BlankNode(plLogic) },
			{ NodeType.Assert, plLogic => new AssertNode(plLogic) },
			{ NodeType.Dot, plLogic => new DotNode(plLogic) },
			{ NodeType.Comma, plLogic => new CommaNode(plLogic) },
			{ NodeType.Colon, plLogic => new ColonNode(plLogic) },
			{ NodeType.LeftRoundBracket, plLogic => new LeftRoundBracketNode(plLogic) },
			{ NodeType.RightRoundBracket, plLogic => new RightRoundBracketNode(plLogic) },
			{ NodeType.Run, plLogic => new RunNode(plLogic) },
			{ NodeType.WAIT, plLogic => new WaitNode(plLogic) },
			{ NodeType.Cycles, plLogic => new CyclesNode(plLogic) },
			{ NodeType.Time, plLogic => new TimeNode(plLogic) },
			{ NodeType.TimeFormat, plLogic => new TimeFormatNode(plLogic) },
			{ NodeType.LeftSquareBracket, plLogic => new LeftSquareBracketNode(plLogic) },
			{ NodeType.RightSquareBracket, plLogic => new RightSquareBracketNode(plLogic) },
			{ NodeType.StatementVar, plLogic => new StatementVarNode(plLogic) },
			{ NodeType.StatementStep, plLogic => new StatementStepNode(plLogic) },
			{ NodeType.StatementAlias, plLogic => new StatementAliasNode(plLogic) },
			{ NodeType.StatementAssert, plLogic => new StatementAssertNode(plLogic) },
			{ NodeType.StatementAssign, plLogic => new StatementAssignNode(plLogic) },
			{ NodeType.StatementRun, plLogic => new StatementRunNode(plLogic) },
			{ NodeType.StatementWait, plLogic => new StatementWaitNode(plLogic) },
			{ NodeType.ExpressionArray, plLogic => new ExpressionArrayNode(plLogic) },
			{ NodeType.ExpressionIdentifier, plLogic => new ExpressionIdentifierNode(plLogic) },
			{ NodeType.ExpressionRunCycle, plLogic => new ExpressionRunCycleNode(plLogic) },
			{ NodeType.ExpressionRunTime, plLogic => new ExpressionRunTimeNode(plLogic) },
			{ NodeType.Token, plLogic => new TokenNode(plLogic) },
			{ NodeType.LineComment, plLogic => new LineCommentNode(plLogic) },
			{ NodeType.TEST_CASE, plLogic => new TestcaseNode(plLogic) },
			{ NodeType.END_TEST_CASE, plLogic => new EndTestcaseNode(plLogic) },
			{ NodeType.PROPERTY, plLogic => new PropertyNode(plLogic) },
			{ NodeType.END_PROPERTY, plLogic => new EndPropertyNode(plLogic) },
			{ NodeType.Equals, plLogic => new EqualsNode(plLogic) }
		};
		/// <summary>
		/// Logic reference given to the constructor and handed unchanged to every node this factory
		/// builds, so all nodes from one factory share the same logic object.
		/// </summary>
		private readonly IPLLogic m_Logic;
		/// <summary>
		/// Constructor that takes the PLI logic.
		/// </summary>
		/// <param name="logicReference">the logic object.</param>
		public NodeCreatorFactory(IPLLogic logicReference)
		{
			// Stored as given, with no check, so a null logicReference reaches every node
			// constructor on each later Create call.
			m_Logic = logicReference;
		}
		/// <summary>
		/// Create a new node from the given node type.
		/// </summary>
		/// <param name="nodetype">the requested type of node.</param>
		/// <returns>a <see cref="PLINode"/> reference to the newly created node</returns>
		public PLINode Create(NodeType nodetype)
		{
			// This check keeps the indexer below from throwing KeyNotFoundException for unmapped
			// types; for example, a NodeType value without an entry in NodeDefinition takes this
			// branch.
			if (!NodeDefinition.ContainsKey(nodetype))
			{
				// Callers must be ready for null here, because the factory signals an unmapped
				// type this way rather than by throwing.
				return null;
			}

			// Each call runs the lambda again, so every call returns a new instance; two calls to
			// Create(NodeType.Semicolon) give two distinct SemicolonNode objects built with the
			// same m_Logic.
			return NodeDefinition[nodetype](m_Logic);
		}
	}
}
