/*
 * Claims the caret when it sits inside an assert statement, but not on a semicolon and not on the
 * first child of the Assert node. It then supplies no candidates by returning an Undef search.
 * Only InitializeMatchCondition carries logic; the data step is constant.
 */
#region Namespaces

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    internal class AssertStatementContext : BaseContext
    {
        #region ctor/dtor

        internal AssertStatementContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {
        }

        #endregion

        #region Overrides

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            var cNode = NodeLeftOfCaretParserNode;

            // There are three rejections: the caret node is a semicolon, NodeBelongToParent does
            // not place it under an Assert node, or it is that node's first child.
            if (cNode is SemicolonNode || !NodeBelongToParent(cNode, Testsuite.Common.NodeCreator.NodeType.Assert)
                    || IsFirstChildOfParent(cNode, Testsuite.Common.NodeCreator.NodeType.Assert))
            {
                return CompLstCxtCondition.FalseCondition;
            }

            return CompLstCxtCondition.TrueCondition;
        }

        protected override IntellisenseData InitializeIntellisenseData()
        {
            // An Undef search whose keyword list is empty, as the one-argument IntellisenseData
            // constructor creates it.
            return new IntellisenseData(SearchKind.Undef);
        }
        #endregion      
    }
}
