using System;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes.CommentNodes;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules
{
  /// <summary>
  /// Provides specialized support for the comment feature of text editor functionality.
  /// </summary>
  internal class RuleCommentHelper : RulesBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RuleCommentHelper"/> class.
    /// </summary>
    /// <param name="ruleManager">PLL manager.</param>
    internal RuleCommentHelper(PLLRuleManager ruleManager)
        : base(ruleManager)
    {
    }

    /// <summary>
    /// Performs the insertion of trailing white space of comment when
    /// focus is on trailing white space of comment.
    /// </summary>
    /// <returns>True, if insertion of trailing white space
    /// is performed successfully.</returns>
    internal bool TryInsertWhiteSpaceIntoComment()
    {
      // At offset 0 the caret sits at the very start of StartNode, so the comment being extended
      // is the visible previous node. Inside a comment, the node itself is edited.
      if (StartOffset == 0)
      {
        return VisPrevNode is LineCommentNode && InsertAtLineComment();
      }
      else
      {
        if (StartNode is LineCommentNode)
        {
          return InsertIntoLineComment();
        }
      }
      
      // Cases for Plain word white space cannot occur while commenting can have only trailing white space
      SetParserModeAsImmediate();
      return true;
    }

    /// <summary>
    /// Performs the insertion of commnet white space when
    /// focus is on  white space or new line node.
    /// </summary>
    /// <returns>True, if insertion of comment white-space is
    /// performed successfully.</returns>
    internal bool TryInsertIntoComment()
    {
      // This yields "//" only when a single "/" is typed and neither neighbour is already a line
      // comment. In every other case it yields an empty string.
      string strCommentOp = IsCommentByInsert(VisPrevNode, StartNode, InsertText);

      if (VisPrevNode is NewLineNode || VisPrevNode is LineCommentNode || StartNode is NewLineNode)
      {
        if (InsertAtLineComment())
        {
          RuleContext.ParserCall = ParserCallMode.RegExPartial;
          return true;
        }
      }

      // When the typed text does not start a new comment here, return false so that other rules
      // can take the insert.
      if (VisPrevNode is ErrorNode || StartNode is LineCommentNode)
      {
        // White Space after LineCommentNode is considered as LineCommentNode of zero length
        // which can follow ErrorNode , start coding  LineCommentNode :I. Single 1st /
        // will throw Error, enter end II. try pressing enter Again; III. new line node is added and becomes child of LineCommentNode.
        // Doc says White space after LineCommentNode is treated as part of LineCommentNode
        if (string.IsNullOrWhiteSpace(strCommentOp))
        {
          return false;
        }
      }

      // A freshly formed "//" changes the tree structure, so it is left to the parser instead of
      // being patched into the text.
      if (strCommentOp == "//")
      {
        SetParserModeAsImmediate();
      }
      else
      {

        if (!SplitNode(StartNode, StartOffset, out PLINode left, out PLINode right))
        {
          return false;
        }

        // SplitNode runs before this type check, so a non-comment StartNode still goes through the
        // split before this returns false.
        if (!(StartNode is LineCommentNode))
        {
          return false;
        }

        DoExchangeCommentTextAtIntermediateOffset(left.Text, right.Text);
        return true;
      }
      return true;
    }

    /// <summary>
    /// Checks whether the current operation results into line comment.
    /// </summary>
    /// <param name="prevNode">The previous node.</param>
    /// <param name="insertNode">The insert node.</param>
    /// <param name="strText">The inserted text.</param>
    /// <returns>Comment text or empty string.</returns>
    internal static string IsCommentByInsert(PLINode prevNode,
                                                PLINode insertNode,
                                                string strText)
    {
      // Is single "/" inserted ?
      if (strText != "/")
      {
        return string.Empty;
      }

      // Is "/" only text?
      if (prevNode is LineCommentNode || insertNode is LineCommentNode)
      {
        return string.Empty;
      }

      // We got line comment!
      return "//";
    }

    /// <summary>
    /// Performs the deletion of comment either fully or partially.
    /// </summary>
    /// <returns>True, if deletion of trailing white space or comment is successful.</returns>
    internal bool TryDeleteComment()
    {
      if (StartOffset == 0 && VisPrevNode is LineCommentNode
        && PLLogicHelper.HasOnlyWhitespaces(StartNode, EndNode))
      {
        return DeleteWhiteSpacePresentAtStartInCommentNode();
      }
      else if (IsRangeOfNodes())
      {
        if (StartOffset == 0 || StartNode.IsBlank)
        {
          // Delimiter started from start of the node or left node is blank
          // #12 || Delimiter started from 2 position , half of the first forward slash
          if (EndOffset == EndNode.TextLength || EndNode.IsBlank)
          {
            // Delimiter select till end of the node or right node is blank
            // #12 ||Delimiter is selected 2 positions from end, delete all forward slashes
            return TryDeleteAtLineComment();
          }
        }
      }
      else if (StartNode is LineCommentNode)
      {
        return DeleteInLineComment();
      }

      return false;
    }

    /// <summary>
    /// Performs the exchange of comment text when number of operations are
    /// performed on same node. after processing one of the operations,
    /// text may go out of sync so text is corrected by using this method.
    /// </summary>
    /// <param name="leftNodeText">The left node text.</param>
    /// <param name="rightNodeText">The right node text.</param>
    private void DoExchangeCommentTextAtIntermediateOffset(string leftNodeText, string rightNodeText)
    {
      DoExchangeText(ParserCallMode.RegExFull,
                                StartNode, () =>
                                {
                                  // By the time 'this' operation is called, some of the operations are performed
                                  // So, take the text as is from current text rather than from node.TEBase.
                                  string newText = leftNodeText.Remove(0, 2) + InsertText + rightNodeText;
                                  StartNode.TEBase = newText;
                                  SetTargetAndCaret(StartNode, StartOffset, StartNode, StartOffset + InsertText.Length);
                                });
    }

    private bool DeleteWhiteSpacePresentAtStartInCommentNode()
    {
      if ((PLLogic.CodeFormattingParams?.LineIndentation ?? false) && VisNextNode is not null)
      {
        // Editing at this node position will cause the next node to be unlinked
        // so cache it before, need to be synced for the next call which is
        // PerformParserCall but before this there would be call for UnLinkLastNode
        // Here we are assuming that White Space Range is just missed because of
        // non completion of commented node
        if (VisNextNode is LineCommentNode ||
            (VisNextNode.IsBlank &&
            VisNextNode.VisibleNext is LineCommentNode))
        {
          return TryDeleteAtLineComment();
        }
      }

      return false;
    }

    /// <summary>
    /// Performs the insert operation at line comment when caret is before comment start.
    /// </summary>
    /// <returns>True, if insertion is performed successfully.</returns>
    private bool InsertAtLineComment()
    {
      if (StartOffset > 0)
        return false;

      if (VisPrevNode is LineCommentNode)
      {
        if (PLLogicHelper.HasOnlyBlanks(InsertText))
        {
          DoExchangeNodeAndText(ParserCallMode.RegExFull, VisPrevNode, VisPrevNode, () =>
          {
            // Leading blanks are appended to the comment as trailing blanks, and the target starts
            // just before them. Example: "//ab" plus "  " becomes "//ab  ", and the target starts
            // at 6 - 2 = 4.
            int leadingBlanksCount = GetLeadingBlanksCount(InsertText);
            if (leadingBlanksCount > 0)
            {
              // Leading Blanks to be added to previous node 'as trailing blanks'.
              VisPrevNode.TEBase += new string(' ', leadingBlanksCount);
            }

            // A null result means only the blanks applied above take effect. The caret is still
            // set, and no node is inserted.
            PLINode node = CreateWhiteSpaceNodes(InsertText, true, false);
            if (node is null)
            {
              SetTargetAndCaret(VisPrevNode, VisPrevNode.TextLength - leadingBlanksCount, StartNode, 0);
              return;
            }

            // When the comment belongs to a statement, the new whitespace goes after the whole
            // statement instead of inside it.
            if (VisPrevNode.Parent is StatementNode)
            {
              VisPrevNode.Parent.InsertAfter(node, true, true);
            }
            else
            {
              VisPrevNode.InsertAfter(node, true, true);
            }

            SetTargetAndCaret(VisPrevNode, VisPrevNode.TextLength - leadingBlanksCount, StartNode, 0);
          });
          return true;
        }
        else if (PLLogicHelper.HasNewline(InsertText))
        {
          HandleNewLineInComment();
          // The newline node is inserted in every case, but the insert only counts as handled when
          // the text is exactly a newline.
          if (PLLogicHelper.IsNewline(InsertText))
            return true;
          else
            return false;
        }
        else
        {
          DoExchangeText(ParserCallMode.RegExFull, VisPrevNode, () =>
          {
            VisPrevNode.TEBase += InsertText;
            // The target spans the appended text. Example: "//ab" plus "cd" gives length 6, so the
            // target runs from 4 to 6.
            SetTargetAndCaret(VisPrevNode, VisPrevNode.TextLength - InsertText.Length, VisPrevNode, VisPrevNode.TextLength);
          });
          return true;
        }
      }
      else if (StartNode is LineCommentNode)
      {
        // Typing in front of a comment is only absorbed for "/", which forms a longer operator
        // run. Example: "/" before "//x" gives "///x".
        if (InsertText != "/")
        {
          return false;
        }

        DoExchangeText(ParserCallMode.RegExFull, StartNode, () =>
        {
          StartNode.TEBase = InsertText + StartNode.TEBase;
          SetTargetAndCaret(StartNode, 0, StartNode, InsertText.Length);
        });
        return true;
      }

      return false;
    }

    /// <summary>
    /// Performs the character insertion operation into line comment.
    /// </summary>
    /// <returns>True, if insertion of character is performed successfully.</returns>
    private bool InsertIntoLineComment()
    {
      if (StartOffset == 0)
      {
        return false;
      }
      if (!(StartNode is LineCommentNode))
      {
        return false;
      }

      int commentLength = "//".Length;

      // The caret is inside the "//" operator, where only another "/" keeps the node a comment.
      if (StartOffset < commentLength)
      {
        // #47, #48
        if (InsertText == "/")
        {
          DoExchangeText(ParserCallMode.RegExFull, StartNode, () =>
          {
            // A slash typed inside the operator extends the run the same way as typing one in
            // front of it. Example: offset 1 in "//abc" gives "///abc", so TEBase becomes "/abc".
            StartNode.TEBase = InsertText + StartNode.TEBase;
            SetTargetAndCaret(StartNode, StartOffset, StartNode, StartOffset + InsertText.Length);
          });
          return true;
        }

        SetParserModeAsImmediate();
      }
      else if (!PLLogicHelper.HasNewline(InsertText))
      {
        // #49
        DoExchangeText(ParserCallMode.RegExPartial, StartNode, () =>
        {
          // Node offsets include the two operator characters and TEBase does not, so the offset is
          // shifted by 2. Example: "//abc" at offset 3 with "x" gives TEBase "axbc".
          StartNode.TEBase = StartNode.TEBase.Substring(0, StartOffset - commentLength)
          + InsertText + StartNode.TEBase.Substring(StartOffset - commentLength);
          SetTargetAndCaret(StartNode, StartOffset, StartNode, StartOffset + InsertText.Length);
        });
        return true;
      }
      else
      {
        // Indentation handling applies only to a bare "\n" or "\r\n", and only when line
        // indentation is enabled. Other newline mixes are reparsed.
        if ((PLLogic.CodeFormattingParams?.LineIndentation ?? false) &&
            (InsertText == "\n" ||
            InsertText == "\r\n"))
        {
          return IdentationHandling(commentLength);
        }
        SetParserModeAsImmediate();
      }

      return true;
    }

    private bool IdentationHandling(int commentLength)
    {
      if (ModifyLineComment())
      {
        return true;
      }
      // TrimBlanks returns empty here only when the comment text holds nothing but blanks.
      if (string.IsNullOrEmpty(PLLogicHelper.TrimBlanks(StartNode.TEBase)))
      {
        // All Texts are blank after start offset, remove the start offset text after comment start,
        // by parsing contents after start offset.
        // Start offset may be inside leading blanks(for eg: '/  '{start offset} "// comment text").
        PLINode firstChild = StartNode.FirstChild;
        if (firstChild is not null)
        {
          DoExchangeNodeAndText(ParserCallMode.RegExFull, StartNode, firstChild, () =>
          {
            PLINode child = StartNode.FirstChild?.Cut(true, true);
            // Remove all all blanks after comment start.
            StartNode.TEBase = StartNode.TEBase.Substring(0, StartOffset - commentLength);
            NewLineNode newLineNode = new(this.PLLogic);
            StartNode.AddChild(newLineNode, true, true);
            if (child is not null)
            {
              StartNode.InsertAfter(child, true, true);
            }
            // 'this' will be replaced with 'newLineNode'.
            SetTargetAndCaret(StartNode, StartOffset, newLineNode.VisibleNext, 0);
          });
          return true;
        }
      }
      // 'TeBase' is not all blanks(//    abcd).
      SetParserModeAsImmediate();
      return true;
    }

    /// <summary>
    /// Performs the deletion of comments available in between.
    /// </summary>
    /// <returns>True, if deletion of comments available in between is performed successfully.</returns>
    internal bool TryDeleteAtLineComment()
    {
      if (IsCompleteNode())
      {
        return HandleCompleteNodeDeletion();
      }
      else if ((StartNode.IsBlank && StartOffset > 0) || (EndNode.IsBlank && EndOffset < EndNode.TextLength))
      {
        if (OnlyLineCommentToDelete(StartNode, EndNode))
        {
          HandleExchangeNodeAndText();
          return true;
        }
      }

      return false;
    }

    private bool HandleCompleteNodeDeletion()
    {
      // This handles a lone newline node directly after a comment, selected on its own, as opposed
      // to a range of nodes.
      if (VisPrevNode is LineCommentNode
                && StartNode is NewLineNode
                && IsRangeOfNodes() == false)//#52, if delimiter started from the starting node (VisibleNext) continue, else break
      {
        DoDeleteNodes(ParserCallMode.RegExFull, StartNode, EndNode, () =>
        {
          // When the end node lies inside a comment, the whole comment node is cut and not just
          // its child.
          CutNodes(StartNode, EndNode.Parent is LineCommentNode ?
                   EndNode.Parent : EndNode);
          // this is removed as part of Cut operation, so Call UnLinkLastNode before PerformParserCall - GTG Case
          // #53 single delimiter is available in between,new line node is removed from comment
          SetTargetAndCaret(VisNextNode, 0);
        });
      }
      else if (OnlyLineCommentToDelete(StartNode, EndNode))
      {
        // The comment is removed directly only when it starts a line, that is, when it follows a
        // newline, the root or blanks. In every other case the parser rebuilds the line.
        if (VisPrevNode is NewLineNode || VisPrevNode.IsRoot || VisPrevNode.IsBlank)
        {
          DoDeleteNodes(ParserCallMode.RegExFull, StartNode, EndNode, () =>
          {
            CutNodes(StartNode, EndNode.Parent is LineCommentNode ? EndNode.Parent : EndNode);
            // this is removed as part of Cut operation,
            // so Call UnLinkLastNode before PerformParserCall - GTG Case
            // #52 single delimiter is available in between, line comment node is removed
            SetTargetAndCaret(VisNextNode, 0);
          });
        }
        else
        {
          SetParserModeAsImmediate();
        }
      }
      else
      {
        return false;
      }

      return true;
    }

    private void HandleExchangeNodeAndText()
    {
      DoExchangeNodeAndText(ParserCallMode.RegExFull,
                                StartNode,
                                EndNode,
                                () =>
                                {
                                  if (StartNode.IsBlank && StartOffset > 0)
                                  {
                                    if (EndNode.IsBlank && EndOffset < EndNode.TextLength)
                                    {
                                      // Blanks div into 2
                                      StartNode.NumBlanks = StartOffset + EndNode.TextLength - EndOffset;
                                      CutNodes(StartNode.VisibleNext, EndNode.Parent is LineCommentNode ?
                                                EndNode.Parent : EndNode);
                                      SetTargetAndCaret(StartNode, StartOffset);
                                    }
                                    else
                                    {
                                      StartNode.NumBlanks = StartOffset;
                                      CutNodes(StartNode.VisibleNext, EndNode.Parent is LineCommentNode ?
                                                EndNode.Parent : EndNode);
                                      // Additional blanks which can come from this operation, pockets will now by parsed
                                      // as LineCommentNodeBlanks
                                      SetTargetAndCaret(VisNextNode, 0);
                                    }
                                  }
                                  else if (EndNode.IsBlank && EndOffset < EndNode.TextLength)
                                  {
                                    // Only the blanks past EndOffset survive. Example: 5 blanks
                                    // with EndOffset 2 leave 3.
                                    EndNode.NumBlanks -= EndOffset;

                                    CutNodes(StartNode, EndNode.EditPrevious.Parent is LineCommentNode ?
                                                EndNode.EditPrevious.Parent : EndNode.EditPrevious);
                                    SetTargetAndCaret(EndNode, 0);
                                  }
                                });
    }

    private bool OnlyLineCommentToDelete(PLINode startNode, PLINode endNode)
    {
      PLINode currNode = startNode;
      if (currNode.IsBlank)
      {
        // pocket creation is parsed as LineCommentNodeBlank, when ending node of delimiter
        // comes from LineCommentNodeBlank.
        currNode = currNode.NextSib;
      }

      PLINode stopNode = endNode;
      if (stopNode.Parent is LineCommentNode)
      {
        // endNode may come from EndLineCommentNode Range when white spaces after text goes extra 
        // to LineCommentNode (Trailing white spaces)
        stopNode = stopNode.Parent;
      }

      // After skipping one leading blank node, the range must begin at a line comment.
      if (!(currNode is LineCommentNode))
      {
        return false;
      }

      while (currNode != null)
      {
        if (currNode == stopNode)
        {
          break;
        }
        currNode = currNode.NextSib;
      }

      // The range must end at the line comment or a following sibling of it; the result then depends
      // on how the range ends: at a line end, just before end of text, or in blanks that follow a line end.
      return currNode != null && (endNode.IsLineEnd || endNode.VisibleNext.IsEoT || (endNode.IsBlank && endNode.EditPrevious.IsLineEnd));
    }

    private bool DeleteInLineComment()
    {
      // When in last, delimiter can be removed in diff ways
      // 1. (J J J //J J J) From J J J Node backward delete
      // 2. 1st J to 2nd J Forward delete
      int commentOperatorLength = "//".Length;

      // A fully selected comment node is left to the parser.
      if (IsCompleteNode())
      {
        SetParserModeAsImmediate();
        return true;
      }

      #region "1. (J J J //J J J) From J J J Node backward delete"

      // Both offsets lie past the operator, so the span is removed from TEBase shifted by 2.
      // Example: "//abcd" with offsets 3 to 5 becomes "//ad".
      if (StartOffset >= commentOperatorLength)
      {
        DoExchangeText(ParserCallMode.AlwaysFull,
                      StartNode, () =>
                      {
                        StartNode.TEBase = StartNode.TEBase.Substring(0, StartOffset - commentOperatorLength)
                          + StartNode.TEBase.Substring(EndOffset - commentOperatorLength);
                        SetTargetAndCaret(StartNode, StartOffset);
                      });
        return true;
      }

      #endregion

      #region "2. 1st J to 2nd J Forward delete"
      string strComment = StartNode.TEBase;
      // A slash is deleted from a run of three or more. Example: "///abc" with offsets 1 to 2 has
      // TEBase "/abc", and the result is "//abc".
      if (StartOffset == 1 && EndOffset >= commentOperatorLength
          && strComment.Length - EndOffset >= 1
          && strComment.Substring(EndOffset - commentOperatorLength, 1) == "/")
      {
        // 2. Delete Operator character from "//abc" -> "/abc",
        // Start/End Offset - (1 1) Node's Entire Text delim
        DoExchangeText(ParserCallMode.RegExFull,
                      StartNode, () =>
                      {
                        // Comment Text can be trimmed off from the StartPosition
                        // but cannot (Should not?) from EndPosition
                        // if not, we would be loosing text
                        StartNode.TEBase = strComment.Substring(EndOffset - commentOperatorLength + 1);
                        SetTargetAndCaret(StartNode, StartOffset);
                      });
        return true;
      }
      else if (StartOffset == 0 && EndOffset >= commentOperatorLength
          && strComment.Length - EndOffset >= commentOperatorLength
          && strComment.Substring(EndOffset - commentOperatorLength, commentOperatorLength) == "//")
      {
        // 3. Delete Operator Pair from "////abc" -> "//abc"
        // Start/End Offset - (0 2) Node's Entire Text delim
        DoExchangeText(ParserCallMode.RegExFull,
                      StartNode, () =>
                      {
                        // A whole operator pair is deleted. Example: "////abc" with offsets 0 to 2
                        // has TEBase "//abc", the result TEBase is "abc", and the text is "//abc".
                        StartNode.TEBase = strComment.Substring(EndOffset - commentOperatorLength + 2);
                        SetTargetAndCaret(StartNode, StartOffset);
                      });
        return true;
      }
      #endregion

      // Any other partial delete that touches the operator is resolved by reparsing.
      SetParserModeAsImmediate();
      return true;
    }

    /// <summary>
    /// Handle the insertion of new line inside comment block.
    /// </summary>
    private void HandleNewLineInComment()
    {
      DoExchangeNodeAndText(ParserCallMode.RegExFull, VisPrevNode, VisPrevNode, () =>
      {
        PLINode newLineNode = CreateWhiteSpaceNodes(InsertText, true, false);
        VisPrevNode.InsertAfter(newLineNode, true, true);
        // The caret moves to the end of the comment. The target runs through to the start of
        // StartNode.
        SetTargetAndCaret(VisPrevNode, VisPrevNode.TextLength, StartNode, 0);
      });
    }
  }
}
