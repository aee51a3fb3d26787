using System.Text;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Automation.CommonServices.TextEditor;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Provides intellisense data for array members, which are accessed by square brackets.
    /// </summary>
    internal class ArrayMemberContext : BaseMemberContext
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayMemberContext"/> class.
        /// </summary>
        /// <param name="editorLogic">The editor logic.</param>
        /// <param name="crTarget">The target, for which intellisense data shall be determined.</param>
        /// <param name="targetDataProvider">The target data provider.</param>
        /// <param name="startedByShortCut">if set to <c>true</c> [started by short cut].</param>
        internal ArrayMemberContext(ApplicationTestLogic editorLogic, ChangeRange crTarget,
            ITargetDataProvider targetDataProvider, bool startedByShortCut)
            : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
        {
        }
        #endregion Constructor

        #region Protected Properties
        /// <summary>
        /// Gets the associated OPD access node text.
        /// </summary>
        protected override string AssociatedOpdAccessNodeText
        {
            // The array text is the base identifier text plus "[]", e.g. "Motor" gives "Motor[]".
            // Null when no identifier was found, so a bare "[]" is never returned.
            get
            {
                string text = null;
                if (AssociatedOpdAccessNode != null)
                {
                    StringBuilder completeOpdAccessName = new StringBuilder(base.AssociatedOpdAccessNodeText);
                    completeOpdAccessName.Append("[]");
                    text = completeOpdAccessName.ToString();
                }
                return text;
            }
        }
        #endregion Protected Properties

        #region Protected Methods
        /// <summary>
        /// Initializes the match condition.
        /// </summary>
        /// <returns>The match condition.</returns>
        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // The base member checks run first; the bracket check below starts from the DotNode
            // they provide.
            if (!base.InitializeMatchCondition().Matches)
            {
                return CompLstCxtCondition.FalseCondition;
            }

            // The dot must sit directly right of a closing square bracket, as in a[i]. followed by
            // the caret.
            var connectedToRightSquareBracket = this.CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<RightSquareBracketNode>>(DotNode);
            if (!connectedToRightSquareBracket.Matches)
            {
                return CompLstCxtCondition.FalseCondition;
            }
            // Stored so that AssociatedOpdAccessNodeText can use it after matching; the match
            // fails when the bracket chain does not end at an identifier.
            AssociatedOpdAccessNode = GetAssociatedOpdAccessNode(connectedToRightSquareBracket.MatchingNode);
            return CompLstCxtCondition.Combined(AssociatedOpdAccessNode != null);
        }
        #endregion Protected Methods

        #region Private Methods
        /// <summary>
        /// Gets the associated OPD access node.
        /// </summary>
        /// <param name="boxCloseNode">The closing square bracket of the (array) OPD access.</param>
        /// <returns>The node of identifier, referring to an OPD.</returns>
        private IdentifierNode GetAssociatedOpdAccessNode(RightSquareBracketNode boxCloseNode)
        {
            if (boxCloseNode == null)
            {
                return null;
            }
            
            // Walks from "]" down to the array expression, up to its "[", then to the identifier
            // directly left of "[". Only the last step's Matches is tested, so a failure anywhere
            // in the chain must show up there.
            var arrayExpNode = this.CreateCondition<CompLstCxtMatch_IsDirectlyBelowOf<ExpressionArrayNode>>(boxCloseNode);
            var leftBoxNode = this.CreateCondition<CompLstCxtMatch_IsDirectlyAboveOf<LeftSquareBracketNode>>(arrayExpNode.MatchingNode);
            var opdExpNode = this.CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<IdentifierNode>>(leftBoxNode.MatchingNode);
            return opdExpNode.Matches ? opdExpNode.MatchingNode : null;
        }
        #endregion
    }
}
