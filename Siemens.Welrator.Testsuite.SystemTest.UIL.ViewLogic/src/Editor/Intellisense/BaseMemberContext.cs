using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using System.Linq;
using System.Text;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    /// <summary>
    /// Base context which is derived for MemberContext which is always ther right context.
    /// </summary>
    abstract class BaseMemberContext : BaseContext
    {
        /// <summary>
        /// These are set only in InitializeMatchCondition, when a dot is found.
        /// InitializeIntellisenseRange reads them, so the match condition must be evaluated first.
        /// </summary>
        private int m_IntellisenseEndOffset;
        private int m_IntellisenseStartOffset;
        private PLINode m_IntellisenseEndNode;
        private PLINode m_IntellisenseStartNode;

        /// <summary>
        /// Gets or sets the node of which members are displayed.
        /// </summary>
        protected BaseNode AssociatedOpdAccessNode
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets the tree node corresponding to the context found in general when applying a condition first.
        /// </summary>
        protected DotNode DotNode
        {
            get;
            set;
        }

        protected BaseMemberContext(SystemTestLogic editorLogic, ChangeRange crRange, ISemanticDataProvider targetDataProvider, bool byTimer)
            : base(editorLogic, crRange, targetDataProvider, byTimer)
        {
        }

        /// <summary>
        /// Gets text of node on which context CompletionList is applied depending on child context.
        /// </summary>
        protected virtual string AssociatedOpdAccessNodeText
        {
            get
            {
                var nodeText = string.Empty;
                if (this.AssociatedOpdAccessNode != null)
                {
                    // Walks back over the non-whitespace siblings and prepends each one. For
                    // example, siblings "Motor", ".", "Axis" give "Motor.Axis".
                    for (PLINode nod = this.AssociatedOpdAccessNode; nod != null; nod = nod.PrevNonWhitespaceSib)
                    {
                        nodeText = nod.Text + nodeText;
                    }
                }

                return nodeText;
            }
        }

        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            // Matches when the node left of the caret is a dot, or when the first non-whitespace
            // node before it is one.
            CompLstCxtCondition<DotNode> cond = CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<DotNode>>(this.NodeLeftOfCaret);
            this.DotNode = cond.MatchingNode;

            if (this.DotNode == null)
            {
                // Incomplete string type name inside an instance declaration (e.g. for array bounds)
                var errorDotCondition=CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<ErrorNode>>(this.NodeLeftOfCaret);
                // An unfinished quoted name appears as an ErrorNode with text "\"", so the dot is
                // searched for from that quote.
                if (errorDotCondition.Matches && errorDotCondition.MatchingNode != null && errorDotCondition.MatchingNode.Text == "\"")
                {
                    cond = CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<DotNode>>(errorDotCondition.MatchingNode);
                    this.DotNode = cond.MatchingNode;
                }
                
            }

            // Independent of the condition, initializing of Intellisense range is done on this context level.
            // In order to be able to choosing the end-Node of an Intellisense range the DotNode is needed.
            if (this.DotNode != null)
            {
                // The range runs from the node after the dot to the end node and covers the end
                // node's full text.
                m_IntellisenseStartNode = this.DotNode.EditNext;
                m_IntellisenseEndNode = GetIntellisenseEndNode();
                m_IntellisenseStartOffset = 0;
                m_IntellisenseEndOffset = m_IntellisenseEndNode.TextLength;
            }

            return cond;
        }

        /// <summary>
        /// Check finishing of completion list by extracting just the member text.
        /// </summary>
        /// <param name="confirmedResult"> <see cref="ConfirmedFinishResult"/>.</param>
        /// <returns> <see cref="ConfirmedFinishResult"/>.</returns>
        protected virtual ConfirmedFinishResult CheckFinishingCompletionListRequest(ConfirmedFinishResult confirmedResult)
        {
            if (confirmedResult.FinishingMode == IntellisenseRange.CompletionListFinishMode.TextAsVariable)
            {
                var text = confirmedResult.FinishingText;
                var offset = OffsetOfLastDot(confirmedResult.FinishingText);
                // Keeps only the text after the last unquoted dot, so "Motor.Speed" becomes
                // "Speed". Text with no such dot, or ending in one, is kept whole.
                if (offset > 0 && text.Length > offset)
                {
                    text = text.Substring(offset);
                }

                // If the array item count is still not given then just append [] at end
                var isArrayItemNumberUnknown = !text.StartsWith("\"") && text.Contains("[]");
                // Every "[]" is removed and a single one appended, so "a[]b" becomes "ab[]". Text
                // starting with a quote is left as is.
                if (isArrayItemNumberUnknown)
                {
                    text = text.Replace("[]", string.Empty);
                }

                if (isArrayItemNumberUnknown)
                {
                    // Array item count has still be given inside the finishing text
                    text = text + "[]";
                }

                confirmedResult.FinishingText = text;
                // From here on the text is inserted as a member.
                confirmedResult.FinishingMode = IntellisenseRange.CompletionListFinishMode.TextAsMember;
            }

            return confirmedResult;
        }

        #region BaseContext

        /// <summary>
        /// Gets the current intellisense text.
        /// </summary>
        /// <value>The string containing the text which has to be used for Intellisense related activities.</value>
        protected override string IntellisenseText
        {
            get
            {
                string sTxt = null;
                var prefixText = AssociatedOpdAccessNodeText;
                if (!string.IsNullOrEmpty(prefixText))
                {
                    var sbText = new StringBuilder(prefixText);

                    if (this.DotNode != null)
                    {
                        sbText.Append(this.DotNode.Text);
                        // The filter starts after the dot; a prefix "Motor" gives FilterOffset 6.
                        this.FilterOffset = sbText.Length;
                    }

                    if (this.DotNode != null && this.NodeLeftOfCaret != null && !this.NodeLeftOfCaret.IsWhitespace && this.NodeLeftOfCaret.Text != this.DotNode.Text)
                    {
                        var sBeforeCaret = string.Empty;

                        // Special case: If the Intellisense doesn't use a whitespace to separate the caret from the dot
                        // we don't use the text left of the caret as filter but we refer to the text left of the dot node.
                        if (this.NodeLeftOfCaret.EditPrevious != this.DotNode)
                        {
                            sBeforeCaret = this.NodeLeftOfCaret.EditPrevious.Text;
                        }

                        // For example, a caret after "Sp" in "Speed" following "Motor." gives
                        // "Motor.Sp" with FilterOffset 8, and then "eed" is appended.
                        var filterText = sBeforeCaret + this.NodeLeftOfCaret.Text.Substring(0, this.CaretOffset);
                        if (IsValidFilter(filterText))
                        {
                            sbText.Append(filterText);
                            this.FilterOffset = sbText.Length;
                        }

                        //used for current member intellisense
                        sbText.Append(this.GetTextRightOfCaret());
                    }

                    sTxt = sbText.ToString();
                }

                // Null when there is no prefix, which makes InitializeIntellisenseRange return
                // null.
                return sTxt;
            }
        }

        /// <summary>
        /// Return IintellisenseRange if intellisense text is not null.
        /// </summary>
        /// <returns>IintellisenseRange if intellisense text is not null else null</returns>
        protected override IntellisenseRange InitializeIntellisenseRange()
        {
            // IntellisenseText is read again as the first argument, which refreshes FilterOffset
            // before the next argument reads it.
            return this.IntellisenseText != null ?
                    new IntellisenseRange(this.IntellisenseText, this.FilterOffset, OffsetOfLastDot(this.IntellisenseText),
                              this.SelectedText.Length > 0, StartedByShortCut, this.m_IntellisenseStartNode, this.m_IntellisenseEndNode,
                              this.m_IntellisenseStartOffset, this.m_IntellisenseEndOffset) { ConfirmFinishingFunction = this.CheckFinishingCompletionListRequest }
                              : null;
        }

        /// <summary>
        /// Gets offset of last dot.
        /// </summary>
        /// <param name="strText"> Text where last dot is to look.</param>
        /// <returns>offset of last dot.</returns>
        protected int OffsetOfLastDot(string strText)
        {
            if (string.IsNullOrEmpty(strText))
            {
                return 0;
            }

            var characters = strText.ToCharArray();
            var index = -1;
            var charCount = 0;
            var bQuotationMarkOpen = false;

            foreach (var ch in characters)
            {
                // Dots inside double quotes belong to a quoted name and are skipped. For example,
                // "Motor.\"A.B\"" gives 6.
                if (ch == '\"')
                {
                    bQuotationMarkOpen = !bQuotationMarkOpen;
                }
                else if (ch == '.' && !bQuotationMarkOpen)
                {
                    index = charCount;
                }

                charCount++;
            }

            // Returns one past the last unquoted dot, where the member name starts, or 0 when
            // there is no such dot.
            return index + 1;
        }

        /// <summary>
        /// Gets tree node corresponding to end of intellisense range.
        /// </summary>
        /// <returns>Tree node corresponding to end of intellisense range.</returns>
        protected PLINode GetIntellisenseEndNode()
        {
            // When caret and right node are the same node, the range ends there.
            if (this.NodeLeftOfCaret == this.NodeRightOfCaret)
            {
                return this.NodeRightOfCaret;
            }

            // With nothing selected and the right node directly after the dot, the range ends at
            // the dot itself.
            if (this.NodeRightOfCaret.EditPrevious == this.DotNode && string.IsNullOrEmpty(this.SelectedText))
            {
                return this.DotNode;
            }

            // Adjust the computed IntellisenseRange if it ends at an comment, delimiter or whitespace
            if (this.NodeRightOfCaret.IsComment || this.NodeRightOfCaret.IsWhitespace || this.EditorLogic.IsDelimiter(this.NodeRightOfCaret.Text))
            {
                // A trailing comment, whitespace or delimiter is kept out of the replaced range.
                return this.NodeRightOfCaret.EditPrevious;
            }

            return this.NodeRightOfCaret;
        }
        
        /// <summary>
        /// Return itellisense data for for specific context
        /// </summary>
        /// <returns>The intellisense data searching the cache items.</returns>
        protected override IntellisenseData InitializeIntellisenseData()
        {
            // Member suggestions come from cache items, so no list is supplied here.
            return new IntellisenseData(SearchKind.CacheItems);
        }
        #endregion
    }
}
