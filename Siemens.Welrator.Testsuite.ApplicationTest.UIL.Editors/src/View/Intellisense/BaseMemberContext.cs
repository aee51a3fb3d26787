/*
 * Offers completion for members written after a dot. InitializeMatchCondition finds the dot at the
 * caret, also past a lone quote error node, and records the start and end nodes of the edited
 * range. Subclasses set AssociatedOpdAccessNode, and its text plus that of its preceding siblings
 * becomes the prefix of IntellisenseText. InitializeIntellisenseRange reads that text together
 * with the FilterOffset its getter sets. It also installs CheckFinishingCompletionListRequest to
 * rewrite the chosen item when the list is confirmed.
 */
using System.Text;

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal abstract class BaseMemberContext : BaseContext
    {
        protected BaseMemberContext(ApplicationTestLogic editorLogic, ChangeRange crRange, ITargetDataProvider targetDataProvider, bool byTimer) : 
            base(editorLogic, crRange, targetDataProvider, byTimer)
        { }

        /// <summary>
        /// Set by subclasses during matching. While it is null, AssociatedOpdAccessNodeText is
        /// empty and IntellisenseText is null, so InitializeIntellisenseRange returns null.
        /// </summary>
        protected IdentifierNode AssociatedOpdAccessNode
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned in InitializeMatchCondition. GetIntellisenseEndNode and IntellisenseText
        /// compare nodes against it, so it must be set before they run.
        /// </summary>
        protected DotNode DotNode
        {
            get;
            set;
        }

        /// <summary>
        /// Bounds of the edited range that are passed to IntellisenseRange. They are set only when
        /// a dot is found and otherwise keep their default values.
        /// </summary>
        private int m_IntellisenseEndOffset;

        private int m_IntellisenseStartOffset;

        private PLINode m_IntellisenseEndNode;

        private PLINode m_IntellisenseStartNode;

        protected virtual string AssociatedOpdAccessNodeText
        {
            get
            {
                string associatedOpdAccessNodeText = string.Empty;
                if (AssociatedOpdAccessNode is not null)
                {
                    // Walks backwards over non-whitespace siblings and prepends each text, so
                    // siblings a, ., b ending at b give "a.b" in source order without whitespace.
                    for (PLINode currentNode = AssociatedOpdAccessNode; currentNode is not null; currentNode = currentNode.PrevNonWhitespaceSib)
                    {
                        associatedOpdAccessNodeText = currentNode.Text + associatedOpdAccessNodeText;
                    }
                }

                return associatedOpdAccessNodeText;
            }
        }

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // Matches when the node left of the caret is itself a dot or its previous
            // non-whitespace edit node is.
            var conditionDotNode = CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<DotNode>>(NodeLeftOfCaret);
            DotNode = conditionDotNode.MatchingNode;

            if (DotNode is null)
            {
                // When no dot is found, a single quote error node left of the caret is stepped
                // over and the dot search is repeated from that node.
                var leftOfCaretIsError = CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<ErrorNode>>(NodeLeftOfCaret);
                if (leftOfCaretIsError.Matches && leftOfCaretIsError.MatchingNode is not null && leftOfCaretIsError.MatchingNode.Text == "\"")
                {
                    conditionDotNode = CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<DotNode>>(leftOfCaretIsError.MatchingNode);
                    DotNode = conditionDotNode.MatchingNode;
                }
            }

            if (DotNode is not null)
            {
                // The range starts at offset 0 of the node after the dot and ends after the full
                // text of the end node.
                m_IntellisenseStartNode = DotNode.EditNext;
                // GetIntellisenseEndNode reads DotNode, so it can only run after DotNode has been
                // assigned above.
                m_IntellisenseEndNode = GetIntellisenseEndNode();
                m_IntellisenseStartOffset = 0;
                m_IntellisenseEndOffset = m_IntellisenseEndNode.TextLength;
            }

            // Returns the last dot search made, so Matches reflects the retry from the quote node
            // when one was made.
            return conditionDotNode;
        }

        protected virtual ConfirmedFinishResult CheckFinishingCompletionListRequest(ConfirmedFinishResult confirmedResult)
        {
            // Only the starts-with filter mode is rewritten; results in other modes are returned
            // unchanged.
            if (confirmedResult.FinishingMode == IntellisenseRange.CompletionListFinishMode.WholeItemAsStartsWithFilter)
            {
                string finishText = confirmedResult.FinishingText;

                // OffsetOfLastDot gives the position after the last unquoted dot, so "a.b.c"
                // yields 4 and the substring keeps only "c". With no dot it yields 0 and the text
                // stays whole.
                int indexOfLastDot = OffsetOfLastDot(confirmedResult.FinishingText);
                if (indexOfLastDot > 0 && finishText.Length > indexOfLastDot)
                {
                    finishText = finishText.Substring(indexOfLastDot);
                }
                // For an unquoted item, every "[]" is removed and one is appended at the end, so
                // "a[]b" becomes "ab[]" while "arr[]" stays as it is.
                bool hasRangeSelector = !finishText.StartsWith("\"") && finishText.Contains("[]");

                if (hasRangeSelector)
                {
                    finishText = finishText.Replace("[]", string.Empty);
                }

                if (hasRangeSelector)
                {
                    finishText += "[]";
                }

                confirmedResult.FinishingText = finishText;
                confirmedResult.FinishingMode = IntellisenseRange.CompletionListFinishMode.InsertWithoutFilterReplace;
            }

            return confirmedResult;
        }

        protected override string IntellisenseText
        {
            get
            {
                // Recomputed on each read and sets FilterOffset as a side effect. It is null when
                // there is no associated text.
                string intellisenseText = null;
                string opdAccessTextLeftWithoutDot = AssociatedOpdAccessNodeText;

                if (!string.IsNullOrEmpty(opdAccessTextLeftWithoutDot))
                {
                    StringBuilder sb = new(opdAccessTextLeftWithoutDot);

                    if (DotNode is not null)
                    {
                        sb.Append(DotNode.Text);
                        // With the dot appended, the filter starts right after it; for example
                        // "a.b" plus "." gives FilterOffset 4.
                        FilterOffset = sb.Length;
                    }

                    // Only a non-whitespace caret node other than the dot itself contributes typed
                    // text to the filter.
                    if (DotNode is not null && NodeLeftOfCaret is not null && !NodeLeftOfCaret.IsWhitespace && NodeLeftOfCaret.Text != DotNode.Text)
                    {
                        string rightEditingText = string.Empty;
                        // If another node sits between the dot and the caret node, its text is
                        // placed in front of the typed part.
                        if (NodeLeftOfCaret.EditPrevious != DotNode)
                        {
                            rightEditingText = NodeLeftOfCaret.EditPrevious.Text;
                        }

                        // Takes the caret node's text up to CaretOffset. With "a.b." and the caret
                        // after "c" in "cd", an accepted filter gives "a.b.c" and FilterOffset 5,
                        // and then the text right of the caret is appended.
                        string leftEditingTextPart = rightEditingText + NodeLeftOfCaret.Text.Substring(0, CaretOffset);
                        if (IsValidFilter(leftEditingTextPart))
                        {
                            sb.Append(leftEditingTextPart);
                            FilterOffset = sb.Length;
                        }
                        // Text right of the caret is appended even when IsValidFilter rejected the
                        // typed part; in that case FilterOffset stays right after the dot.
                        sb.Append(GetTextRightOfCaret());
                    }

                    intellisenseText = sb.ToString();
                }

                return intellisenseText;
            }
        }

        protected override IntellisenseRange InitializeIntellisenseRange()
        {
            if (IntellisenseText is not null)
            {
                // The getter runs again inside this call and FilterOffset is read after it, so the
                // offset matches the text passed. The confirm hook lets
                // CheckFinishingCompletionListRequest cut the accepted item down to its part after
                // the last dot.
                return new IntellisenseRange(IntellisenseText, FilterOffset, OffsetOfLastDot(IntellisenseText), SelectedText.Length > 0, StartedByShortCut, m_IntellisenseStartNode, m_IntellisenseEndNode, m_IntellisenseStartOffset, m_IntellisenseEndOffset)
                {
                    ConfirmFinishingFunction = CheckFinishingCompletionListRequest
                };
            }
            return null;
        }

        protected int OffsetOfLastDot(string strText)
        {
            // Returns 0 for null or empty text, the same value as for text without an unquoted
            // dot.
            if (string.IsNullOrEmpty(strText))
                return 0;

            char[] chArr = strText.ToCharArray();
            int iIdxLastDot = -1;
            int iIdx = 0;
            bool bWithinQuotationMarks = false;
            // Each double quote toggles the quoted state, so dots inside quotes are ignored: for
            // the text "x.y".z the result is 6, the index after the final dot.
            foreach (char ch in chArr)
            {
                if (ch.Equals('"'))
                    bWithinQuotationMarks = !bWithinQuotationMarks;
                else if (ch.Equals('.') && !bWithinQuotationMarks)
                    iIdxLastDot = iIdx;

                ++iIdx;
            }
            return iIdxLastDot + 1;
        }

        protected PLINode GetIntellisenseEndNode()
        {
            // When the caret lies inside a single node, that node is the end of the range.
            if (NodeLeftOfCaret == NodeRightOfCaret)
            {
                return NodeRightOfCaret;
            }

            // When the caret is right after the dot and nothing is selected, the range ends at the
            // dot itself.
            if (NodeRightOfCaret.EditPrevious == DotNode && string.IsNullOrEmpty(SelectedText))
            {
                return DotNode;
            }

            // A comment, whitespace or delimiter right of the caret is kept out of the range by
            // ending at the node before it.
            if (NodeRightOfCaret.IsComment || NodeRightOfCaret.IsWhitespace || EditorLogic.IsDelimiter(NodeRightOfCaret.Text))
            {
                return NodeRightOfCaret.EditPrevious;
            }

            return NodeRightOfCaret;
        }

        protected override IntellisenseData InitializeIntellisenseData()
        {
            // Member lists search block interface items and pass no entries of their own.
            return new IntellisenseData(SearchKind.BlockInterfaceItems);
        }
    }
}
