/*
 * Turns test case text into a tree of nodes and a list of syntax errors. The parser's constructor
 * first splits the whole text into tokens with one anchored regex, then creates the root node
 * inside the result. The parse methods then read those tokens through one shared position, which
 * moves forward as tokens are consumed and is set back when a statement fails. Blank, line-end and
 * comment tokens are built into leaf nodes and chained in front of the nodes that follow them, so
 * the source text is kept in the tree. Every error node is also added to the result's message
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.Parser.Public
{
    /// <summary>
    /// Parses the text of a system test case into the editor's logical tree:
    /// <code>
    /// VAR
    ///     "Alias" : "DB".Member [:= value];
    /// END_VAR
    /// STEP: "Name"
    ///     Member := value;
    ///     WAIT(T#1s);
    ///     ASSERT.IsEqual(Member, value [, value]);
    /// END_STEP
    /// </code>
    /// Blanks, line ends and line comments in front of a statement belong to it; an alias starts with
    /// its name. A statement that doesn't match is kept as an error node and reported.
    /// </summary>
    public static class ParseEngine
    {
        /// <summary>
        /// The \G anchor makes each match start where the last one ended. The alternatives are
        /// tried in order, so "T#1s" becomes one lit token before num or id can claim "T". The
        /// final "other" alternative takes any leftover character, and the nl alternative takes
        /// line ends, so the whole text becomes tokens. An unclosed quote still gives a str or qid
        /// token that runs to the next quote or to the end.
        /// </summary>
        private static readonly Regex s_Token = new Regex(
            @"\G(?:(?<nl>\r\n|\n|\r)|(?<blank>[ \t]+)|(?<comment>//[^\r\n]*)|(?<sym>:=|[:;.,()\[\]=])" +
            @"|(?<lit>[A-Za-z_0-9]+#(?:'[^']*'|[^\s,;()\[\]]*))|(?<str>'[^']*'?)|(?<qid>""[^""]*""?)" +
            @"|(?<num>[-+]?[0-9][0-9_]*(?:\.[0-9_]+)?(?:[eE][-+]?[0-9]+)?)|(?<id>[A-Za-z_][A-Za-z_0-9]*)|(?<other>.))",
            RegexOptions.Compiled);

        /// <summary>
        /// These are compared with the part of a literal before '#' after it is upper-cased, so
        /// "t#1s" and "LTIME#5ms" both count as times.
        /// </summary>
        private static readonly string[] s_TimePrefixes = { "T", "TIME", "LT", "LTIME", "S5T", "S5TIME", "D", "DATE", "TOD", "TIME_OF_DAY", "LTOD", "LTIME_OF_DAY", "DT", "DATE_AND_TIME", "LDT", "DTL" };

        /// <summary>Parses the text; the result's node holds the statements, its messages the syntax errors.</summary>
        public static IParserResult GenerateParserResult(string text, IPLLogic logic)
        {
            // Empty text is not treated like null: it gives a result whose root has no children
            // and no errors.
            if (text == null)
            {
                return null;
            }

            var parser = new Parser(text, logic);
            parser.ParseRoot();
            return parser.Result;
        }

        private sealed class Token
        {
            /// <summary>
            /// Holds the name of the regex group that matched, such as "id", "qid" or "nl".
            /// </summary>
            internal string Kind;
            internal string Text;

            /// <summary>
            /// Blanks, line ends and comments count as trivia. Statements and sections skip them
            /// when looking ahead, and they are kept as nodes in front of the next real token.
            /// </summary>
            internal bool IsTrivia => Kind == "nl" || Kind == "blank" || Kind == "comment";

            /// <summary>
            /// Matching ignores case, and quoted names and strings never match, so "VAR" in double
            /// quotes is read as a name and not as a keyword.
            /// </summary>
            internal bool Is(string text) => string.Equals(Text, text, StringComparison.OrdinalIgnoreCase) && Kind != "qid" && Kind != "str";
        }

        private sealed class Parser
        {
            /// <summary>
            /// Built once in the constructor. Only m_Position changes after that.
            /// </summary>
            private readonly List<Token> m_Tokens = new List<Token>();
            private readonly NodeCreatorFactory m_Factory;
            /// <summary>
            /// Index of the next unread token. AliasStatement and StepStatement set it back to
            /// where a statement began when parsing fails.
            /// </summary>
            private int m_Position;

            internal Parser(string text, IPLLogic logic)
            {
                m_Factory = new NodeCreatorFactory(logic);
                // The Length check stops the loop on an empty match. None of the alternatives can
                // produce one, so the loop only ends when the text ends.
                for (Match match = s_Token.Match(text); match.Success && match.Length > 0; match = match.NextMatch())
                {
                    // This array lists the group names in the same order as the regex
                    // alternatives. Exactly one group succeeds per match, and First finds it.
                    string kind = new[] { "nl", "blank", "comment", "sym", "lit", "str", "qid", "num", "id", "other" }.First(k => match.Groups[k].Success);
                    m_Tokens.Add(new Token { Kind = kind, Text = match.Value });
                }

                // The root is created here, before parsing starts, so that ParseRoot has a node to
                // attach children to.
                Result = new ParserResult(m_Factory.Create(NodeType.Root));
            }

            internal ParserResult Result { get; }

            /// <summary>
            /// Null once every token has been read. The loops use this to stop.
            /// </summary>
            private Token Current => m_Position < m_Tokens.Count ? m_Tokens[m_Position] : null;

            /// <summary>The first token after the trivia at the current position.</summary>
            private Token Significant => m_Tokens.Skip(m_Position).FirstOrDefault(t => !t.IsTrivia);

            internal void ParseRoot()
            {
                PLINode root = Result.ResultNode;
                // Every branch consumes at least one token, so the loop always ends. Trivia takes
                // the run of trivia, Section takes its keyword, and Error takes at least one
                // token.
                while (Current != null)
                {
                    if (Current.IsTrivia)
                    {
                        root.AddChild(Trivia());
                    }
                    else if (Current.Is("VAR"))
                    {
                        root.AddChild(Section(NodeType.StatementVar, NodeType.Var, "END_VAR", AliasStatement));
                    }
                    else if (Current.Is("STEP"))
                    {
                        root.AddChild(Section(NodeType.StatementStep, NodeType.Step, "END_STEP", StepStatement));
                    }
                    else
                    {
                        // Anything at top level outside a VAR or STEP section is collected up to
                        // its ";" or line end and reported as an unknown statement.
                        root.AddChild(Error("Label_UnknownStatement"));
                    }
                }
            }

            /// <summary>VAR ... END_VAR or STEP: name ... END_STEP, with the statements of the section.</summary>
            private PLINode Section(NodeType sectionType, NodeType keywordType, string endKeyword, Func<PLINode> statement)
            {
                PLINode section = m_Factory.Create(sectionType);
                // Keyword reads the current token, so this relies on the caller having just
                // checked that the current token is VAR or STEP.
                section.AddChild(Keyword(keywordType));
                if (sectionType == NodeType.StatementStep)
                {
                    AddTrivia(section);
                    // A missing colon or name is reported on the section, but parsing goes on, so
                    // the statements of the step are still read.
                    if (!Expect(section, ":", NodeType.Colon) || !AddNameTo(section))
                    {
                        Result.ReportError("Error_Missing", section, new object[] { "name" }, true);
                    }
                }

                // A new VAR or STEP also ends the section. This lets a section with no closing
                // keyword give way to the next one instead of swallowing it as error statements.
                while (Significant != null && !Significant.Is(endKeyword) && !Significant.Is("VAR") && !Significant.Is("STEP"))
                {
                    section.AddChild(statement());
                }

                // Trivia in front of the closing keyword is added to the section before the
                // keyword. Without a closing keyword, any trivia left over goes to the root.
                if (Significant != null && Significant.Is(endKeyword))
                {
                    AddTrivia(section);
                    section.AddChild(Keyword(sectionType == NodeType.StatementStep ? NodeType.EndStep : NodeType.EndVar));
                }
                else
                {
                    // Without a closing keyword, the error is reported on the opening VAR or STEP
                    // node, with that node's text as the message argument.
                    Result.ReportError("Error_Incomplete_Statement", section.FirstChild, new object[] { section.FirstChild.Text }, true);
                }

                return section;
            }

            /// <summary>name : member [:= value];  Trivia in front stays with the section.</summary>
            private PLINode AliasStatement()
            {
                // Trivia in front of an alias becomes its own child of the section, so every alias
                // node begins with its name.
                if (Current.IsTrivia)
                {
                    return Trivia();
                }

                int start = m_Position;
                PLINode alias = m_Factory.Create(NodeType.StatementAlias);
                // Each step adds nodes to alias as it goes. If a later step fails, the partly
                // built alias is dropped, and the same tokens are read again from start as an
                // error. For example, '"A" : "DB".x := 5;' parses fully, while '"A" "DB".x;' fails
                // at the colon.
                if (AddNameTo(alias) && Expect(alias, ":", NodeType.Colon) && AddMember(alias) && OptionalValue(alias) && Expect(alias, ";", NodeType.Semicolon))
                {
                    return alias;
                }

                m_Position = start;
                return Error("Error_Invalid_Expression");
            }

            /// <summary>An assignment, wait or assert, with the trivia in front of it.</summary>
            private PLINode StepStatement()
            {
                int start = m_Position;
                Token first = Significant;
                // A statement is a wait or an assert only when its first real token is that
                // keyword. Anything else is tried as an assignment.
                NodeType type = first.Is("WAIT") ? NodeType.StatementWait : first.Is("ASSERT") ? NodeType.StatementAssert : NodeType.StatementAssign;
                PLINode statement = m_Factory.Create(type);
                // Unlike an alias, the step statement keeps its leading trivia inside its own
                // node.
                AddTrivia(statement);
                bool parsed;
                if (type == NodeType.StatementWait)
                {
                    statement.AddChild(Keyword(NodeType.WAIT));
                    PLINode time = m_Factory.Create(NodeType.ExpressionRunTime);
                    parsed = Expect(time, "(", NodeType.LeftRoundBracket) && AddValue(time) && Expect(time, ")", NodeType.RightRoundBracket);
                    statement.AddChild(time);
                }
                else if (type == NodeType.StatementAssert)
                {
                    statement.AddChild(Keyword(NodeType.Assert));
                    // An assert needs a method name after the dot and a member as its first
                    // argument. It then takes values, each after a comma, as long as a comma comes
                    // next.
                    parsed = Expect(statement, ".", NodeType.Dot) && AddNameTo(statement) && Expect(statement, "(", NodeType.LeftRoundBracket) && AddMember(statement);
                    while (parsed && Significant != null && Significant.Is(","))
                    {
                        parsed = Expect(statement, ",", NodeType.Comma) && AddValue(statement);
                    }

                    parsed = parsed && Expect(statement, ")", NodeType.RightRoundBracket);
                }
                else
                {
                    // The right-hand side must be a literal, because AddValue does not accept a
                    // plain or quoted name.
                    parsed = AddMember(statement) && Expect(statement, ":=", NodeType.Assign) && AddValue(statement);
                }

                if (parsed && Expect(statement, ";", NodeType.Semicolon))
                {
                    return statement;
                }

                // On failure the statement node is dropped. The leading trivia is read again as a
                // separate chain of siblings, and the error node is chained after it, so the text
                // in front of a bad statement is kept.
                m_Position = start;
                PLINode leading = Trivia();
                // A malformed statement that begins with a name, including a bad WAIT or ASSERT,
                // is reported as an invalid expression. One that begins with any other token is
                // reported as an unknown statement.
                PLINode error = Error(first.Kind == "id" || first.Kind == "qid" ? "Error_Invalid_Expression" : "Label_UnknownStatement");
                if (leading == null)
                {
                    return error;
                }

                leading.LastSibling().InsertAfter(error, false, false);
                return leading;
            }

            /// <summary>The tokens up to the next ";" (included), line end or section keyword, as one reported error node.</summary>
            private PLINode Error(string messageId)
            {
                PLINode error = m_Factory.Create(NodeType.Error);
                while (Current != null)
                {
                    // Leading whitespace does not count. A line end or keyword only ends the error
                    // once it holds a child that isn't whitespace.
                    bool hasTokens = error.FirstChild != null && error.Children().Any(child => !child.IsWhitespace);
                    if (hasTokens && (Current.Kind == "nl" || new[] { "END_VAR", "END_STEP", "VAR", "STEP" }.Any(Current.Is)))
                    {
                        break;
                    }

                    error.AddChild(Current.IsTrivia ? TriviaLeaf() : Leaf(NodeType.Token, m_Tokens[m_Position++].Text));
                    // The ";" belongs to the error. For example, "x := ;" followed by a line end
                    // becomes one error node with text "x := ;", and the line end is left for the
                    // next statement.
                    if (error.LastChild.Text == ";")
                    {
                        break;
                    }
                }

                ((BaseNode)error).HasError = true;
                // The error's text, trimmed, is passed as the message argument, so it can be shown
                // in the message.
                Result.ReportError(messageId, error, new object[] { error.DeepText.Trim() }, true);
                return error;
            }

            /// <summary>A member: its parts joined by dots, with array indexes in square brackets.</summary>
            private bool AddMember(PLINode parent)
            {
                AddTrivia(parent);
                PLINode member = m_Factory.Create(NodeType.ExpressionIdentifier);
                bool parsed = AddNameTo(member);
                // The loop checks Current and not Significant, so a blank before "." or "[" ends
                // the member. For example, '"DB".arr[3].x' is one member, but '"DB" .x' ends after
                // '"DB"'.
                while (parsed && Current != null && (Current.Is(".") || Current.Is("[")))
                {
                    parsed = Current.Is(".")
                        ? Expect(member, ".", NodeType.Dot) && AddNameTo(member)
                        : Expect(member, "[", NodeType.LeftSquareBracket) && Expect(member, null, NodeType.Number) && Expect(member, "]", NodeType.RightSquareBracket);
                }

                // The member is added to parent even when parsing it failed. On failure the caller
                // discards parent anyway.
                parent.AddChild(member);
                return parsed;
            }

            private bool OptionalValue(PLINode parent)
            {
                // Returns true when no ":=" follows, so the value is optional. When ":=" does
                // follow, a valid literal must come after it.
                return Significant == null || !Significant.Is(":=") || (Expect(parent, ":=", NodeType.Assign) && AddValue(parent));
            }

            /// <summary>A literal, as the value node its form names.</summary>
            private bool AddValue(PLINode parent)
            {
                AddTrivia(parent);
                Token token = Current;
                // Only lit, str and num tokens and TRUE or FALSE count as values. A name never
                // does.
                if (token == null || !(token.Kind == "lit" || token.Kind == "str" || token.Kind == "num" || token.Is("TRUE") || token.Is("FALSE")))
                {
                    return false;
                }

                m_Position++;
                parent.AddChild(Leaf(ValueType(token), token.Text));
                return true;
            }

            private static NodeType ValueType(Token token)
            {
                // The prefix is upper-cased and the part after '#' becomes the literal. For
                // example, "wstring#'x'" gives "WSTRING" and "'x'". Tokens that are not lit get an
                // empty prefix and keep their whole text.
                string prefix = token.Kind == "lit" ? token.Text.Substring(0, token.Text.IndexOf('#')).ToUpperInvariant() : string.Empty;
                string literal = token.Kind == "lit" ? token.Text.Substring(token.Text.IndexOf('#') + 1) : token.Text;
                if (token.Is("TRUE") || token.Is("FALSE") || prefix == "BOOL")
                {
                    return NodeType.Bool;
                }

                if (s_TimePrefixes.Contains(prefix))
                {
                    return NodeType.TimeFormat;
                }

                if (literal.StartsWith("'"))
                {
                    // Without a prefix, a quoted literal of exactly one character between quotes,
                    // such as "'a'" (length 3), becomes Char. "'ab'" or an unclosed "'a" becomes
                    // String.
                    bool single = literal.Length == 3;
                    return prefix == "WSTRING" ? NodeType.WString : prefix == "WCHAR" ? NodeType.WChar
                        : prefix == "STRING" ? NodeType.String : prefix == "CHAR" || single ? NodeType.Char : NodeType.String;
                }

                // Everything left is a number, including typed literals such as "INT#5" and
                // "16#FF".
                return NodeType.Number;
            }

            /// <summary>An identifier: a name, quoted or not.</summary>
            private bool AddNameTo(PLINode parent)
            {
                AddTrivia(parent);
                // Both plain and double-quoted names are accepted. Keyword text such as WAIT is
                // also read as a name here, since it is an id token.
                if (Current == null || (Current.Kind != "id" && Current.Kind != "qid"))
                {
                    return false;
                }

                parent.AddChild(Leaf(NodeType.Identifier, Current.Text));
                m_Position++;
                return true;
            }

            /// <summary>Adds the expected symbol (any number when text is null) after the trivia in front of it.</summary>
            private bool Expect(PLINode parent, string text, NodeType type)
            {
                // Trivia in front is added to parent even when the expected token is missing.
                AddTrivia(parent);
                if (Current == null || (text == null ? Current.Kind != "num" : !Current.Is(text)))
                {
                    return false;
                }

                parent.AddChild(Leaf(type, Current.Text));
                m_Position++;
                return true;
            }

            private PLINode Keyword(NodeType type)
            {
                // Assumes Current is not null. Every caller has already seen the keyword through
                // Current or Significant.
                PLINode keyword = Leaf(type, Current.Text);
                m_Position++;
                return keyword;
            }

            private void AddTrivia(PLINode parent)
            {
                // Adds nothing when the current token is not trivia.
                PLINode trivia = Trivia();
                if (trivia != null)
                {
                    parent.AddChild(trivia);
                }
            }

            /// <summary>The blanks, line ends and comments at the current position, chained as siblings.</summary>
            private PLINode Trivia()
            {
                PLINode first = null;
                while (Current != null && Current.IsTrivia)
                {
                    PLINode node = TriviaLeaf();
                    if (first == null)
                    {
                        first = node;
                    }
                    else
                    {
                        // Each further trivia node is inserted after the last node in the chain,
                        // so the nodes keep their order in the text.
                        first.LastSibling().InsertAfter(node, false, false);
                    }
                }

                return first;
            }

            /// <summary>The blank, line end or comment at the current position.</summary>
            private PLINode TriviaLeaf()
            {
                Token token = m_Tokens[m_Position++];
                PLINode node = Leaf(token.Kind == "nl" ? NodeType.NewLine : token.Kind == "blank" ? NodeType.Blank : NodeType.LineComment, token.Text);
                // Counts characters, so a tab counts as one. For example, "  \t" gives 3, and line
                // ends and comments give 0.
                node.NumBlanks = token.Kind == "blank" ? token.Text.Length : 0;
                return node;
            }

            private PLINode Leaf(NodeType type, string text)
            {
                PLINode node = m_Factory.Create(type);
                // The token's exact text is stored on the node, so the tree keeps the source as it
                // was written.
                node.TEBase = text;
                return node;
            }
        }
    }

    /// <summary>
    /// The parsed tree of a test case and the errors reported on it, by the parser (syntax) and the
    /// semantic checks.
    /// </summary>
    internal class ParserResult : IParserResult
    {
        internal ParserResult(PLINode resultNode)
        {
            ResultNode = resultNode;
        }

        public PLINode ResultNode { get; }

        public List<ErrorMessage> ErrorMessages { get; } = new List<ErrorMessage>();

        public void ReportError(string messageId, IPLINode errorNode, object[] additionalText, bool isSyntaxError)
        {
            // Both the parser and the semantic checks add to this same list, in the order they
            // call it. Nothing is removed or merged, so the same node can appear more than once.
            ErrorMessages.Add(new ErrorMessage(messageId, errorNode, additionalText, isSyntaxError));
        }
    }

    internal static class PLINodeExtensions
    {
        /// <summary>The last of the siblings chained after the node.</summary>
        internal static PLINode LastSibling(this PLINode node)
        {
            // Follows the NextSib links to the end. A node with no next sibling is returned as it
            // is.
            while (node.NextSib != null)
            {
                node = node.NextSib;
            }

            return node;
        }
    }
}
