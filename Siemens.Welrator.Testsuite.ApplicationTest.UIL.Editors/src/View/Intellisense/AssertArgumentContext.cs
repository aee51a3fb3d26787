/*
 * Offers alias variables as completion entries right after the opening round bracket of an assert
 * statement. InitializeMatchCondition stores the bracket found directly left of the caret in
 * m_BracketNode. The match succeeds only if that bracket follows an identifier and its parent is a
 * StatementAssertNode. InitializeIntellisenseRange reads the same field, so the match step must
 * have run before it; the base class calls it lazily through its IntellisenseRange property and
 * caches the result. The data step lists the provider's alias variables under
 * SearchKind.AliasMembers.
 */
using System.Collections.Generic;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{

    /// <summary>
    /// Class AssertArgumentContext
    /// </summary>
    /// <seealso cref="Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense.BaseContext" />
    internal class AssertArgumentContext : BaseContext
    {
        #region Fields

        /// <summary>
        /// Overwritten on every match attempt and read later by the range step;
        /// IsBracketNodePartOfRunStatement tolerates a null value.
        /// </summary>
        private LeftRoundBracketNode m_BracketNode;
        #endregion Fields

        #region Constructor

        internal AssertArgumentContext(ApplicationTestLogic editorLogic, ChangeRange crTarget,
            ITargetDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {

        }

        #endregion Constructor

        #region Protected Methods

        /// <summary>
        /// Initializes the intellisense range.
        /// </summary>
        /// <returns>The intellisense range.</returns>
        protected override IntellisenseRange InitializeIntellisenseRange()
        {
            // Replacement starts at the node after the bracket and covers, from offset 0, the
            // whole text of the node chosen by GetRightNode. GetRightNode is evaluated twice, once
            // for the node and once for its length. Filter text, filter offset and the selection
            // flag come from the base class.
            return 
                new IntellisenseRange(IntellisenseText, FilterOffset, SelectedText.Length > 0,
                StartedByShortCut, m_BracketNode.EditNext, GetRightNode(), 0, 
                GetRightNode().TextLength);

        }
        /// <summary>
        /// Initializes the match condition.
        /// </summary>
        /// <returns>CompLstCxtCondition.</returns>
        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // The bracket is stored before it is checked, so a failed match still leaves the field
            // holding whatever this condition matched.
            var matchRoundOpeningBracket = this.CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<LeftRoundBracketNode>>(NodeLeftOfCaret);
            m_BracketNode = matchRoundOpeningBracket.MatchingNode;

            if (!IsBracketNodePartOfRunStatement())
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
            var resultList = new List<IDataAccess>();
            // A list is always returned, even when empty, so the base class never falls back to
            // the section keyword list here.
            resultList.AddRange(DataProvider.GetAliasVariablesCollection());

            return new IntellisenseData(SearchKind.AliasMembers, resultList);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Determines if the bracket node follows an identifier inside an assert statement.
        /// </summary>   
        /// <returns>
        /// True if the bracket node follows an identifier inside an assert statement, false otherwise.
        /// </returns>
        private bool IsBracketNodePartOfRunStatement()
        {
            // Both checks are required: a round bracket directly after an identifier but outside
            // an assert statement, or inside one but after any other node, yields false.
            if (m_BracketNode?.PrevNonWhitespaceSib is IdentifierNode &&
                m_BracketNode.Parent is StatementAssertNode)
            {
                return true;
            }
            return false;
        }
        #endregion Private Methods
    }
} // end namespace
