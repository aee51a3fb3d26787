/*
 * Offers the assert method names as completion entries after the dot that follows an assert
 * keyword. Matching first requires the node left of the caret to be a direct child of a
 * StatementAssertNode. It then stores the dot directly left of the caret in m_DotNode and accepts
 * only if that dot's previous non-whitespace sibling is an AssertNode. The range step reuses
 * m_DotNode, so it depends on the match step having stored it. The data step lists the provider's
 * assert methods under SearchKind.Keywords.
 */
using System.Collections.Generic;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{

    /// <summary>
    /// Class AssertMethodsContext
    /// </summary>
    /// <seealso cref="Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense.BaseContext" />
    internal class AssertMethodsContext : BaseContext
    {
        #region Fields

        /// <summary>
        /// Shared between the match step and the range step, and replaced on each match attempt.
        /// </summary>
        private DotNode m_DotNode;

        #endregion Fields
        #region Constructor

        internal AssertMethodsContext(ApplicationTestLogic editorLogic, ChangeRange crTarget,
            ITargetDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {

        }

        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Initializes the intellisense range.
        /// </summary>
        /// <returns>The intellisense range.</returns>
        protected override IntellisenseRange InitializeIntellisenseRange()
        {
            // Replacement begins at the node after the dot and spans the full text of
            // GetRightNode's result. That result is NodeRightOfCaret when the caret is inside a
            // node or both caret neighbours are the same node, and its previous edit node
            // otherwise.
            return
                new IntellisenseRange(IntellisenseText, FilterOffset, SelectedText.Length > 0,
                StartedByShortCut, m_DotNode.EditNext, GetRightNode(), 0, 
                GetRightNode().TextLength);

        }
        /// <summary>
        /// Initializes the match condition.
        /// </summary>
        /// <returns>CompLstCxtCondition.</returns>
        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // Only the immediate parent is checked, unlike NodeBelongToParent, so a node nested
            // deeper inside the assert statement is rejected before any dot lookup.
            if (!(NodeLeftOfCaret.Parent is StatementAssertNode))
            {
                return CompLstCxtCondition.FalseCondition;
            }

            var doteNodeContext = this.CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<DotNode>>(NodeLeftOfCaret);
            m_DotNode = doteNodeContext.MatchingNode;
            // The null-conditional inside this check turns a missing dot into a failed match
            // instead of an exception.
            if (!IsDotNodePartOfAssertStatement())
            {
                return CompLstCxtCondition.FalseCondition;
            }

            return CompLstCxtCondition.TrueCondition;
        }

        /// <summary>
        /// Initializes the intellisense data.
        /// </summary>
        /// <returns>IntellisenseData.</returns>
        protected override IntellisenseData InitializeIntellisenseData()
        {
            var resultList = new List<IDataAccess>();
            resultList.AddRange(DataProvider.GetAssertMethodsCollection());

            return new IntellisenseData(SearchKind.Keywords, resultList);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Determines if the dot node is part of an assert statement.
        /// </summary>   
        /// <returns>
        /// True if the dot node is part of an assert statement, false otherwise.
        /// </returns>
        private bool IsDotNodePartOfAssertStatement()
        {
            return (m_DotNode?.PrevNonWhitespaceSib is AssertNode);
        }
        #endregion Private Methods
    }
}
