/*
 * Turns test-case text into a node tree in two passes. Tokenize cuts the text into tokens without
 * loss: blanks, line ends, comments, words, quoted names, literals and symbols. Reader then walks
 * them with a single position, building statement nodes under the root and reporting errors to the
 * ParserResult. Errors never stop the walk: a missing part is reported without consuming anything.
 * Recover then absorbs the rest of the statement as error nodes up to a semicolon or the next
 * keyword. Unexpected wraps one token. So every token ends up in the tree and parsing always
 * reaches the end.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.Parser.Public
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Automation.CommonServices.TextEditor;
    using Siemens.Automation.CommonServices.TextEditor.Tree;
    using Siemens.Welrator.Testsuite.Common.NodeCreator;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
    using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
    using Siemens.Welrator.Testsuite.Common.Resources.Constants;

    /// <summary>
    /// Reads a test case's text into a tree of the node creator's nodes:
    /// <code>
    /// VAR
    ///     alias : "Block".member [:= value];
    /// END_VAR
    /// STEP: "name"
    ///     "Block".member := value;
    ///     RUN(CYCLES := 10 [, member = value]);   or   RUN(TIME := T#100ms);
    ///     ASSERT.Equal(member, value);            or   ASSERT.InRange(member, low, high);
    /// END_STEP
    /// </code>
    /// Keywords are read in any case; "//" starts a comment to the end of the line. The declaration section is
    /// optional and comes first; steps follow (the semantic check asks for at least one). Every token the language does not expect where it
    /// stands is reported (ST_ERR_INVALID_SYNTAX and friends) and kept in the tree.
    /// </summary>
    public static class ParseEngine
    {
        /// <summary>
        /// A word from this list directly followed by '#' starts a time or date literal typed
        /// TimeFormat, e.g. T#100ms or TOD#12:30:00; matching ignores case.
        /// </summary>
        private static readonly string[] TimePrefixes = { "T", "TIME", "LT", "LTIME", "D", "DATE", "TOD", "TIME_OF_DAY", "LTOD", "LTIME_OF_DAY", "DT", "DATE_AND_TIME", "LDT", "S5T", "S5TIME" };

        /// <summary>
        /// After these prefixes the '#' is followed by a quoted literal. The node type is found by
        /// parsing the prefix as a NodeType name, ignoring case, so each entry needs a matching
        /// NodeType member.
        /// </summary>
        private static readonly string[] CharPrefixes = { "CHAR", "WCHAR", "STRING", "WSTRING" };

        /// <summary>
        /// Parses <paramref name="text"/> for <paramref name="logic"/>; the result's node is a logical root whose
        /// children are the test case's sections.
        /// </summary>
        public static IParserResult GenerateParserResult(string text, IPLLogic logic)
        {
            // The factory, bound to logic, creates every node of the tree, including the root
            // passed to the result.
            var factory = new NodeCreatorFactory(logic);
            var result = new ParserResult(factory.Create(NodeType.Root));
            // Null text is read as empty: the root then stays without children, and the reader
            // itself reports no error.
            new Reader(Tokenize(text ?? string.Empty), factory, result).ReadTestcase();
            return result;
        }

        /// <summary>
        /// Word covers keywords and plain identifiers alike; Name is a double-quoted identifier;
        /// Value is any literal.
        /// </summary>
        private enum TokenKind { Blank, NewLine, Comment, Word, Name, Value, Symbol }

        private sealed class Token
        {
            public TokenKind Kind;
            public string Text;
            /// <summary>
            /// Set only for Value tokens; it becomes the node type of the literal's node.
            /// </summary>
            public NodeType ValueType;

            public bool Is(string text)
            {
                // Only words and symbols match, ignoring case: step matches STEP, but the quoted
                // name "STEP" or a literal never does.
                return (this.Kind == TokenKind.Word || this.Kind == TokenKind.Symbol) && string.Equals(this.Text, text, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Every branch consumes at least one character and the tokens cover the text back to back,
        /// so the loop ends and their texts joined give back the input.
        /// </summary>
        private static List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                int start = i;
                if (c == '\r' || c == '\n')
                {
                    // A "\r\n" pair forms one NewLine token; a lone '\r' or '\n' forms one too.
                    i += c == '\r' && i + 1 < text.Length && text[i + 1] == '\n' ? 2 : 1;
                    tokens.Add(new Token { Kind = TokenKind.NewLine, Text = text.Substring(start, i - start) });
                }
                else if (c == ' ' || c == '\t')
                {
                    while (i < text.Length && (text[i] == ' ' || text[i] == '\t')) i++;
                    tokens.Add(new Token { Kind = TokenKind.Blank, Text = text.Substring(start, i - start) });
                }
                else if (c == '/' && i + 1 < text.Length && text[i + 1] == '/')
                {
                    while (i < text.Length && text[i] != '\n') i++;
                    // The comment keeps its line feed, so no separate NewLine token follows a
                    // comment.
                    if (i < text.Length) i++;
                    tokens.Add(new Token { Kind = TokenKind.Comment, Text = text.Substring(start, i - start) });
                }
                else if (c == '"')
                {
                    // An unclosed double quote makes the name run to the end of the text.
                    i = text.IndexOf('"', i + 1) < 0 ? text.Length : text.IndexOf('"', i + 1) + 1;
                    tokens.Add(new Token { Kind = TokenKind.Name, Text = text.Substring(start, i - start) });
                }
                else if (c == '\'')
                {
                    i = SkipQuoted(text, i);
                    string literal = text.Substring(start, i - start);
                    // 'a' (length 3) and '$N' (length 4 with '$') are Char; 'ab' is also four
                    // characters long but has no '$', so it is a String.
                    tokens.Add(new Token { Kind = TokenKind.Value, Text = literal, ValueType = literal.Length == 3 || literal.Length == 4 && literal[1] == '$' ? NodeType.Char : NodeType.String });
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_')) i++;
                    string word = text.Substring(start, i - start);
                    // A '#' right after the word makes it a typed literal, as in INT#5 or T#1s;
                    // TRUE and FALSE without '#' are Bool values.
                    if (i < text.Length && text[i] == '#')
                    {
                        i = ReadTypedLiteral(text, word, i + 1, out NodeType valueType);
                        tokens.Add(new Token { Kind = TokenKind.Value, Text = text.Substring(start, i - start), ValueType = valueType });
                    }
                    else if (word.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || word.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
                    {
                        tokens.Add(new Token { Kind = TokenKind.Value, Text = word, ValueType = NodeType.Bool });
                    }
                    else
                    {
                        tokens.Add(new Token { Kind = TokenKind.Word, Text = word });
                    }
                }
                else if (char.IsDigit(c) || (c == '-' || c == '+') && i + 1 < text.Length && char.IsDigit(text[i + 1]) && ExpectsValue(tokens))
                {
                    // ReadNumber starts after the first character already accepted. It also takes
                    // letters, so "10ms" is one token, and "16#FF" continues after the '#' in hex
                    // mode.
                    i = ReadNumber(text, i + 1);
                    if (i < text.Length && text[i] == '#')
                    {
                        i = ReadNumber(text, i + 1, true);
                    }
                    tokens.Add(new Token { Kind = TokenKind.Value, Text = text.Substring(start, i - start), ValueType = NodeType.Number });
                }
                else
                {
                    // ":=" is the only two-character symbol; anything else, including a lone '/',
                    // '=' or '"', becomes a one-character symbol.
                    i += c == ':' && i + 1 < text.Length && text[i + 1] == '=' ? 2 : 1;
                    tokens.Add(new Token { Kind = TokenKind.Symbol, Text = text.Substring(start, i - start) });
                }
            }
            return tokens;
        }

        private static bool ExpectsValue(List<Token> tokens)
        {
            // Only blanks are skipped: after a line end or comment the last token is not a symbol,
            // so a sign at the start of a line stays a symbol.
            var last = tokens.LastOrDefault(t => t.Kind != TokenKind.Blank);
            return last == null || last.Kind == TokenKind.Symbol && (last.Text == ":=" || last.Text == "=" || last.Text == "," || last.Text == "(");
        }

        private static int SkipQuoted(string text, int i)
        {
            i++;
            while (i < text.Length && text[i] != '\'' && text[i] != '\n')
            {
                // '$' escapes the next character, so "$'" does not close the literal. The scan
                // stops at a quote or line feed, and the returned index lies one past that
                // character, capped at the text length.
                i += text[i] == '$' ? 2 : 1;
            }
            return Math.Min(text.Length, i + 1);
        }

        private static int ReadNumber(string text, int i, bool hex = false)
        {
            // Letters, digits, '_' and '.' continue a number, and outside hex so does a sign right
            // after e or E: "1.5e-3" is one token, while in hex mode "16#1E-2" stops before '-'.
            // Callers always start past the first character, so text[i - 1] exists.
            while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.'
                || (text[i] == '-' || text[i] == '+') && !hex && (text[i - 1] == 'e' || text[i - 1] == 'E')))
            {
                i++;
            }
            return i;
        }

        private static int ReadTypedLiteral(string text, string prefix, int i, out NodeType valueType)
        {
            if (TimePrefixes.Contains(prefix, StringComparer.OrdinalIgnoreCase))
            {
                valueType = NodeType.TimeFormat;
                while (i < text.Length && (char.IsLetterOrDigit(text[i]) || "_-+.:".IndexOf(text[i]) >= 0)) i++;
                return i;
            }
            if (CharPrefixes.Contains(prefix, StringComparer.OrdinalIgnoreCase))
            {
                valueType = (NodeType)Enum.Parse(typeof(NodeType), prefix, true);
                // The quoted part is optional: "STRING#" with no quote after it ends right after
                // the '#'.
                return i < text.Length && text[i] == '\'' ? SkipQuoted(text, i) : i;
            }
            // Any other prefix takes a number with an optional radix: INT#16#FF yields "16#FF" as
            // a Number, and BOOL#TRUE yields a Bool.
            int end = ReadNumber(text, i, true);
            if (end < text.Length && text[end] == '#')
            {
                end = ReadNumber(text, end + 1, true);
            }
            string value = text.Substring(i, end - i);
            valueType = value.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || value.Equals("FALSE", StringComparison.OrdinalIgnoreCase) ? NodeType.Bool : NodeType.Number;
            return end;
        }

        /// <summary>
        /// Builds the tree from the tokens. Blanks, line ends and comments go to the node being built where they
        /// stand; each construct's node takes the tokens it is made of.
        /// </summary>
        private sealed class Reader
        {
            private readonly List<Token> m_Tokens;
            private readonly NodeCreatorFactory m_Factory;
            private readonly ParserResult m_Result;
            /// <summary>
            /// Index of the next unread token; only Take, Unexpected and SkipTrivia move it.
            /// </summary>
            private int m_Position;

            public Reader(List<Token> tokens, NodeCreatorFactory factory, ParserResult result)
            {
                m_Tokens = tokens;
                m_Factory = factory;
                m_Result = result;
            }

            private Token Current
            {
                // Null past the last token. Callers mostly learn about the end through
                // SkipTrivia's null result.
                get { return m_Position < m_Tokens.Count ? m_Tokens[m_Position] : null; }
            }

            /// <summary>The next token that is not a blank, a line break or a comment.</summary>
            private Token Significant
            {
                get
                {
                    // Looks ahead without consuming, so the skipped trivia stays for whichever
                    // node reads next.
                    int position = m_Position;
                    while (position < m_Tokens.Count && (m_Tokens[position].Kind == TokenKind.Blank || m_Tokens[position].Kind == TokenKind.NewLine || m_Tokens[position].Kind == TokenKind.Comment))
                    {
                        position++;
                    }
                    return position < m_Tokens.Count ? m_Tokens[position] : null;
                }
            }

            public void ReadTestcase()
            {
                PLINode root = m_Result.ResultNode;
                SkipTrivia(root);
                // Only a VAR at the very start opens the declaration section; a later VAR falls
                // into the loop below and is reported token by token.
                if (Current != null && Current.Is(VarNode.Keyword))
                {
                    ReadSection(root, NodeType.StatementVar, NodeType.Var, EndVarNode.Keyword, NodeType.EndVar, ReadAlias);
                }
                while (SkipTrivia(root) != null)
                {
                    if (Current.Is(StepNode.Keyword))
                    {
                        ReadSection(root, NodeType.StatementStep, NodeType.Step, EndStepNode.Keyword, NodeType.EndStep, ReadStepStatement);
                    }
                    else
                    {
                        // Any token outside a step is wrapped as an error and skipped, one token
                        // per pass, so the loop always progresses.
                        Unexpected(root, ErrorCodes.ERR0017_TestStepMissing);
                    }
                }
            }

            private void ReadSection(PLINode root, NodeType section, NodeType keyword, string endKeyword, NodeType endType, Action<PLINode> readStatement)
            {
                // The statement node collects the keyword, the body and the end keyword.
                PLINode statement = Add(root, m_Factory.Create(section));
                Take(statement, keyword);
                // Only steps carry ": name". ExpectName's result is ignored, so a missing name is
                // reported and the body is still read.
                if (keyword == NodeType.Step)
                {
                    Expect(statement, ":", NodeType.Colon, ErrorCodes.ST_ERR_INVALID_SYNTAX);
                    ExpectName(statement);
                }
                // A step's statements take the trivia in front of them (ReadStepStatement).
                while ((keyword == NodeType.Step ? Significant : SkipTrivia(statement)) != null && !Significant.Is(endKeyword)
                    && !Significant.Is(StepNode.Keyword) && !Significant.Is(EndStepNode.Keyword) && !Significant.Is(EndVarNode.Keyword))
                {
                    // The loop also stops at any keyword that opens or closes a section: a missing
                    // END_STEP then leaves the next STEP to start its own section.
                    readStatement(statement);
                }
                // Trivia before the end keyword belongs to the section itself.
                SkipTrivia(statement);
                if (Current != null && Current.Is(endKeyword))
                {
                    Take(statement, endType);
                }
                else
                {
                    // The error names the end keyword and points at the section's last leaf.
                    // Nothing is consumed, so the following keyword is read normally.
                    m_Result.ReportError(ErrorCodes.ST_ERR_INVALID_SYNTAX.ToString(), statement.LastLeaf, new object[] { endKeyword }, true);
                }
            }

            private void ReadAlias(PLINode section)
            {
                // Current is not null here because ReadSection's loop found a token.
                if (!(Current.Kind == TokenKind.Name || Current.Kind == TokenKind.Word && !IsKeyword(Current)))
                {
                    Unexpected(section, ErrorCodes.ST_ERR_IDENTIFIER_EXPECTED);
                    return;
                }
                PLINode statement = Add(section, m_Factory.Create(NodeType.StatementAlias));
                // The chain stops at the first failure, which has already been reported; Recover
                // then absorbs the rest of the declaration.
                if (!ExpectName(statement)
                    || !Expect(statement, ":", NodeType.Colon, ErrorCodes.ST_ERR_ALIAS_ASSIGN_EXPECTED)
                    || !ReadMember(statement))
                {
                    Recover(statement);
                    return;
                }
                // The initial value is optional: alias : "Block".member; and alias :
                // "Block".member := 5; are both complete.
                if (SkipTrivia(statement) != null && Current.Is(":="))
                {
                    Take(statement, NodeType.Assign);
                    if (!ReadValue(statement))
                    {
                        Recover(statement);
                        return;
                    }
                }
                ExpectEnd(statement);
            }

            private void ReadStepStatement(PLINode step)
            {
                // Significant cannot be null here, because ReadSection only calls this when a
                // token lies ahead.
                Token token = Significant;
                if (token.Is(RunNode.Keyword))
                {
                    // For RUN and ASSERT the leading trivia goes to the step node, not into the
                    // statement.
                    SkipTrivia(step);
                    ReadRun(step);
                }
                else if (token.Is(AssertNode.Keyword))
                {
                    SkipTrivia(step);
                    ReadAssert(step);
                }
                else if (token.Kind == TokenKind.Name || token.Kind == TokenKind.Word && !IsKeyword(token))
                {
                    // An assignment starts with a member, and ReadMember's SkipTrivia puts the
                    // leading trivia inside the statement.
                    PLINode statement = Add(step, m_Factory.Create(NodeType.StatementAssign));
                    if (ReadMember(statement) && Expect(statement, ":=", NodeType.Assign, ErrorCodes.ST_ERR_INVALID_SYNTAX) && ReadValue(statement))
                    {
                        ExpectEnd(statement);
                    }
                    else
                    {
                        Recover(statement);
                    }
                }
                else
                {
                    SkipTrivia(step);
                    Unexpected(step, ErrorCodes.ST_ERR_INVALID_SYNTAX);
                }
            }

            private void ReadRun(PLINode step)
            {
                PLINode statement = Add(step, m_Factory.Create(NodeType.StatementRun));
                Take(statement, NodeType.Run);
                // If the text ends after "(", Recover finds nothing to take and the statement
                // simply stays incomplete.
                if (!Expect(statement, "(", NodeType.LeftRoundBracket, ErrorCodes.ST_ERR_INVALID_SYNTAX) || SkipTrivia(statement) == null)
                {
                    Recover(statement);
                    return;
                }
                // The first word inside the brackets chooses the form: CYCLES takes a Number value
                // and TIME a TimeFormat value.
                bool cycles = Current.Is(CyclesNode.Keyword);
                if (!cycles && !Current.Is(TimeNode.Keyword))
                {
                    Recover(statement);
                    return;
                }
                PLINode expression = Add(statement, m_Factory.Create(cycles ? NodeType.ExpressionRunCycle : NodeType.ExpressionRunTime));
                Take(expression, cycles ? NodeType.Cycles : NodeType.Time);
                bool valid = Expect(expression, ":=", NodeType.Assign, ErrorCodes.ST_ERR_INVALID_SYNTAX)
                    && ReadValue(expression, cycles ? NodeType.Number : NodeType.TimeFormat);
                // Only the CYCLES form has the optional tail: RUN(CYCLES := 10, "Block".x = 5)
                // accepts "=" or ":=" before the value.
                if (valid && cycles && SkipTrivia(expression) != null && Current.Is(","))
                {
                    Take(expression, NodeType.Comma);
                    valid = ReadMember(expression)
                        && (SkipTrivia(expression) != null && Current.Is(":=") ? Take(expression, NodeType.Assign) : Expect(expression, "=", NodeType.Equals, ErrorCodes.ST_ERR_INVALID_SYNTAX))
                        && ReadValue(expression);
                }
                if (valid && Expect(statement, ")", NodeType.RightRoundBracket, ErrorCodes.ST_ERR_INVALID_SYNTAX))
                {
                    ExpectEnd(statement);
                }
                else
                {
                    Recover(statement);
                }
            }

            private void ReadAssert(PLINode step)
            {
                PLINode statement = Add(step, m_Factory.Create(NodeType.StatementAssert));
                Take(statement, NodeType.Assert);
                // Any non-keyword word is taken as the compare type; which names exist is not
                // checked here.
                bool valid = Expect(statement, ".", NodeType.Dot, ErrorCodes.ExpectingAssertCompareType) && ExpectWord(statement, ErrorCodes.ExpectingAssertCompareType)
                    && Expect(statement, "(", NodeType.LeftRoundBracket, ErrorCodes.ST_ERR_INVALID_SYNTAX) && ReadMember(statement);
                // Any number of values follows the member, e.g. one for Equal and two for InRange;
                // the count is not checked here.
                while (valid && SkipTrivia(statement) != null && Current.Is(","))
                {
                    Take(statement, NodeType.Comma);
                    valid = ReadValue(statement);
                }
                if (valid && Expect(statement, ")", NodeType.RightRoundBracket, ErrorCodes.ST_ERR_INVALID_SYNTAX))
                {
                    ExpectEnd(statement);
                }
                else
                {
                    Recover(statement);
                }
            }

            /// <summary>
            /// A PLC member or alias: name parts joined by dots, each part optionally indexed ([n]).
            /// </summary>
            private bool ReadMember(PLINode parent)
            {
                // Only the first part may follow trivia. Later parts, brackets and dots must
                // touch: in "Block" . member the blank ends the member after "Block".
                if (SkipTrivia(parent) == null || !(Current.Kind == TokenKind.Name || Current.Kind == TokenKind.Word && !IsKeyword(Current)))
                {
                    return Missing(parent, ErrorCodes.ST_ERR_IDENTIFIER_EXPECTED);
                }
                PLINode member = Add(parent, m_Factory.Create(NodeType.ExpressionIdentifier));
                while (true)
                {
                    if (Current == null || !(Current.Kind == TokenKind.Name || Current.Kind == TokenKind.Word && !IsKeyword(Current)))
                    {
                        return Missing(member, ErrorCodes.ST_ERR_IDENTIFIER_EXPECTED);
                    }
                    Take(member, NodeType.Identifier);
                    // An index is a single Number literal: [3] works, while [i] fails with
                    // MissingValue.
                    if (Current != null && Current.Is("["))
                    {
                        PLINode index = Add(member, m_Factory.Create(NodeType.ExpressionArray));
                        Take(index, NodeType.LeftSquareBracket);
                        if (!ReadValue(index, NodeType.Number) || !Expect(index, "]", NodeType.RightSquareBracket, ErrorCodes.InvalidArrayIndex))
                        {
                            // Both failures were already reported by ReadValue or Expect, so the
                            // member just signals failure to its caller.
                            return false;
                        }
                    }
                    if (Current == null || !Current.Is("."))
                    {
                        return true;
                    }
                    Take(member, NodeType.Dot);
                }
            }

            private bool ReadValue(PLINode parent, NodeType? expected = null)
            {
                // With expected set, only a literal of exactly that type is accepted; otherwise
                // any literal is.
                if (SkipTrivia(parent) == null || Current.Kind != TokenKind.Value || expected != null && Current.ValueType != expected)
                {
                    return Missing(parent, ErrorCodes.MissingValue);
                }
                // The node type is the literal's own type from tokenizing, such as Number, Bool,
                // String or TimeFormat.
                return Take(parent, Current.ValueType);
            }

            private bool ExpectName(PLINode parent)
            {
                // Accepts a quoted name or a plain non-keyword word. ExpectWord below accepts only
                // the plain word.
                if (SkipTrivia(parent) != null && (Current.Kind == TokenKind.Name || Current.Kind == TokenKind.Word && !IsKeyword(Current)))
                {
                    return Take(parent, NodeType.Identifier);
                }
                return Missing(parent, ErrorCodes.ST_ERR_IDENTIFIER_EXPECTED);
            }

            private bool ExpectWord(PLINode parent, ErrorCodes error)
            {
                if (SkipTrivia(parent) != null && Current.Kind == TokenKind.Word && !IsKeyword(Current))
                {
                    return Take(parent, NodeType.Identifier);
                }
                return Missing(parent, error);
            }

            private bool Expect(PLINode parent, string symbol, NodeType type, ErrorCodes error)
            {
                if (SkipTrivia(parent) != null && Current.Is(symbol))
                {
                    return Take(parent, type);
                }
                // The missing symbol becomes the error's argument.
                return Missing(parent, error, symbol);
            }

            private void ExpectEnd(PLINode statement)
            {
                // A missing semicolon hands the rest of the line to Recover, up to the next
                // semicolon or keyword.
                if (!Expect(statement, ";", NodeType.Semicolon, ErrorCodes.ST_ERR_INVALID_SYNTAX))
                {
                    Recover(statement);
                }
            }

            /// <summary>
            /// Reports the token where something else was expected (or the statement's last token at the end of
            /// the text); the token stays where it is.
            /// </summary>
            private bool Missing(PLINode parent, ErrorCodes error, params object[] expected)
            {
                // The error points at the last leaf built so far. Its argument is the expected
                // symbol or, if none was given, the text of the token found, which is empty at the
                // end of the text.
                IPLINode at = parent.LastLeaf;
                m_Result.ReportError(error.ToString(), at, expected.Length == 0 ? new object[] { Current?.Text ?? string.Empty } : expected, true);
                return false;
            }

            /// <summary>
            /// After an error, the statement takes the tokens up to its semicolon (or up to the next keyword that
            /// starts or ends a section), each marked as an error.
            /// </summary>
            private void Recover(PLINode statement)
            {
                // Besides the semicolon, recovery stops before STEP, END_STEP, END_VAR, RUN and
                // ASSERT, so the next statement or section is still parsed normally.
                while (SkipTrivia(statement) != null && !Current.Is(StepNode.Keyword) && !Current.Is(EndStepNode.Keyword) && !Current.Is(EndVarNode.Keyword)
                    && !Current.Is(RunNode.Keyword) && !Current.Is(AssertNode.Keyword))
                {
                    bool end = Current.Is(";");
                    // Absorbed tokens become Error nodes without new reports; only the final
                    // semicolon keeps its own type.
                    Take(statement, end ? NodeType.Semicolon : NodeType.Error);
                    if (end)
                    {
                        return;
                    }
                }
            }

            private void Unexpected(PLINode parent, ErrorCodes error)
            {
                // Current must not be null here. The token is always consumed, which guarantees
                // progress in the callers' loops.
                PLINode node = Add(parent, m_Factory.Create(NodeType.Error));
                node.TEBase = Current.Text;
                m_Position++;
                m_Result.ReportError(error.ToString(), node, new object[] { node.TEBase }, true);
            }

            private static bool IsKeyword(Token token)
            {
                // Only these six words are reserved. CYCLES, TIME and the other words can still
                // serve as identifiers.
                return new[] { VarNode.Keyword, EndVarNode.Keyword, StepNode.Keyword, EndStepNode.Keyword, RunNode.Keyword, AssertNode.Keyword }.Any(token.Is);
            }

            private bool Take(PLINode parent, NodeType type)
            {
                PLINode node = Add(parent, m_Factory.Create(type));
                // Each leaf keeps the token's exact text in TEBase.
                node.TEBase = Current.Text;
                m_Position++;
                return true;
            }

            private Token SkipTrivia(PLINode parent)
            {
                // Each piece of trivia becomes a node of the given parent, so the tree keeps the
                // layout and comments of the source.
                while (Current != null && (Current.Kind == TokenKind.Blank || Current.Kind == TokenKind.NewLine || Current.Kind == TokenKind.Comment))
                {
                    if (Current.Kind == TokenKind.Comment)
                    {
                        Add(parent, TreeHelper.BuildTreeForLineComment(m_Factory, Current.Text));
                    }
                    else if (Current.Kind == TokenKind.Blank)
                    {
                        // A blank's width counts a tab as four spaces: "\t  " gives 6.
                        Add(parent, new BlankNode(parent.PLLogic, (ushort)Current.Text.Replace("\t", "    ").Length));
                    }
                    else
                    {
                        Add(parent, m_Factory.Create(NodeType.NewLine));
                    }
                    m_Position++;
                }
                // Returns the next significant token, or null at the end; callers use null as the
                // end-of-text test.
                return Current;
            }

            private static PLINode Add(PLINode parent, PLINode node)
            {
                parent.AddChild(node, true, true);
                return node;
            }
        }
    }
}
