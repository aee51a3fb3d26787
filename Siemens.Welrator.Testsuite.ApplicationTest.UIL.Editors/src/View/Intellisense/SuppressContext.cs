using System;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.SemanticHighlight;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SectionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes.CommentNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;


namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Context that blocks completion. A match never moves the range and never yields suggestions.
    /// </summary>
    internal class SuppressContext : BaseContext
    {
        internal SuppressContext(ApplicationTestLogic editorLogic, ChangeRange crTarget, ITargetDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {
        }

        protected override IntellisenseRange InitializeIntellisenseRange()
        {
            // Do not change the current range.
            return null;
        }

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // Suppress the intellisense when the caret is at the end of this section node and no text is specified.
            String strText = NodeLeftOfCaret?.Text;
            // Null when there is no node left of the caret or that node has no text. Both cases
            // suppress.
            if (strText == null)
            {
                return CompLstCxtCondition.TrueCondition;
            }

            // Suppress if comment node is to left of the caret node in order to suppress intellisense on section nodes.
            if (NodeLeftOfCaret is LineCommentNode)
            {
                return CompLstCxtCondition.TrueCondition;
            }

            // Suppress intellisense on ERROR node only if it starts with '/'.
            if ((NodeLeftOfCaret is ErrorNode) && strText.StartsWith("/"))
            {
                return CompLstCxtCondition.TrueCondition;
            }

            return CompLstCxtCondition.FalseCondition;
        }

        /// <summary>
        /// Every match yields Undef, the same value the other contexts return when they offer
        /// nothing.
        /// </summary>
        protected override IntellisenseData InitializeIntellisenseData()
        {
            return new IntellisenseData(SearchKind.Undef);
        }
    }
}
