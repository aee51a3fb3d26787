/*
 * Claims caret positions inside an assignment statement and answers them with Undef data. Because
 * that result is non-null, the base class does not fall back to the section keyword list. The
 * parser-level node left of the caret must not be a semicolon and must lie below an
 * AssignStatementNode.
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
    internal class AssignStatementContext : BaseContext
    {
        #region Constructor

        internal AssignStatementContext(ApplicationTestLogic editorLogic, ChangeRange crTarget, ITargetDataProvider targetDataProvider, bool startedByShortCut)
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
            if (currentNode is SemicolonNode)
            {
                return CompLstCxtCondition.FalseCondition;
            }

            // The search starts at the node's parent and climbs to the root, so any depth below
            // the assignment statement qualifies.
            if (!NodeBelongToParent(currentNode, NodeType.AssignStatementNode))
            {
                return CompLstCxtCondition.FalseCondition;
            }

            // This test uses a different ancestor type, PLSetValues, than the membership test. The
            // node is rejected when it is the direct first child of its nearest PLSetValues
            // ancestor, and it passes when no such ancestor exists, because IsFirstChildOfParent
            // then returns false.
            if (IsFirstChildOfParent(currentNode, NodeType.PLSetValues))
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
            return new IntellisenseData(SearchKind.Undef);
        }
        #endregion

    }
}
