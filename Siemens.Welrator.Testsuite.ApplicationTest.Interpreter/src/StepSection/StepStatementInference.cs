namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.StepSection
{
  using Siemens.Automation.CommonServices.TextEditor.Tree;
  using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
  using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
  using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;

  /// <summary>
  /// Handles one step node, passing each statement child to a new inference object of the matching
  /// kind.
  /// </summary>
  internal class StepStatementInference : BaseStatementInference
  {
    internal StepStatementInference( TestcaseInterpreter testcaseInterpreter )
      : base( testcaseInterpreter )
    {
    }

    /// <summary>
    /// This method will check whether that is StepNode or not. If inside step node we are checking 
    /// for each statement and identifier if statement and identifier nodes are found then it's call accordingly.
    /// </summary>
    /// <param name="node">current PLINode</param>
    /// <returns>true for sucess else false</returns>
    internal override bool Interpret( PLINode node )
    {
      if ( !( node is StatementStepNode ) )
      {
        return false;
      }

      // Children are handled in source order, skipping whitespace, so events for assignments, runs
      // and asserts fire in the order written.
      for ( var step = node.FirstChild; step != null; step = step.NextNonWhitespaceSib )
      {
        if ( step is IdentifierNode )
        {
          // Each identifier overwrites the step information, so statements after it see the latest
          // name.
          this.TestcaseInterpreter.StepInformation = step;
        }

        if ( step is StatementAssignNode )
        {
          new AssignStatementInference( this.TestcaseInterpreter ).Interpret( step );
        }

        if ( step is StatementRunNode )
        {
          new RunStatementInference( this.TestcaseInterpreter ).Interpret( step );
        }

        if ( step is StatementAssertNode )
        {
          new AssertStatementInference( this.TestcaseInterpreter ).Interpret( step );
        }

        if ( step is EndStepNode )
        {
          // Raised only when an end node is met; a step without one never reports completion.
          this.TestcaseInterpreter.OnStepExecutionFinished();
        }
      }

      return true;
    }
  }
}
