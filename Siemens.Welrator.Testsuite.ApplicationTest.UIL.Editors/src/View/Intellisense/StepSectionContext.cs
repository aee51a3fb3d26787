/*
 * Decides whether code completion applies inside a step statement and, if it does, what to offer.
 * InitializeMatchCondition looks up the step statement that encloses the node left of the caret
 * and keeps it in m_StatementStepNode. InitializeIntellisenseData then reads that field, so it
 * depends on the match check having run first and found a node. The full list joins assert
 * methods, run keywords and alias variables, while several caret positions give an empty Undef
 * result instead.
 */
using System.Collections.Generic;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes.CommentNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class StepSectionContext : BaseContext
    {
        private StatementStepNode m_StatementStepNode;

        public StepSectionContext(ApplicationTestLogic editorLogic, ChangeRange crTarget, ITargetDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {

        }

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // Kept in a field because InitializeIntellisenseData dereferences it without a null
            // check.
            m_StatementStepNode = GetParent(NodeLeftOfCaret, NodeType.STATEMENT_STEP) as StatementStepNode;
            if (null != m_StatementStepNode)
            {
                if (m_StatementStepNode.IsFoldVisible)
                {
                    // Opened by shortcut, this matches anywhere in a visible step. Opened by
                    // typing, it matches only when the caret follows a token node.
                    if (StartedByShortCut || (!StartedByShortCut && NodeLeftOfCaret is TokenNode))
                    {
                        return CompLstCxtCondition.TrueCondition;
                    }
                }
            }
            return CompLstCxtCondition.FalseCondition;
        }


        protected override IntellisenseData InitializeIntellisenseData()
        {
            // An invalid step statement gives no entries, even when the shortcut was used.
            if (!m_StatementStepNode.IsStatementValid)
            {
                return new IntellisenseData(SearchKind.Undef);
            }

            if (NodeLeftOfCaret is SemicolonNode)
            {
                // Right after a semicolon, completion opened by typing is suppressed, while the
                // shortcut still shows the full list.
                if (StartedByShortCut == false)
                {
                    return new IntellisenseData(SearchKind.Undef);
                }
                else
                {
                    return TriggerFullIntellisense();
                }
            }

            // Directly after the step name nothing is offered.
            if (NodeLeftOfCaret == m_StatementStepNode.StepNameNode)
            {
                return new IntellisenseData(SearchKind.Undef);
            }
            return TriggerFullIntellisense();
        }

        private IntellisenseData TriggerFullIntellisense()
        {
            // The entries keep this order: assert methods, then run keywords, then alias
            // variables.
            List<IDataAccess> dataAccessList = new List<IDataAccess>();
            dataAccessList.AddRange(DataProvider.GetAssertWithMethodNameCollection());
            dataAccessList.AddRange(DataProvider.GetRunKeywordCollection());
            dataAccessList.AddRange(DataProvider.GetAliasVariablesCollection());

            return new IntellisenseData(SearchKind.Custom, dataAccessList);
        }

    }
}
