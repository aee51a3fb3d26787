/*
 * Offers the assert method names after the dot that follows the ASSERT keyword. The match step
 * first rejects any caret whose parent is not an assert statement. It then finds the dot directly
 * left of the caret, keeps it in m_DotNode, and checks that the assert keyword node precedes it.
 * The range step starts after that stored dot, so it relies on the match step having run. The data
 * step lists the bare method names with a keyword search only.
 */
#region Namespaces

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;

#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    internal class AssertMethodContext : BaseContext
    {
        #region Fields

        /// <summary>
        /// The dot matched by InitializeMatchCondition. It stays unset when the caret's parent is
        /// not an assert statement, and is null when no dot is directly left of the caret.
        /// </summary>
        private DotNode m_DotNode;
        #endregion

        #region ctor/dtor

        internal AssertMethodContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {
        }

        #endregion

        #region Overrides

        protected override IntellisenseRange InitializeIntellisenseRange()
        {
            // The replacement spans from the edit after the dot through the full text of the node
            // right of the caret.
            return new IntellisenseRange(IntellisenseText, FilterOffset, (SelectedText.Length > 0), StartedByShortCut, m_DotNode.EditNext, GetRightNode(), 0, GetRightNode().TextLength);
        }

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // This is checked first, so m_DotNode is only assigned for carets inside an assert
            // statement.
            var parent = NodeLeftOfCaret.Parent as Testsuite.Common.NodeCreator.TreeNodes.StatementNodes.StatementAssertNode;
            if (parent == null)
            {
                return CompLstCxtCondition.FalseCondition;
            }

            var result = this.CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<DotNode>>(NodeLeftOfCaret);
            m_DotNode = result.MatchingNode;

            if (!IsDotNodePartOfAssertStatement())
            {
                return CompLstCxtCondition.FalseCondition;
            }

            return CompLstCxtCondition.TrueCondition;
        }

        protected override IntellisenseData InitializeIntellisenseData()
        {
            var args = new List<IDataAccess>();
            // Names are bare, such as 'Equal', because this context sits after the dot.
            args.AddRange(DataProvider.GetAssertMethodsCollection());

            return new IntellisenseData(SearchKind.Keywords, args);
        }

        private bool IsDotNodePartOfAssertStatement()
        {
            // For 'ASSERT.|' the dot's previous non-whitespace sibling is the AssertNode, so the
            // test is true. A null dot gives false.
            return m_DotNode?.PrevNonWhitespaceSib is AssertNode;
        }
        #endregion
    }
}
