/*
 * Handles completion inside a var statement. It matches when the node left of the caret lies
 * within a StatementVarNode whose statement is valid, and a match then offers no entries.
 */
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class VarSectionContext : BaseContext
    {
        public VarSectionContext(ApplicationTestLogic editorLogic, ChangeRange crTarget, ITargetDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {
        }

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // Both a caret outside any var statement and an invalid var statement fall through to
            // no match.
            StatementVarNode varStatement = NodeLeftOfCaret.GetParentOf<StatementVarNode>();
            if (null != varStatement && varStatement.IsStatementValid)
                return CompLstCxtCondition.TrueCondition;
            else
                return CompLstCxtCondition.FalseCondition;
        }

        /// <summary>
        /// A match here supplies no entries.
        /// </summary>
        protected override IntellisenseData InitializeIntellisenseData()
        {
            return new IntellisenseData(SearchKind.Undef);
        }
    }
}
