/*
 * Offers completion for an argument right after the opening round bracket of an assert call. The
 * match step finds the bracket directly left of the caret and keeps it in m_BracketNode. It
 * accepts only when an identifier precedes that bracket and the bracket belongs to an assert
 * statement. The range step starts the replacement after that stored bracket, so it relies on the
 * match step having run first. Suggestions are the complete alias variables from the VAR section,
 * searched together with keywords and cache items.
 */
#region Namespaces

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    internal class AssertArgumentContext : BaseContext
    {
        #region Fields
        /// <summary>
        /// Set by InitializeMatchCondition and read by the range step and PartOfAssertStatement. It
        /// is null when no bracket sits directly left of the caret.
        /// </summary>
        private LeftRoundBracketNode m_BracketNode;
        #endregion

        #region ctor/dtor

        internal AssertArgumentContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {
        }

        #endregion

        #region Overrides

        protected override IntellisenseRange InitializeIntellisenseRange()
        {
            // The replaced region runs from the edit after the bracket to the node right of the
            // caret, covering that node's whole text from offset 0.
            return new IntellisenseRange(IntellisenseText, FilterOffset, (SelectedText.Length > 0), StartedByShortCut, m_BracketNode.EditNext, GetRightNode(), 0, GetRightNode().TextLength);
        }

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            var result = this.CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<LeftRoundBracketNode>>(NodeLeftOfCaret);
            // Stored before the assert test, so the range step anchors on the same bracket that
            // was matched here.
            m_BracketNode = result.MatchingNode;

            if (!PartOfAssertStatement())
            {
                return CompLstCxtCondition.FalseCondition;
            }

            return CompLstCxtCondition.TrueCondition;
        }

        protected override IntellisenseData InitializeIntellisenseData()
        {
            var combinedData = new System.Collections.Generic.List<IDataAccess>();
            // Alias names come from the VAR section. AddRange enumerates the provider's sorted
            // sequence once into this list.
            combinedData.AddRange(DataProvider.GetAliasVariablesCollection());
            
            return new IntellisenseData(SearchKind.Keywords | SearchKind.CacheItems, combinedData);
        }

        private bool PartOfAssertStatement()
        {
            // Both conditions must hold: an identifier node is the bracket's previous
            // non-whitespace sibling, and the bracket's parent is the assert statement. A null
            // bracket makes the whole test false.
            return m_BracketNode?.PrevNonWhitespaceSib is IdentifierNode &&
                m_BracketNode.Parent is Testsuite.Common.NodeCreator.TreeNodes.StatementNodes.StatementAssertNode;
        }
        #endregion
    }
}
