namespace Siemens.Welrator.Testsuite.Common.NodeCreator.Interfaces
{
	using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;

	/// <summary>
	/// Visits the statements of an application test case for its semantic check.
	/// </summary>
	public interface IAtfTreeVisitor
	{
		void Visit(StatementAliasNode node);

		void Visit(StatementAssertNode node);

		void Visit(StatementAssignNode node);

		void Visit(StatementRunNode node);

		void Visit(StatementStepNode node);
	}

	/// <summary>
	/// A node the application test's semantic check visits.
	/// </summary>
	public interface IAtfNodeElement
	{
		void Accept(IAtfTreeVisitor visitor);
	}

	/// <summary>
	/// Visits the statements of a system test case (semantic check, interpretation); false stops the walk.
	/// </summary>
	public interface ISystemTestTreeVisitor
	{
		bool Visit(StatementAliasNode node);

		bool Visit(StatementStepNode node);

		bool Visit(StatementAssignNode node);

		bool Visit(StatementWaitNode node);

		bool Visit(StatementAssertNode node);

		bool Visit(EndStepNode node);
	}

	/// <summary>
	/// A node the system test's visitors visit.
	/// </summary>
	public interface ISystemTestNodeElement
	{
		bool Accept(ISystemTestTreeVisitor visitor);
	}

	/// <summary>
	/// Visits the declarations (aliases, steps) that are collected before the semantic check.
	/// </summary>
	public interface IPreSemanticTreeVisitor
	{
		void Visit(StatementAliasNode node);

		void Visit(StatementStepNode node);
	}

	/// <summary>
	/// A declaration the pre-semantic visitor visits.
	/// </summary>
	public interface IPreSemanticNodeElement
	{
		void Accept(IPreSemanticTreeVisitor visitor);
	}
}
