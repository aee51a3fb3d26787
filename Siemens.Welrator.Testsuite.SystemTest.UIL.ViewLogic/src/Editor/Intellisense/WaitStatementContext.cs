using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Automation.CommonServices.TextEditor.Tree;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
  /// <summary>
  /// This class prepares everything for the completion list of wait statement.
  /// </summary>
  class WaitStatementContext : BaseContext
  {
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="editorLogic">The editor control</param>
    /// <param name="crTarget">The targeted change range</param>
    /// <param name="semanticDataProvider">Used to access types for the completion list.</param>
    /// <param name="startedByShortCut">set to true if in Visual Studio the short cut key of the intellisense was pressed.</param>
    internal WaitStatementContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider semanticDataProvider, bool startedByShortCut)
      : base(editorLogic, crTarget, semanticDataProvider, startedByShortCut)
    {
    }

    /// <see cref="BaseContext.InitializeMatchCondition()"/>
    protected override CompLstCxtCondition InitializeMatchCondition()
    {
      var nodeLeftOfCaret = NodeLeftOfCaretParserNode;

      // Skip intellisense if the node left of the caret is a semicolon.
      if (nodeLeftOfCaret is SemicolonNode)
      {
        // Checked before the parent test, so a caret right after a semicolon never opens the list,
        // whatever node owns the semicolon.
        return CompLstCxtCondition.FalseCondition;
      }

      // check if its part of a wait statement
      if (!NodeBelongToParent(nodeLeftOfCaret, NodeType.StatementWait))
      {
        return CompLstCxtCondition.FalseCondition;
      }

      // Leave if we are at the beginning of the statement.
      if (IsFirstChildOfParent(nodeLeftOfCaret, NodeType.StatementWait))
      {
        // At the first child the caret is still on the statement's opening token, so there is
        // nothing to complete yet.
        return CompLstCxtCondition.FalseCondition;
      }

      return CompLstCxtCondition.TrueCondition;
    }

    /// <see cref="BaseContext.InitializeIntellisenseData()"/>
    protected override IntellisenseData InitializeIntellisenseData()
    {
      // The match only claims the position inside the statement; SearchKind.Undef with no values
      // supplies no entries.
      return new IntellisenseData(SearchKind.Undef);
    }
  }
}
