using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.EditorRules;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor
{
  /// <summary>
  /// Stubbing, that creates stub environments to surrounding the current
  /// change range.
  /// </summary>
  internal class Stubbing : PLLStubbing
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Stubbing"/> class.
    /// </summary>
    /// <param name="plLogic">The PL logic.</param>
    internal Stubbing(IPLLogic plLogic) : base(plLogic)
    {
    }

    /// <summary>
    /// Sets the statement stubs in the change range, which ensures that parser can identify
    /// new inserted items like semicolon, colon, etc. according language definition.
    /// </summary>
    /// <param name="rContext">The rule context.</param>
    public override void SetStatementStubs(PLLRuleContext rContext)
    {
    }

    /// <summary>
    /// Creates the stub node.
    /// </summary>
    /// <param name="id">The stub node ID.</param>
    /// <param name="firstNode">The first node.</param>
    /// <param name="lastNode">The last node.</param>
    /// <returns>
    /// New stub node <see cref="StatementStubNode" />.
    /// </returns>
    protected override PLINode CreateStubNode(int id = 0, PLINode firstNode = null, PLINode lastNode = null)
    {
      // Every stub is a StatementStubNode that carries only the id.
      return new StatementStubNode(this.PLLogic, id);
    }
  }
}
