/*
 * Toggles "//" line comments over a range of lines in an editor node tree, in both directions.
 * CommentLines and UnCommentLines walk the target one line at a time from the base class's
 * StartNode up to the line whose end is EndNode, looking past at most one leading blank node to
 * the line's content node. Each walk either rewrites that node's text or inserts, cuts and
 * exchanges nodes. The walks run inside DoCommentAction with a parser mode picked by
 * IsParsingNeeded, and they end by resetting target and caret. The extra blank written before "//"
 * when commenting matches the single blank ParseCommentText skips when uncommenting.
 */
using System;
using System.Text;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.Model;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes.CommentNodes;
using Siemens.Welrator.Testsuite.Base.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Common.Resources;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules
{
    /// <summary>
    /// Both entry points return without touching the tree when EndNode is null, so every edit below
    /// assumes a non-null end.
    /// </summary>
    internal class RuleToolbarCommentHelper : RulesBase
    {
        #region Constants

        /// <summary>
        /// ParseCommentText compares exactly two characters against this token, so a token of
        /// another length needs that check changed as well.
        /// </summary>
        internal const string c_opComment = "//";

        #endregion

        public RuleToolbarCommentHelper(PLLRuleManager ruleManager)
            : base(ruleManager)
        {
        }

        /// <summary>
        /// Ensure that the beginning of the first line is included and the range ends after the last character of the last line.
        /// </summary>
        /// <param name="rContext">Rule context with the range specification.</param>
        internal void AdjustTargetForCommentingBlock(PLLRuleContext rContext)
        {
            // Offset 0 on the start line's first visible node and the end node's TextLength make
            // the target cover whole lines; without an end node the block is the start node's own
            // line.
            PLINode startNode = rContext.Target.StartNode.VisibleLineStart;
            PLINode endNode = rContext.Target.EndNode != null ? rContext.Target.EndNode.VisibleLineEnd : startNode.VisibleLineEnd;
            rContext.SetTarget(startNode, 0, endNode, endNode.TextLength);
        }

        internal virtual void CommentLines()
        {
            if (EndNode == null)
            {
                return;
            }

            // Measured before any edit, because the branches below shorten or remove blank nodes.
            int minIndent = GetMinIndentOfRange();

            // The parser mode is chosen from the unmodified text.
            ParserCallMode parserMode = IsParsingNeeded(true);

            DoCommentAction(parserMode, StartNode, EndNode, () =>
            {
                PLINode nextNode;
                for (PLINode node = StartNode; node != null; node = nextNode)
                {
                    // The next line is fetched before the current line's nodes are cut or
                    // rewritten; it is null after the line ending at EndNode, which ends the loop.
                    nextNode = GetNextNode(node);

                    PLINode textNode = GetTextNode(node);

                    // Branch order matters: a line starting with a BlankNode lands here unless its
                    // content is a line comment, so the statement branches below see only lines
                    // without such a leading node.
                    if (node is BlankNode && !(textNode is LineCommentNode))
                    {
                        // node is blank but not a PLC/SCL comment line -> we use its text

                        CommentLinesWithBlankNodes(node, textNode);
                    }
                    else if (textNode is LineCommentNode)
                    {
                        // node is PLC/SCL comment line -> we amend it

                        CommentLineCommentNode(node, minIndent, textNode);
                    }
                    else if (textNode is StatementNode)
                    {
                        // node is PLC/SCL statement -> we comment this

                        CommentStatementNode(minIndent, textNode);
                    }
                    else if (!textNode.IsLineEnd)
                    {
                        // node is other (incomplete, without line break) PLC/SCL statement -> we comment this

                        CommentIncompleteStatementNodes(node, minIndent, textNode);
                    }
                }
                // Passing true lets AdjustEndCaret pull the caret end back onto a line end that
                // directly precedes the range end.
                SetTargetAndCaret(TestFrameworkRuleContext.Range.StartNode, TestFrameworkRuleContext.Range.StartOffset, TestFrameworkRuleContext.Range.EndNode, TestFrameworkRuleContext.Range.EndOffset, TestFrameworkRuleContext.Range.StartNode, TestFrameworkRuleContext.Range.StartOffset, AdjustEndCaret(TestFrameworkRuleContext.Range.EndNode, true), 0);
            });
        }

        /// <summary>
        /// The whole leading blank moves into the text. Example: a blank of 4 before "x := 1;" is
        /// cut, and the text becomes 5 spaces, then "//x := 1;".
        /// </summary>
        private void CommentLinesWithBlankNodes(PLINode node, PLINode textNode)
        {
            StringBuilder sb = new StringBuilder();

            int numBlanksRemoved = 0;
            if (node.IsBlank)
            {
                numBlanksRemoved = node.TextLength;
                node.Cut(true, true).Dispose();
            }

            sb.Append(' ', numBlanksRemoved + 1);
            sb.Append(c_opComment);
            sb.Append(textNode.TEBase);
            textNode.TEBase = sb.ToString();
        }

        /// <summary>
        /// Example with minIndent 2 and a blank of 6 before "// note": the blank shrinks to 2, the
        /// text becomes 5 spaces + "//// note". Uncommenting skips one space, counts 4, strips "//"
        /// and grows the blank back to 6.
        /// </summary>
        private void CommentLineCommentNode(PLINode node, int minIndent, PLINode textNode)
        {
            StringBuilder sb = new StringBuilder();

            int numBlanksRemoved = 0;
            if (node.IsBlank)
            {
                // With no common indent the blank is cut entirely and its full length goes into
                // the text.
                if (minIndent == 0)
                {
                    numBlanksRemoved = node.TextLength;
                    node.Cut(true, true).Dispose();
                }
                else if (node.TextLength > minIndent)
                {
                    // Only the blanks beyond the common indent move into the text.
                    numBlanksRemoved = node.NumBlanks - minIndent;
                    node.NumBlanks = minIndent;
                }
            }

            sb.Append(' ', numBlanksRemoved + 1);
            sb.Append(c_opComment);
            sb.Append(textNode.TEBase);
            textNode.TEBase = sb.ToString();
        }

        /// <summary>
        /// Example with minIndent 4 and text "    a := b;": Substring(3) leaves " a := b;", giving
        /// "    // a := b;". The text needs at least minIndent - 1 characters for the Substring
        /// call.
        /// </summary>
        private void CommentStatementNode(int minIndent, PLINode textNode)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(' ', minIndent);
            sb.Append(c_opComment);
            if (minIndent == 0)
            {
                sb.Append(" ");
                sb.Append(textNode.TEBase);
            }
            else
            {
                sb.Append(textNode.TEBase.Substring(minIndent - 1));
            }
            textNode.TEBase = sb.ToString();
        }

        /// <summary>
        /// Trims the leading blank the same way CommentLineCommentNode does, but writes no text
        /// prefix; the new LineCommentNode is placed ahead of the unchanged content.
        /// </summary>
        private void CommentIncompleteStatementNodes(PLINode node, int minIndent, PLINode textNode)
        {
            if (node.IsBlank)
            {
                if (minIndent == 0)
                {
                    Int32 numBlanksRemoved = node.TextLength;
                    node.Cut(true, true).Dispose();
                }
                else if (node.TextLength > minIndent)
                {
                    Int32 numBlanksRemaining = node.NumBlanks;
                    node.NumBlanks = minIndent;
                }
            }

            LineCommentNode newNode = new LineCommentNode(PLLogic);
            textNode.InsertBefore(newNode, true, true);
        }

        /// <summary>
        /// Returns the first visible node of the following line, or null once the current line's
        /// end is EndNode.
        /// </summary>
        private PLINode GetNextNode(PLINode node)
        {
            PLINode nextNode = null;
            if (node.LineEnd != EndNode)
            {
                nextNode = node.LineEnd.VisibleNext;
            }
            return nextNode;
        }
        /// <summary>
        /// Skips one leading blank node so the caller sees the node carrying the line's content.
        /// </summary>
        private PLINode GetTextNode(PLINode node)
        {
            PLINode textNode = node;
            if (node.IsBlank)
            {
                textNode = node.VisibleNext;
            }
            return textNode;
        }

        internal virtual void UnCommentLines()
        {
            if (EndNode == null)
            {
                return;
            }

            ParserCallMode parserMode = IsParsingNeeded(false);

            // Captured before the edits, which may replace the end node, and passed to
            // AdjustEndCaret afterwards.
            bool wasTargetEndAtLineEnd = EndNode.IsLineEnd;

            DoCommentAction(parserMode, StartNode, EndNode, () =>
            {
                PLINode nextNode;
                for (PLINode node = StartNode; node != null; node = nextNode)
                {
                    nextNode = GetNextNode(node);
                    PLINode textNode = GetTextNode(node);

                    // Lines whose content is not a LineCommentNode are left unchanged.
                    if (textNode is LineCommentNode)
                    {
                        UnCommentLineCommentNode(textNode, node);
                    }
                }
                SetTargetAndCaret(TestFrameworkRuleContext.Range.StartNode, TestFrameworkRuleContext.Range.StartOffset, TestFrameworkRuleContext.Range.EndNode, TestFrameworkRuleContext.Range.EndOffset, TestFrameworkRuleContext.Range.StartNode, TestFrameworkRuleContext.Range.StartOffset, AdjustEndCaret(TestFrameworkRuleContext.Range.EndNode, wasTargetEndAtLineEnd), 0);
            });
        }

        private void UnCommentLineCommentNode(PLINode textNode, PLINode node)
        {
            int numBlanks;
            bool fStartsWithComment;
            string strTextWithoutComment = ParseCommentText(textNode.TEBase, true, out numBlanks, out fStartsWithComment);

            // Blanks counted in front of "//" return to the indent, either by growing the existing
            // blank or by inserting a new one.
            if (numBlanks > 0)
            {
                if (node.IsBlank)
                {
                    node.NumBlanks += numBlanks;
                }
                else
                {
                    // The count is narrowed to UInt16 for the BlankNode constructor.
                    BlankNode newNode = new BlankNode(PLLogic, (UInt16)numBlanks);
                    node.InsertBefore(newNode, true, true);
                }
            }

            if (fStartsWithComment)
            {
                // MyNode is a comment and comment token was removed => plain text node
                textNode.TEBase = strTextWithoutComment;
            }
            else
            {
                // MyNode is neither a comment nor a blank but has content => convert into TokenNode
                if (strTextWithoutComment.Length == 0)
                {
                    // With nothing left after the blanks, the comment node goes away; the node
                    // after it is first moved to sit directly after it, unless that node is the
                    // end of text.
                    if (!textNode.VisibleNext.IsEoT)
                    {
                        PLINode snextNode = textNode.VisibleNext.Cut(true, true);
                        textNode.InsertAfter(snextNode, true, true);
                    }
                    textNode.Cut(true, true).Dispose();
                }
                else
                {
                    // Remaining text not behind "//" becomes a TokenNode; the following node is
                    // moved after it before ExchangeNodes puts it in the comment node's place.
                    PLINode tokenNode = new TokenNode(PLLogic, strTextWithoutComment);
                    if (!textNode.VisibleNext.IsEoT)
                    {
                        PLINode sendNode = textNode.VisibleNext.Cut(true, true);
                        tokenNode.InsertAfter(sendNode, true, true);                        
                    }
                    ExchangeNodes(textNode, tokenNode);
                }
            }
        }

        /// <summary>
        /// Example: "   //x" with skipping gives "  //x" after one blank, then leadingBlanks 2,
        /// startsWithLineComment true and result "x". " ab" gives "ab", 0 and false.
        /// </summary>
        internal string ParseCommentText(string strComment, bool tryToSkipFirstBlank, out int leadingBlanks, out bool startsWithLineComment)
        {
            string strResult = strComment;

            strResult = SkipBlankNodes(tryToSkipFirstBlank, strResult);

            int totalLength = RemoveLeadingBlanks(out leadingBlanks, ref strResult);
            startsWithLineComment = false;

            // totalLength is the length before blanks were stripped, so this checks that at least
            // two characters remain.
            if (totalLength >= leadingBlanks + 2 && strResult.Substring(0, 2) == c_opComment)
            {
                startsWithLineComment = true;
                strResult = strResult.Substring(c_opComment.Length);
            }

            return strResult;
        }

        internal string SkipBlankNodes(bool tryToSkipFirstBlank, string strText)
        {
            // At most one leading space is removed, and only when asked; null or empty text comes
            // back unchanged.
            if (tryToSkipFirstBlank && !string.IsNullOrEmpty(strText) && strText.Substring(0, 1) == " ")
            {
                // has it really only one blank but we skip at most one.
                strText = strText.Substring(1);
            }
            return strText;
        }

        internal int RemoveLeadingBlanks(out int leadingBlanks, ref string strText)
        {
            // The returned length is taken before stripping, which the two-character check in
            // ParseCommentText relies on.
            int totalLength = strText.Length;
            leadingBlanks = 0;

            while (leadingBlanks < totalLength)
            {
                // Only the space character counts; a tab ends the scan.
                if (strText[leadingBlanks] != ' ')
                {
                    break;
                }
                ++leadingBlanks;
            }

            if (leadingBlanks > 0)
            {
                strText = strText.Substring(leadingBlanks);
            }
            return totalLength;
        }

        private PLINode AdjustEndCaret(PLINode endNode, bool endAtLineEnd)
        {
            // With endAtLineEnd false the original end node is always returned.
            PLINode newTargetEnd = endNode.PrevEditNode() as PLINode;
            if (newTargetEnd != null && newTargetEnd.IsLineEnd && endAtLineEnd)
            {
                return newTargetEnd;
            }
            return endNode;
        }

        /// <summary>
        /// Check if non-commented or commented text exists in target (depending on the comment parameter)
        /// </summary>
        /// <param name="comment">true=check if there isn't any comment text; false=check for any comment text</param>
        private ParserCallMode IsParsingNeeded(bool comment)
        {
            // Each step jumps to the line end and then to the next visible node, visiting one line
            // start per iteration until the line ending at EndNode.
            for (PLINode node = StartNode; node != null; node = node.VisibleNext)
            {
                PLINode textNode = node;
                if (node.IsBlank)
                {
                    textNode = node.VisibleNext;
                }

                bool isComment = textNode is LineCommentNode;

                if (comment)
                {
                    // When commenting, the first line whose content is neither a line end nor a
                    // StatementNode selects the Comment mode.
                    if (!textNode.IsLineEnd)
                    {
                        if (!(textNode is StatementNode))
                        {
                            // other than comment and not a statement (e.g. incomplete statement which needs another line) 
                            // => we need to comment, too!
                            return ParserCallMode.Comment;
                        }
                    }
                }
                else
                {
                    // When uncommenting, a line comment whose text, after one blank and the
                    // leading blanks, is non-empty and lacks "//" selects Comment; that is the
                    // case UnCommentLineCommentNode turns into a TokenNode.
                    if (isComment)
                    {
                        int leadingBlanks;
                        bool startsWithLineComment;
                        string strText = ParseCommentText(textNode.TEBase, true, out leadingBlanks, out startsWithLineComment);

                        if (!startsWithLineComment && strText.Length > 0)
                        {
                            return ParserCallMode.Comment;
                        }
                    }
                }

                node = node.LineEnd;
                if (node == EndNode)
                {
                    break;
                }
            }

            // No line met the conditions above.
            return ParserCallMode.FromPaste;
        }

        /// <summary>
        /// Get minimum column of text block 
        /// we do not want to break any formatting of a statement which consists 
        /// of multiple lines and should not be broken
        /// </summary>
        private int GetMinIndentOfRange()
        {
            // Stays int.MaxValue when no line contributes, for instance when every line is empty.
            int minIndent = int.MaxValue;
            for (PLINode node = StartNode; node != null; node = node.VisibleNext)
            {
                IPLINode nodeAsInterface = node;
                // Folding is performed on each line start before its indent is read.
                PLLogic.ChangeAction.ExecutePerformFolding(nodeAsInterface, false, true, true);

                if (node.IsBlank)
                {
                    // A blank followed directly by a line end is a blank line and does not lower
                    // the minimum.
                    if (!node.VisibleNext.IsLineEnd)
                    {
                        if (minIndent > node.TextLength)
                        {
                            minIndent = node.TextLength;
                        }
                    }
                }
                else if (node is StatementNode)
                {
                    string text = node.Text;
                    // TrimStart removes any whitespace, not only spaces; "   x" gives 3.
                    int leadingBlanks = text.Length - text.TrimStart().Length;
                    if (minIndent > leadingBlanks)
                    {
                        minIndent = leadingBlanks;
                    }
                }
                else if (node.HasData && !node.IsLineEnd)
                {
                    // Any other content forces 0 and stops the scan; otherwise lines indented 4
                    // and 2 give 2.
                    minIndent = 0; // incomplete STL statements, e.g. U M 0.0
                    break;
                }

                node = node.LineEnd;
                if (node == EndNode)
                {
                    break;
                }
            }
            return minIndent;
        }
    }
}
