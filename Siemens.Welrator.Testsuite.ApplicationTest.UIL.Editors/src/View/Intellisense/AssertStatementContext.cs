/*
 * Claims caret positions inside an assert statement and answers them with Undef data. The
 * parser-level node left of the caret must not be a semicolon, must lie below an
 * AssertStatementNode, and must not be that statement's first child.
 */
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class AssertStatementContext : BaseContext
    {
        #region Constructor

        internal AssertStatementContext(ApplicationTestLogic editorLogic, ChangeRange crTarget, ITargetDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {

        }
        
        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Initializes the match condition.
        /// </summary>
        /// <returns>CompLstCxtCondition.</returns>
        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            PLINode currentNode = NodeLeftOfCaretParserNode;
            // Checked before the ancestor test, so a caret right after a semicolon is rejected
            // even when the semicolon sits below the assert statement.
            if (currentNode is SemicolonNode)
            {
                return CompLstCxtCondition.FalseCondition;
            }

            if (!NodeBelongToParent(currentNode, NodeType.AssertStatementNode))
            {
                return CompLstCxtCondition.FalseCondition;
            }

            // Compared against the nearest AssertStatementNode ancestor's FirstChild, so only a
            // direct first child is rejected; nodes nested inside it pass.
            if (IsFirstChildOfParent(currentNode, NodeType.AssertStatementNode))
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
            // Undef data is non-null, so the base class caches it and does not fall back to the
            // section keyword list.
            return new IntellisenseData(SearchKind.Undef);
        }
        #endregion

    }
}
