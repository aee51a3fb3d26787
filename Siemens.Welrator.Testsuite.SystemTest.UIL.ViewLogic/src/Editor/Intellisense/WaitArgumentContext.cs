using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Automation.CommonServices.TextEditor;
using PLLogic = Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Tree = Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
  /// <summary>
  /// This class prepares everything for the completion list inside wait arguments.
  /// </summary>
  class WaitArgumentContext : BaseContext
  {
    private LeftRoundBracketNode m_BracketNode;
    private CommaNode m_CommaNode;

    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="editorLogic">The editor control</param>
    /// <param name="crTarget">The targeted change range</param>
    /// <param name="semanticDataProvider">Used to access types for the completion list.</param>
    /// <param name="startedByShortCut">set to true if in Visual Studio the short cut key of the intellisense was pressed.</param>
    internal WaitArgumentContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider semanticDataProvider, bool startedByShortCut)
      : base(editorLogic, crTarget, semanticDataProvider, startedByShortCut)
    {
    }

    /// <see cref="BaseContext.InitializeIntellisenseRange()"/>
    protected override PLLogic.IntellisenseRange InitializeIntellisenseRange()
    {
      // Reads the fields set by InitializeMatchCondition; the bracket wins when both matched,
      // otherwise the comma's next node is used.
      var rightNode = (m_BracketNode != null) ? m_BracketNode.EditNext : m_CommaNode.EditNext;

      return new PLLogic.IntellisenseRange(IntellisenseText, FilterOffset, (SelectedText.Length > 0), StartedByShortCut, rightNode, (Tree.PLINode)GetRightNode(), 0, GetRightNode().TextLength);
    }

    /// <see cref="BaseContext.InitializeMatchCondition()"/>
    protected override CompLstCxtCondition InitializeMatchCondition()
    {
      // Both matches are kept so later steps know whether the caret follows the opening bracket or
      // a comma.
      var bracketCondition = CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<LeftRoundBracketNode>>(NodeLeftOfCaret);
      var commaCondition = CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<CommaNode>>(NodeLeftOfCaret);

      m_BracketNode = bracketCondition.MatchingNode;
      m_CommaNode = commaCondition.MatchingNode;

      // Only the bracket decides the match: it must directly follow the wait keyword inside a wait
      // statement. A match on a comma alone yields false.
      return IsBracketNodePartOfWaitStatement() ? CompLstCxtCondition.TrueCondition : CompLstCxtCondition.FalseCondition;
    }

    /// <see cref="BaseContext.InitializeIntellisenseData()"/>
    protected override IntellisenseData InitializeIntellisenseData()
    {
      var values = new List<IDataAccess>();

      // Wait argument keywords are offered only when no comma was matched; after a comma the list
      // is empty.
      if (m_CommaNode == null)
      {
        values.AddRange(DataProvider.GetWaitArgumentsKeywordCollection());

        return new IntellisenseData(SearchKind.Keywords, values);
      }

      return new IntellisenseData(SearchKind.Keywords, values);
    }

    private bool IsBracketNodePartOfWaitStatement()
    {
      // The null-conditional makes a missing bracket node yield false.
      if (m_BracketNode?.PrevNonWhitespaceSib is WaitNode
        && m_BracketNode.Parent is StatementWaitNode)
      {
        return true;
      }

      return false;
    }
  }
}
