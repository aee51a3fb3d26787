/*
 * Offers completion inside the argument list of a run statement. The condition looks for an
 * opening bracket or a comma at the caret and accepts it only where the tree shows a run
 * statement. The data then offers run arguments after the bracket and alias variables after a
 * comma.
 */
using System.Collections.Generic;

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class RunArgumentContext : BaseContext
    {
        internal RunArgumentContext(ApplicationTestLogic editorLogic, ChangeRange crTarget, ITargetDataProvider targetDataProvider, bool startedByShortCut) :
            base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        { }

        protected override IntellisenseRange InitializeIntellisenseRange()
        {
            // The range starts after the bracket when one was found, otherwise after the comma,
            // and ends after the full text of GetRightNode.
            PLINode editNext = m_BracketNode is not null ? m_BracketNode.EditNext : m_CommaNode.EditNext;
            return new IntellisenseRange(IntellisenseText, FilterOffset, SelectedText.Length > 0, StartedByShortCut, editNext, GetRightNode(), 0, GetRightNode().TextLength);
        }

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // Both searches run, and each tests the node left of the caret or its previous
            // non-whitespace edit node.
            var conditionBracket = CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<LeftRoundBracketNode>>(NodeLeftOfCaret);
            var conditionComma = CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<CommaNode>>(NodeLeftOfCaret);

            m_BracketNode = conditionBracket.MatchingNode;
            m_CommaNode = conditionComma.MatchingNode;

            // Finding a bracket or comma is not enough; their position in the tree decides the
            // match.
            if (IsBracketNodePartOfRunStatement() is false)
            {
                return CompLstCxtCondition.FalseCondition;
            }

            return CompLstCxtCondition.TrueCondition;
        }

        protected override IntellisenseData InitializeIntellisenseData()
        {
            List<IDataAccess> entries = new ();

            if (m_CommaNode is null) // run without arguments
            {
                entries.AddRange(DataProvider.GetRunArgumentCollection());
                return new IntellisenseData(SearchKind.Keywords, entries);
            }

            entries.AddRange(DataProvider.GetAliasVariablesCollection());
            // After a comma, the entries are the alias variables, searched as block frame items.
            return new IntellisenseData(SearchKind.BlockFrameItems, entries);
        }

        private bool IsBracketNodePartOfRunStatement()
        {
            // The bracket must directly follow a run keyword sibling and sit under a run
            // statement.
            if (m_BracketNode?.PrevNonWhitespaceSib is RunNode && m_BracketNode.Parent is StatementRunNode)
            {
                return true;
            }

            // A comma must sit in a run cycle expression that is itself under a run statement.
            if (m_CommaNode?.Parent is ExpressionRunCycleNode && m_CommaNode?.Parent?.Parent is StatementRunNode)
            {
                return true;
            }

            return false;
        }

        private LeftRoundBracketNode m_BracketNode;

        private CommaNode m_CommaNode;
    }
}
