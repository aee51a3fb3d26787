/*
 * Claims the caret inside an assignment, except on a semicolon or on the first child of a
 * StatementAssign node, and then supplies an Undef search with no items. It is built like the
 * assert-statement context; only the node types checked differ.
 */
#region Namespaces

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    internal class AssignStatementContext : BaseContext
    {
        #region Ctor/Dtor

        internal AssignStatementContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {
        }

        #endregion

        #region Overrides

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            var cNode = NodeLeftOfCaretParserNode;

            // There are three rejections: a semicolon caret node, a caret node that
            // NodeBelongToParent does not place under an Assign node, or a caret node that is the
            // first child of a StatementAssign node.
            if (cNode is SemicolonNode || !NodeBelongToParent(cNode, Testsuite.Common.NodeCreator.NodeType.Assign)
                    || IsFirstChildOfParent(cNode, Testsuite.Common.NodeCreator.NodeType.StatementAssign))
            {
                return CompLstCxtCondition.FalseCondition;
            }
            return CompLstCxtCondition.TrueCondition;
        }

        protected override IntellisenseData InitializeIntellisenseData()
        {
            // No candidates: the keyword list is empty and the scope is Undef.
            return new IntellisenseData(SearchKind.Undef);
        }
        #endregion
    }
}
