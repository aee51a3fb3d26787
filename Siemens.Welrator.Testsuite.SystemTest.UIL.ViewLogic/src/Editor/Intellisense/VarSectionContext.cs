using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
  /// <summary>
  /// This class is responsible for the completion list if the users is inside a var section.
  /// </summary>
  internal class VarSectionContext : BaseContext
  {
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="editorLogic">The editor control</param>
    /// <param name="crTarget">The targeted change range</param>
    /// <param name="targetDataProvider">Used to access types for the completion list.</param>
    /// <param name="startedByShortCut">set to true if in Visual Studio the short cut key of the intellisense was pressed.</param>
    public VarSectionContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider targetDataProvider, bool startedByShortCut)
      : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
    {
    }

    /// <see cref="BaseContext.InitializeMatchCondition()"/>
    protected override CompLstCxtCondition InitializeMatchCondition()
    {
      // NodeLeftOfCaret is dereferenced directly, so it must not be null here. GetParentOf looks
      // for an enclosing var statement.
      var found = NodeLeftOfCaret.GetParentOf<StatementVarNode>();

      // A missing or invalid var statement gives no match.
      if (found == null || !found.IsStatementValid)
      {
        return CompLstCxtCondition.FalseCondition;
      }

      return CompLstCxtCondition.TrueCondition;
    }

    /// <see cref="BaseContext.InitializeIntellisenseData()"/>
    protected override IntellisenseData InitializeIntellisenseData()
    {
      // The context claims positions in a valid var section but offers no entries.
      return new IntellisenseData(SearchKind.Undef);
    }
  }
}
