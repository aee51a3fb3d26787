using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;
using System;
using System.Globalization;
using System.Linq;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.EditorRules
{
	internal class RulesBase : PLLRulesBase
	{
		internal RuleContext? TestFrameworkRuleContext
		{
			get { return RuleManager.RuleContext as RuleContext; }
		}

		public RulesBase(PLLRuleManager ruleManager)
			: base(ruleManager)
		{
		}

		/// <summary>
		/// Turns whitespace text into a chain of BlankNode and NewLineNode and returns the first
		/// node. Only ' ' and '\n' count, so a '\r' or any other character is dropped. Example: "
		/// \n " gives Blank(2), NewLine and Blank(1); the last is left out when skipTrailingBlanks
		/// is set.
		/// </summary>
		internal PLINode? CreateWhiteSpaceNodes(string strText, bool skipLeadingBlanks, bool skipTrailingBlanks)
		{
			PLINode? returnedNode = null;
			PLINode? currentNode = null;

			ushort numBlanksRemained = this.CreateWhiteSpaceNode(strText, ref returnedNode, ref currentNode, skipLeadingBlanks);
			if (numBlanksRemained > 0)
			{
				if (returnedNode == null)
				{
					// Text with spaces only is both leading and trailing, so either skip flag
					// suppresses it.
					if (!skipLeadingBlanks && !skipTrailingBlanks)
					{
						returnedNode = new BlankNode(this.PLLogic, numBlanksRemained);
					}
				}
				else
				{
					if (!skipTrailingBlanks)
					{
						currentNode.InsertAfter(new BlankNode(this.PLLogic, numBlanksRemained), true, true);
					}
				}
			}

			return returnedNode;
		}

		/// <summary>
		/// The leading-blank skip applies only before the first node is made, so it drops only the
		/// spaces before the first '\n'. Spaces after the last '\n' are returned as a count for the
		/// caller to append.
		/// </summary>
		private ushort CreateWhiteSpaceNode(string strText, ref PLINode? retNode, ref PLINode? node, bool skipLeadingBlanks)
		{
			ushort iNumBlanksRemained = 0;
			foreach (char c in strText)
			{
				if (c == ' ')
				{
					++iNumBlanksRemained;
					continue;
				}
				else if (c == '\n')
				{
					if (iNumBlanksRemained > 0)
					{
						if (retNode == null)
						{
							if (!skipLeadingBlanks)
							{
								retNode = new BlankNode(this.PLLogic, iNumBlanksRemained);
								node = retNode;
							}
						}
						else
						{
							// retNode and node are always set together, so node is non-null here.
							BlankNode blankNode = new BlankNode(this.PLLogic, iNumBlanksRemained);
							node.InsertAfter(blankNode, true, true);
							node = blankNode;
						}

						iNumBlanksRemained = 0;
					}

					NewLineNode currentNode = new NewLineNode(this.PLLogic);
					if (retNode == null)
					{
						retNode = currentNode;
					}
					else
					{
						node.InsertAfter(currentNode, true, true);
					}

					node = currentNode;
				}
			}
			return iNumBlanksRemained;
		}

		/// <summary>
		/// Counts only ' ' characters, so a tab ends the run. Null or empty text gives 0.
		/// </summary>
		internal static ushort LeadingBlanks(string strText)
		{
			if (String.IsNullOrEmpty(strText))
			{
				return 0;
			}

			ushort leadingBlanks = 0;
			foreach (char c in strText)
			{
				if (c != ' ')
				{
					break;
				}

				++leadingBlanks;
			}

			return leadingBlanks;
		}

		internal static ushort TrailingBlanks(string strText)
		{
			if (String.IsNullOrEmpty(strText))
			{
				return 0;
			}

			ushort trailingBlanks = 0;
			char[] textArray = strText.ToCharArray();
			for (int i = textArray.Length - 1; i >= 0; --i)
			{
				if (textArray[i] != ' ')
				{
					break;
				}

				++trailingBlanks;
			}
			return trailingBlanks;
		}

		internal void SetParserModeAsImmediate()
		{
			// Requires the rule manager's context to be a RuleContext; the cast yields null for
			// any other context.
			this.TestFrameworkRuleContext.ParserCall = ParserCallMode.Immediate;
		}

		/// <summary>
		/// Asks for an immediate parse only when the text from StartOffset to the end of the line
		/// contains "VAR" (case-sensitive) and a StatementNode or EndVarNode follows. Returns true
		/// only when the parse was requested.
		/// </summary>
		protected bool ModifyLineComment()
		{
			string currentLineText = StartNode.DeepText;

			if (!currentLineText.Substring(StartOffset, currentLineText.Length - StartOffset).Contains("VAR"))
			{
				return false;
			}

			// Look forward for the variable block
			PLINode? nextVarBlockIdentifier = VisNextNode;
			while (nextVarBlockIdentifier != null)
			{
				if (nextVarBlockIdentifier is StatementNode || nextVarBlockIdentifier is EndVarNode)
				{
					break;
				}

				nextVarBlockIdentifier = nextVarBlockIdentifier.Next;
			}

			if (nextVarBlockIdentifier == null)
			{
				return false;
			}

			RuleContext.ParserCall = ParserCallMode.Immediate;
			return true;
		}

		/// <summary>
		/// Determines whether the rule is intellisensed rule.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance is intellisense rule; otherwise, <c>false</c>.
		/// </returns>
		protected bool IsIntellisenseMode()
		{
			return PLLogic.IntellisenseMode;
		}

		/// <summary>
		/// Returns the count of leading spaces in the supplied whitespace string
		/// </summary>
		/// <param name="whitespaceText">White space text</param>
		/// <returns>Number of leading spaces in whitespace text</returns>
		internal static int GetLeadingBlanksCount(string whitespaceText)
		{
			if (whitespaceText is null)
			{
				return 0;
			}

			// Unlike LeadingBlanks, this returns an int and accepts null. It likewise counts only
			// ' '.
			return whitespaceText.TakeWhile(characterToCheck => IsWhiteSpace(characterToCheck)).Count();
		}

		/// <summary>
		/// Returns the count of trailing spaces in the supplied whitespace string
		/// </summary>
		/// <param name="whitespaceText">White space text</param>
		/// <returns>Number of trailing spaces in whitespace text</returns>
		internal static int GetTrailingBlanksCount(string whitespaceText)
		{
			if (whitespaceText is null)
			{
				return 0;
			}

			return whitespaceText.Reverse().TakeWhile(characterToCheck => IsWhiteSpace(characterToCheck)).Count();
		}

		/// <summary>
		/// Determines whether [is white space] [the specified character to evaluate].
		/// </summary>
		/// <param name="characterToEvaluate">The character to evaluate.</param>
		/// <returns>
		///   <c>true</c> if [is white space] [the specified character to evaluate]; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsWhiteSpace(char characterToEvaluate)
		{
			if (characterToEvaluate == ' ')
			{
				return true;
			}
			else if (characterToEvaluate == '\r')
			{
				return false;
			}

			return false;
		}

		/// <summary>
		/// Gets the occurance count of given character in given string.
		/// </summary>
		/// <param name="textToBeEvaluated">The text used for evaluation.</param>
		/// <param name="characterToFind">The character used for evaluation.</param>
		/// <returns>The count of delimiters.</returns>
		protected internal static int GetOccuranceCountOfGivenCharacterInGivenString(string textToBeEvaluated, char characterToFind)
		{
			// An exact, case-sensitive character match. Null text throws from Enumerable.Count.
			return textToBeEvaluated.Count(characterInGivenText => characterInGivenText == characterToFind);
		}

		/// <summary>
		/// Determines whether [is delimiter] [the specified text to be evealuted].
		/// </summary>
		/// <param name="textToBeEvaluated">The text to be evaluated.</param>
		/// <returns><c>true</c> if [is delimiter] [the specified text to be evealuted]; otherwise, <c>false</c>.</returns>
		protected internal bool IsDelimiter(string textToBeEvaluated)
		{
			// These helpers cast PLLogic to ISystemTestLogic and throw InvalidCastException if the
			// logic is of another type.
			return ((ISystemTestLogic)this.PLLogic).IsDelimiter(textToBeEvaluated);
		}

		/// <summary>
		/// Determines whether [is operator] [the specified node operator].
		/// </summary>
		/// <param name="node">The node operator.</param>
		/// <returns><c>true</c> if [is operator] [the specified node operator]; otherwise, <c>false</c>.</returns>
		protected internal bool IsOperator(PLINode node)
		{
			return ((ISystemTestLogic)this.PLLogic).IsOperator(node.Text);
		}

		protected internal bool IsOperator(string textToBeEvaluated)
		{
			return ((ISystemTestLogic)this.PLLogic).IsOperator(textToBeEvaluated);
		}

		protected internal static bool IsCombinedOperator(PLINode nodeOperator)
		{
			// Only an exact ":=" counts; the text is not trimmed.
			return (nodeOperator.Text == ":=");
		}

		/// <summary>
		/// Determines whether [is finish keyword] [the specified text].
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns><c>true</c> if [is finish keyword] [the specified text]; otherwise, <c>false</c>.</returns>
		protected internal bool IsFinishKeyword(string text)
		{
			return ((ISystemTestLogic)this.PLLogic).IsFinishKeyword(text);
		}

		/// <summary>
		/// Determines whether [is keyword] [the specified node].
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns><c>true</c> if [is keyword] [the specified node]; otherwise, <c>false</c>.</returns>
		protected internal static bool IsKeyword(PLINode node)
		{
			return (node is KeywordNode);
		}

		/// <summary>
		/// Determines whether [is section keyword] [the specified text].
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns><c>true</c> if [is section keyword] [the specified text]; otherwise, <c>false</c>.</returns>
		protected internal static bool IsSectionKeyword(string text)
		{
			// Case-insensitive through invariant upper-casing, so "end_var" matches. Null text
			// throws.
			return ((text.ToUpper(CultureInfo.InvariantCulture) == "VAR") ||
				(text.ToUpper(CultureInfo.InvariantCulture) == "END_VAR") ||
				(text.ToUpper(CultureInfo.InvariantCulture) == "STEP") ||
				(text.ToUpper(CultureInfo.InvariantCulture) == "END_STEP"));
		}

		/// <summary>
		/// Finds the previous fold node.
		/// </summary>
		/// <param name="node">The node.</param>
		protected internal static PLINode? FindPreviousFoldNode(PLINode node)
		{
			// Walks back through Previous and returns the first foldable node, EditPrevious
			// included. It returns null if none is found or the list start is reached first. If
			// EditPrevious is null, the walk runs to the list start.
			PLINode? t_Node = node;
			PLINode? tEditNode = t_Node.EditPrevious;
			PLINode? tNode = null;
			while (t_Node != tEditNode)
			{
				t_Node = t_Node.Previous;
				if (t_Node == null)
				{
					break;
				}
				if (t_Node.IsFoldable)
				{
					tNode = t_Node;
					break;
				}
			}
			return tNode;
		}

		/// <summary>
		/// Splits the node.
		/// </summary>
		/// <param name="splitNode">The split node.</param>
		/// <param name="splitOffset">The split offset.</param>
		/// <param name="leftNode">The left node.</param>
		/// <param name="rightNode">The right node.</param>
		/// <exception cref="System.ArgumentNullException">splitNode</exception>
		protected internal bool SplitNode(PLINode? splitNode, int splitOffset, out PLINode? leftNode, out PLINode? rightNode)
		{
			if (splitNode == null)
			{
				throw new ArgumentNullException(nameof(splitNode));
			}

			leftNode = null;
			rightNode = null;

			string splitText = splitNode.Text;
			int splitLength = splitNode.TextLength;

			// A split must leave text on both sides, so one-character nodes and offsets at either
			// end fail with both outputs null. Example: "ABCD" at offset 1 gives "A" and "BCD".
			if (splitLength < 2)
			{
				return false;
			}

			if (splitOffset == 0 || splitOffset == splitLength)
			{
				return false;
			}

			if (splitNode.IsBlank)
			{
				// Blanks are split by count, not text. Offset 2 on five blanks gives 2 and 3.
				leftNode = new BlankNode(this.PLLogic, (ushort)splitOffset);
				rightNode = new BlankNode(this.PLLogic, (ushort)(splitNode.NumBlanks - splitOffset));

				return true;
			}

			if (String.IsNullOrEmpty(splitText))
			{
				return false;
			}

			leftNode = CreateNodeOfType(splitText.Substring(0, splitOffset));
			rightNode = CreateNodeOfType(splitText.Substring(splitOffset));

			// Success depends only on the right part, so leftNode can still be null when true is
			// returned.
			return (rightNode != null);
		}
	}
}
