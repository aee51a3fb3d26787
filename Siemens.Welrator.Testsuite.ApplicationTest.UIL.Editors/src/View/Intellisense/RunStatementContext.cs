/*
 * Completion context for positions inside a run statement other than its first child; it offers no
 * entries of its own.
 */
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class RunStatementContext : BaseContext
    {
        internal RunStatementContext(ApplicationTestLogic editorLogic, ChangeRange crTarget, ITargetDataProvider targetDataProvider, bool startedByShortCut) :
            base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        { }

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // Does not match after a semicolon, outside a Run parent, or at the first child of the
            // Run parent, so only later positions within a run statement qualify.
            if (this.NodeLeftOfCaretParserNode is SemicolonNode || !this.NodeBelongToParent(NodeLeftOfCaretParserNode, NodeType.Run) || this.IsFirstChildOfParent(NodeLeftOfCaretParserNode, NodeType.Run))
            {
                return CompLstCxtCondition.FalseCondition;
            }
            return CompLstCxtCondition.TrueCondition;
        }

        protected override IntellisenseData InitializeIntellisenseData()
        {
            // The list uses the undefined search kind and passes no entries.
            return new(SearchKind.Undef);
        }
    }
}
