namespace Siemens.Welrator.Testsuite.Common.NodeCreator
{
	/// <summary>
	/// The kinds of nodes of a test case's text tree. A node's class type and its XML tag name one of them, and the
	/// node factory creates a node for each. The editors ask for some kinds under a second name.
	/// </summary>
	public enum NodeType
	{
		Root,
		Error,
		Token,
		Blank,
		NewLine,
		LineComment,

		Var,
		EndVar,
		Step,
		EndStep,
		Run,
		Assert,
		WAIT,
		Cycles,
		Time,
		TEST_CASE,
		END_TEST_CASE,
		PROPERTY,
		END_PROPERTY,

		Identifier,
		Number,
		Bool,
		Char,
		String,
		WChar,
		WString,
		TimeFormat,

		Assign,
		Equals,
		Semicolon,
		Dot,
		Comma,
		Colon,
		LeftRoundBracket,
		RightRoundBracket,
		LeftSquareBracket,
		RightSquareBracket,

		StatementVar,
		StatementStep,
		StatementAlias,
		StatementAssert,
		StatementAssign,
		StatementRun,
		StatementWait,

		ExpressionArray,
		ExpressionIdentifier,
		ExpressionRunCycle,
		ExpressionRunTime,

		PLSetValues,

		ApplicationTestRoot = Root,
		Statement = Root,
		STATEMENT_STEP = StatementStep,
		StatementAliasNode = StatementAlias,
		AssertStatementNode = StatementAssert,
		AssignStatementNode = StatementAssign,
	}
}
