/*
 * Decides whether completion applies while the caret is inside an alias statement, and then asks
 * for cached items. The base context calls InitializeMatchCondition to accept or reject this
 * context and InitializeIntellisenseData to choose the search. Both read the parser node left of
 * the caret. The data step also requires a colon whose parent is a StatementAliasNode, and returns
 * an Undef search when there is none.
 */
#region Namespaces

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common;

#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    internal class AliasStatementContext : BaseContext
    {
        #region Ctor

        internal AliasStatementContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {
        }
        #endregion

        #region Overrides

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // This context matches only when NodeBelongToParent places the caret node under a
            // StatementAlias node. The colon check is left to the data step.
            if (!NodeBelongToParent(NodeLeftOfCaretParserNode, Testsuite.Common.NodeCreator.NodeType.StatementAlias))
            {
                return CompLstCxtCondition.FalseCondition;
            }

            return CompLstCxtCondition.TrueCondition;
        }

        protected override IntellisenseData InitializeIntellisenseData()
        {
            var cNode = NodeLeftOfCaretParserNode;
            if (!IsValidContext(cNode))
            {
                return new IntellisenseData(SearchKind.Undef);
            }

            return new IntellisenseData(SearchKind.CacheItems);
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Accepts the caret node itself when it is a colon, or else the nearest non-whitespace
        /// edit before it. So both 'a :|' and 'a : T|' reach the same colon.
        /// </summary>
        private bool IsValidContext(PLINode currentNode)
        {
            if (currentNode == null)
            {
                return false;
            }

            var colonNode = currentNode as ColonNode;
            if (!(currentNode is ColonNode))
            {
                colonNode = currentNode.PrevNonWhitespaceEdit as ColonNode;
            }

            // The null-conditional makes a missing colon yield false, so the caller falls back to
            // an Undef search instead of cached items.
            return colonNode?.Parent is Testsuite.Common.NodeCreator.TreeNodes.StatementNodes.StatementAliasNode;
        }
        #endregion
    }
}
