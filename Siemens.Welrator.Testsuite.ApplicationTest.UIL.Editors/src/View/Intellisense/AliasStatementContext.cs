/*
 * Decides whether completion applies inside an alias statement, and which kind of list to offer
 * there. The base class calls InitializeMatchCondition only when a node left of the caret exists,
 * and calls InitializeIntellisenseData only in that same case, caching its result. Both methods
 * read the parser-level node left of the caret. Keyword search is requested only when that node is
 * a colon, or directly follows one, whose parent is a StatementAliasNode; otherwise the search
 * kind is Undef.
 */
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class AliasStatementContext : BaseContext
    {
        #region Constructor

        /// <summary>
        /// Everything goes to BaseContext, which throws ArgumentNullException for a null
        /// targetDataProvider and locates the node left of the caret from crTarget.
        /// </summary>
        internal AliasStatementContext(ApplicationTestLogic editorLogic, ChangeRange crTarget,
            ITargetDataProvider targetDataProvider, bool startedByShortCut)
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
            // NodeBelongToParent looks at ancestors only, starting at the node's parent, so the
            // node must sit somewhere below a StatementAliasNode; a null node also fails.
            if (!NodeBelongToParent(NodeLeftOfCaretParserNode, NodeType.StatementAliasNode))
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
            PLINode currentNode = NodeLeftOfCaretParserNode;

            // Being inside the alias statement is not enough here: the caret must be on its colon
            // or on the first non-whitespace node after it.
            if (!IsValidContext(currentNode))
            {
                return new IntellisenseData(SearchKind.Undef);
            }
            
            return new IntellisenseData(SearchKind.Keywords);
        }
        #endregion

        #region Private Methods

        private bool IsValidContext(PLINode currentNode)
        {
            if (currentNode == null)
            {
                return false;
            }

            // The as cast yields null for any other type; the fallback looks one non-whitespace
            // edit step back, so a node further right of the colon fails.
            ColonNode node = currentNode as ColonNode;
            if (!(currentNode is ColonNode))
            {
                node = currentNode.PrevNonWhitespaceEdit as ColonNode;       
            }      

            return node?.Parent is StatementAliasNode;
        }
        
        #endregion Private Methods
    }
}
