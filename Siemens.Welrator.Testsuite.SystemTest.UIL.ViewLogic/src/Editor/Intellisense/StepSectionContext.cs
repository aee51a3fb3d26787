using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using ParserNodes = Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
  /// <summary>
  /// This class is responible for the completion list inside step sections.
  /// </summary>
  internal class StepSectionContext : BaseContext
  {
    private StatementStepNode m_StatementStepNode;

    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="editorLogic">The editor control</param>
    /// <param name="crTarget">The targeted change range</param>
    /// <param name="targetDataProvider">Used to access types for the completion list.</param>
    /// <param name="startedByShortCut">set to true if in Visual Studio the short cut key of the intellisense was pressed.</param>
    public StepSectionContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider targetDataProvider, bool startedByShortCut)
      : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
    {
    }

    /// <see cref="BaseContext.InitializeMatchCondition()"/>
    protected override CompLstCxtCondition InitializeMatchCondition()
    {
      // The as-cast gives null when no step parent exists or it has another type, and a null node
      // never matches.
      m_StatementStepNode = GetParent(NodeLeftOfCaret, NodeType.StatementStep) as StatementStepNode;
      // Only steps with IsFoldVisible set take part.
      if (m_StatementStepNode != null && m_StatementStepNode.IsFoldVisible)
      {
        // Get the intellisense if the user has pressed the short cut 
        // or if the user has entered a none alpha char which is the case for behavior analog operators.
        if (StartedByShortCut || (!StartedByShortCut && NodeLeftOfCaret is TokenNode))
        {
          return CompLstCxtCondition.TrueCondition;
        }
      }

      return CompLstCxtCondition.FalseCondition;
    }

    /// <see cref="BaseContext.InitializeIntellisenseData()"/>
    protected override IntellisenseData InitializeIntellisenseData()
    {
      // m_StatementStepNode is non-null here because InitializeMatchCondition returns true only
      // when it was found.
      if (!m_StatementStepNode.IsStatementValid)
      {
        return new IntellisenseData(SearchKind.Undef);
      }

      // After a semicolon, typing alone opens nothing; only the shortcut shows the full list.
      if(NodeLeftOfCaret is SemicolonNode)
      {
        if (!StartedByShortCut)
        {
          return new IntellisenseData(SearchKind.Undef);
        }
        return TriggerFullIntellisense();
      }

      // No list while the caret directly follows the step name.
      if (NodeLeftOfCaret == m_StatementStepNode.StepNameNode)
      {
        return new IntellisenseData(SearchKind.Undef);
      }

      return TriggerFullIntellisense();
    }

    /// <summary>
    /// Entries come in this order: assert methods, wait keywords, alias variables. The search kind
    /// combines methods and variables to match.
    /// </summary>
    private IntellisenseData TriggerFullIntellisense()
    {
      var values = new List<IDataAccess>();

      values.AddRange(DataProvider.GetAssertWithMethodNameCollection());
      values.AddRange(DataProvider.GetWaitKeywordCollection());
      values.AddRange(DataProvider.GetAliasVariablesCollection());

      return new IntellisenseData(SearchKind.Keywords | SearchKind.CacheItems, values);
    }
  }
}
