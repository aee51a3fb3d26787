using System;
using System.Globalization;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes.CommentNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules
{
    /// <summary>
    /// Represents rule for handling insertion operation.
    /// </summary>
    class RuleInsert : RulesBase
    {
        /// <summary>
        /// Initializes an instance of <see cref="RuleInsert"/> class with the given ruleManager
        /// by extending base member "RulesBase" <see cref="RuleInsert"/>
        /// </summary>
        /// <param name="ruleManager">PLLRuleManager provides all rule instances needed in this context.</param>
        public RuleInsert(PLLRuleManager ruleManager)
            : base(ruleManager)
        {
        }

        #region Public Methods

       /// <summary>
        /// Invokes base rule virtual method <see cref="PLLRulesBase.TryExecuteRule"/>
       /// </summary>
        public override void TryExecuteRule()
        {
            // Whitespace-only input goes to a separate rule before the length check, so a single
            // space never reaches the single-character rules below.
            if (PLLogicHelper.HasOnlyWhitespaces(InsertText))
            {
                (RuleManager as RuleManager).CreateRule("RuleInsertWhiteSpace").TryExecuteRule();
                return;
            }
            
            // Any length other than 1, including 0, takes the multi-character path.
            if (InsertText.Length == 1)
            {
                this.TryInsertSingleCharacter();
            }
            else
            {
                this.TryInsertCharacters();
            }
        }
        #endregion

        #region Protected method(s)

        /// <summary>
        /// Creates node object for the node type.
        /// </summary>
        /// <param name="nodeText">Text of the node.</param>
        /// <returns>Node object associated with the given node type.</returns>        
        protected override PLINode CreateNodeOfType(string nodeText)
        {
            if (nodeText == null)
            {
                throw new ArgumentNullException("nodeText");
            }
                
            // Every node built through this rule is a plain TokenNode, so a keyword merged with a
            // typed character is replaced by a TokenNode.
            return new TokenNode(this.PLLogic, nodeText);
        }

        #endregion

        #region Private Members

        /// <summary>
        ///   Handles insert of multiple character
        /// </summary>
        private void TryInsertCharacters()
        {
            // Call immediate version of parser when we need to escape delimiters
            if (this.IsEscapingChar())
            {
                this.ExecuteEscapingCharRules();
                return;
            }

            // Multi-character text is kept in place only inside a comment; everything else
            // reparses.
            if (new RuleCommentHelper(RuleManager).TryInsertIntoComment())
            {
                return;
            }

            this.SetParserModeAsImmediate();                
        }

        /// <summary>
        /// Handles insert of a single character
        /// </summary>
        private void TryInsertSingleCharacter()
        {
            // Checked first, so an escaped delimiter is appended to the preceding node before any
            // later rule can treat that delimiter as a split point.
            if (this.IsEscapingChar())
            {
                this.ExecuteEscapingCharRules();
                return;
            }

            // Force parsing when function call is introduced, because need to parse correct
            if (this.TryFunctionCall())
            {
                return;
            }

            // A character for which IsFinishKeyword holds always forces a full parse, ahead of the
            // intellisense and in-place rules.
            if (this.IsFinishKeyword(InsertText))
            {
                this.SetParserModeAsImmediate();
                return;
            }

            // In intellisense mode all rules below are skipped; ExecuteIntellisenseRules either
            // edits in place or reparses.
            if (this.IsIntellisenseMode())
            {
                this.ExecuteIntellisenseRules();
                return;
            }

            // Value nodes are tried before comments, quotes and identifiers; the value rule
            // declines delimiters, so those move on to the later rules.
            if (this.TryInsertingSingleCharEntryToValueNode())
            {
                return;
            }

            if (new RuleCommentHelper(RuleManager).TryInsertIntoComment())
            {
                return;
            }

            if (this.TryQuoteHandlingAtIdentifierNode())
            {
                return;
            }

            // The order of the remaining rules matters: identifier, then keyword, then existing
            // token, then new token. Each returns false to pass control on, and a false from all
            // of them ends in an immediate parse.
            if (this.TryInsertingSingleCharEntryToIdentifierNode())
            {
                return;
            }

            if (this.TrySingleCharEntryInKeywordNode())
            {
                return;
            }

            if (this.TryInsertSingleCharToken())
            {
                return;
            }

            if (this.TryInsertSingleCharNewToken())
            {
                return;
            }

            // If we hit here anyway, parser mode is IMMEDIATE, which will force the parser to parse everything every time
            this.SetParserModeAsImmediate();            
        }

        /// <summary>
        /// Checks if prev char is a backslash.
        /// </summary>
        /// <returns>TRUE if escaping char</returns>
        private bool IsEscapingChar()
        {
            // Escaping is considered only at offset 0, where the character just before the caret
            // is the last character of VisPrevNode.
            if (this.StartOffset > 0)
            {
                return false;
            }

            // Only perform in Michel mode
            if (this.RuleContext.ParserCall != ParserCallMode.Michel)
            {
                return false;
            }

            // In the multi-character path only the first typed character is checked.
            char cLastInsertChar = this.InsertText[0];

            // A double quote is never treated as escaped and falls through to the later rules.
            return ConstTypes.IsDelimiter(cLastInsertChar) && cLastInsertChar != '"' && ConstTypes.EndsWithEscapingChar(VisPrevNode.Text);
        }

        /// <summary>
        /// Inserts either an empty value node to escape the delimiter or does an append operation rule
        /// </summary>
        private void ExecuteEscapingCharRules()
        {
            this.DoExchangeText(
                ParserCallMode.Michel,
                this.VisPrevNode, 
                delegate
                {
                    // Captured before the append because TextLength grows with it. For example, a
                    // 4-character node plus one typed character gives a target start of 4, the
                    // first appended position.
                    int nOldLength = this.VisPrevNode.TextLength;

                    this.VisPrevNode.TEBase += this.InsertText;

                    this.SetTargetAndCaret(
                        this.VisPrevNode,
                        nOldLength,
                        this.StartNode,
                        0);
                });                
        }

        /// <summary>
        /// Checks if something like " MyFunction (" is typed (has to be parsed immediately)
        /// and returns if has to be parsed immediately.
        /// </summary>
        /// <returns>Whether to call the parser immediately.</returns>
        private bool TryFunctionCall()
        {
            // For a single character this means the typed character is '('.
            if (!this.InsertText.EndsWith("("))
            {
                return false;
            }

            // Avoid whitespace handling issues when typing a function call in line start comment                
            if (this.StartOffset == 0)
            {
                // At the start of a node next to a comment, returning false lets the later comment
                // rule take the '(' instead of forcing a reparse.
                if (this.StartNode is CommentNode || this.VisPrevNode is CommentNode)
                {
                    return false;
                }
            }

            this.SetParserModeAsImmediate();
            return true;
        }

        /// <summary>
        /// Executes intellisense rules, when in intellisense mode.
        /// </summary>
        private void ExecuteIntellisenseRules()
        {
            // In intellisense mode a '.' is never edited in place; it always forces a full parse.
            if (this.InsertText == ".")
            {
                this.SetParserModeAsImmediate();
                return;
            }

            // Preset so the keyword branch and the final branch have a node to fill; the in-place
            // branches leave it unused.
            this.InsertedNodes = new TokenNode(this.PLLogic);

            if (this.StartNode is IdentifierNode)
            {
                this.DoExchangeText(
                    ParserCallMode.Michel,
                    this.StartNode,
                    delegate
                    {
                        this.StartNode.TEBase = 
                            PLLRulesBase.BuildNewNodeText(
                                this.StartNode,
                                this.StartOffset,
                                this.InsertText,
                                this.StartNode,
                                this.StartOffset);

                        this.SetTargetAndCaret(
                            this.StartNode,
                            this.StartOffset,
                            this.StartNode,
                            this.StartOffset + this.InsertText.Length);
                    });
            }
            else if (this.StartNode.GetType() == typeof(TokenNode))
            {
                // GetType equality matches only TokenNode itself, not subclasses; those fall
                // through to the later branches.
                this.DoExchangeText(
                    ParserCallMode.Michel,
                    this.StartNode,
                    delegate
                    {
                        this.StartNode.TEBase =
                            PLLRulesBase.BuildNewNodeText(
                                this.StartNode,
                                this.StartOffset,
                                this.InsertText,
                                this.StartNode,
                                this.StartOffset);

                        this.SetTargetAndCaret(
                            this.StartNode,
                            this.StartOffset,
                            this.StartNode,
                            this.StartOffset + this.InsertText.Length);
                    });
            }
            else if (this.StartOffset == 0)
            {
                // Exact type match again, so subclasses of TokenNode before the caret take the
                // later branches.
                if (this.VisPrevNode.GetType() == typeof(TokenNode))
                {
                    this.DoExchangeText(
                        ParserCallMode.Michel,
                        this.VisPrevNode,
                        delegate
                        {
                            int nLength = this.VisPrevNode.TextLength;

                            this.VisPrevNode.TEBase = this.VisPrevNode.TEBase =
                                PLLRulesBase.BuildNewNodeText(
                                    this.VisPrevNode,
                                    nLength,
                                    this.InsertText,
                                    this.VisPrevNode,
                                    nLength);

                            this.SetTargetAndCaret(
                                this.VisPrevNode,
                                nLength,
                                this.StartNode,
                                0);
                        });
                }
                else if (this.VisPrevNode is IdentifierNode)
                {
                    this.DoExchangeText(
                        ParserCallMode.Michel,
                        this.VisPrevNode,
                        delegate
                        {
                            int nLength = this.VisPrevNode.TextLength;

                            this.VisPrevNode.TEBase = 
                                PLLRulesBase.BuildNewNodeText(
                                    this.VisPrevNode,
                                    nLength,
                                    this.InsertText,
                                    this.VisPrevNode,
                                    nLength);

                            this.SetTargetAndCaret(
                                this.VisPrevNode,
                                nLength,
                                this.StartNode,
                                0);
                        });
                }
                else if (IsKeyword(this.VisPrevNode))
                {
                    // The keyword node is replaced rather than extended: the preset TokenNode gets
                    // the keyword text followed by the typed text.
                    this.InsertedNodes.TEBase = this.VisPrevNode.Text + this.InsertText;

                    this.DoExchangeNodes(
                        ParserCallMode.Michel,
                        ChangeNodeOrientation.Last,
                        delegate
                        {
                            // The target spans the whole new node and the caret covers the typed
                            // text at its end. For example, a 2-character keyword plus one
                            // character gives length 3, target 0..3 and caret 2..3.
                            int nLength = this.InsertedNodes.TextLength;

                            ExchangeNodes(this.VisPrevNode, this.InsertedNodes);

                            this.SetTargetAndCaret(
                                this.InsertedNodes,
                                0,
                                this.InsertedNodes,
                                nLength,
                                this.InsertedNodes,
                                nLength - this.InsertText.Length,
                                this.InsertedNodes,
                                nLength);                            
                        });
                }
                else
                {
                    // Otherwise the typed text becomes its own TokenNode, placed by InsertNodes,
                    // and StartNode is left untouched.
                    this.DoInsertNodes(
                        ParserCallMode.Michel,
                        delegate
                        {
                            PLINode newNode = new TokenNode(this.PLLogic);

                            newNode.TEBase = this.InsertText;

                            this.InsertNodes(newNode, this.TestFrameworkRuleContext);

                            this.SetTargetAndCaret(
                                newNode, 0,
                                this.StartNode, 0);
                        });
                }                    
            }
            else
            {
                // The offset lies inside a node that is neither an identifier nor a plain
                // TokenNode, so the whole node is exchanged for a TokenNode holding the combined
                // text.
                this.InsertedNodes.TEBase = 
                    PLLRulesBase.BuildNewNodeText(
                        this.StartNode, 
                        this.StartOffset, 
                        this.InsertText, 
                        this.StartNode, 
                        this.StartOffset);

                this.DoExchangeNodes(
                    ParserCallMode.Michel,
                    ChangeNodeOrientation.First,
                    delegate
                    {
                        this.ExchangeNodes(this.StartNode, this.InsertedNodes);

                        this.SetTargetAndCaret(
                            this.InsertedNodes,
                            this.StartOffset,
                            this.InsertedNodes,
                            this.StartOffset + this.InsertText.Length);
                    });
            }
        }

        /// <summary>
        /// Tries to do single character insert at the value node.
        /// </summary>
        /// <returns>TRUE if processed, else FALSE.</returns>
        private bool TryInsertingSingleCharEntryToValueNode()
        {
            // Delimiters never extend a value node; they go on to the later rules.
            if (this.IsDelimiter(this.InsertText))
            {
                return false;
            }

            if (this.StartOffset == 0)
            {
                // At offset 0 only the node before the caret can be extended, so typing at the
                // start of a value node is not handled here unless a value node precedes it.
                if (!(this.VisPrevNode is ValueNode))
                {
                    return false;
                }

                this.DoExchangeTextAtStartOffset();
            }
            else if (this.StartNode is ValueNode)
            {
                this.DoExchangeTextAtIntermediateOffset();
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles typing a " in a string in identifier.
        /// The purpose is to handle the case, where a ViewLogic string node is to be generated.
        /// </summary>
        /// <returns>TRUE if yes, FALSE if no.</returns>
        private bool TryQuoteHandlingAtIdentifierNode()
        {
            // Every second " is uneven, hence we start a string          
            if (RulesBase.GetOccuranceCountOfGivenCharacterInGivenString(this.InsertText, '"') % 2 != 1 && !this.InsertText.Contains("\""))
            {
                // Reached only when InsertText holds no quote at all. An odd count makes the first
                // test false, and an even nonzero count makes the second test false, so any quote
                // goes on to the immediate parse, not only an unpaired one.
                return false;
            }

            // Something like ab|c -> ab"|c, to be able to be parsed by the ViewLogic parser
            this.SetParserModeAsImmediate();
            // No node type is checked here, so a quote that got past the earlier rules forces a
            // full parse wherever it is typed.
            return true;
        }

        /// <summary>
        /// Tries to do an simple identifier node insert.
        /// </summary>
        /// <returns>TRUE if processed, else FALSE.</returns>
        private bool TryInsertingSingleCharEntryToIdentifierNode()
        {
            if (this.StartOffset == 0)
            {
                if (!(this.VisPrevNode is IdentifierNode))
                {
                    return false;
                }

                // A delimiter right after an identifier cannot extend it, so the tree is reparsed.
                if (this.IsDelimiter(this.InsertText))
                {
                    this.SetParserModeAsImmediate();
                    return true;
                }

                this.DoExchangeTextAtStartOffset();
            }
            else if (this.StartNode is IdentifierNode)
            {
                if (this.IsDelimiter(this.InsertText))
                {
                    this.SetParserModeAsImmediate();
                    return true;
                }

                this.DoExchangeTextAtIntermediateOffset();
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tries to do a single char entry in keyword node.
        /// </summary>
        /// <returns>TRUE if processed, else FALSE.</returns>
        private bool TrySingleCharEntryInKeywordNode()
        {
            // Insert character to the right of this node
            if (this.StartOffset == 0)
            {
                // Do not allow anything at the "/" start
                if (this.InsertText == "/")
                {
                    // A '/' at the start of a node never joins a keyword; it passes on to the
                    // token rules.
                    return false;
                }

                // Check if VisPrev node is section keyword
                if (RulesBase.IsSectionKeyword(this.VisPrevNode.Text) || this.IsOperator(this.InsertText))
                {
                    // Text after a section keyword, and any operator typed at the start of a node,
                    // always reparse.
                    this.SetParserModeAsImmediate();
                    return true;
                }

                // Check if VixPrev node is keyword
                if (IsKeyword(this.VisPrevNode))
                {
                    // The keyword before the caret absorbs the character and becomes a TokenNode
                    // holding both texts.
                    this.InsertedNodes = this.CreateNodeOfType(
                        this.VisPrevNode.Text +
                        this.InsertText);

                    this.DoExchangeNodes(
                    ParserCallMode.Michel,
                    ChangeNodeOrientation.Last,
                        delegate
                        {
                            this.ExchangeNodes(this.VisPrevNode, this.InsertedNodes);

                            this.SetTargetAndCaret(
                                this.InsertedNodes,
                                0,
                                this.InsertedNodes,
                                this.InsertedNodes.TextLength,
                                this.InsertedNodes,
                                this.InsertedNodes.TextLength - this.InsertText.Length,
                                this.InsertedNodes,
                                this.InsertedNodes.TextLength);
                        });

                    return true;
                }

                // If insertion is after fold text, force parsing
                if (RulesBase.IsSectionKeyword(this.StartNode.Text))
                {
                    // Typing directly before a section keyword always reparses.
                    this.SetParserModeAsImmediate();
                    return true;
                }

                // Do not allow to type anything after a identifier
                // A space/delimiter has to be typed before, hence if we hit a ss keyword then we know
                // it has to be wrapped for sure.
                if (!IsKeyword(this.StartNode))
                {
                    // Only a keyword directly after the caret may be prefixed; anything else goes
                    // on to the token rules.
                    return false;
                }

                if (this.CheckForDelimiter())
                {
                    return true;
                }

                // Build a valid id keyword
                this.InsertedNodes =
                    this.CreateNodeOfType(
                        this.InsertText +
                        this.StartNode.Text);

                // Replace the previous ID keyword with the new one
                this.DoExchangeNodes(
                    ParserCallMode.Michel,
                    ChangeNodeOrientation.First,
                    delegate
                    {
                        // The typed text is prefixed, so the caret range is 0..InsertText.Length.
                        this.ExchangeNodes(this.StartNode, this.InsertedNodes);

                        this.SetTargetAndCaret(
                            this.InsertedNodes,
                            0,
                            this.InsertedNodes,
                            this.InsertText.Length);
                    });

                return true;
            }

            // Do not allow any other insertions at fold text
            if (RulesBase.IsSectionKeyword(this.StartNode.Text))
            {
                // Any insert strictly inside a section keyword reparses.
                this.SetParserModeAsImmediate();
                return true;
            }

            // Replace everything if wee have a operator
            if (this.IsOperator(this.InsertText))
            {
                this.SetParserModeAsImmediate();
                return true;
            }

            // Abort if we do not have an ID simple keyword node
            if (!IsKeyword(this.StartNode))
            {
                return false;
            }                       
           
            if (this.InsertedNodes != null)
            {
                this.InsertedNodes.TEBase =
                    PLLRulesBase.BuildNewNodeText(
                        this.StartNode,
                        this.StartOffset,
                        this.InsertText,
                        this.StartNode,
                        this.StartOffset);

                this.DoExchangeNodes(
                    ParserCallMode.Michel,
                    ChangeNodeOrientation.First,
                    delegate
                    {
                        this.ExchangeNodes(this.StartNode, this.InsertedNodes);

                        this.SetTargetAndCaret(
                            this.InsertedNodes,
                            0,
                            this.InsertedNodes,
                            this.InsertedNodes.TextLength,
                            this.InsertedNodes,
                            this.StartOffset,
                            this.InsertedNodes,
                            this.StartOffset + this.InsertText.Length);
                    });
            }
            // This runs whether or not the exchange above ran, so every insert strictly inside a
            // keyword ends with an immediate parse.
            this.SetParserModeAsImmediate();
            return true;
        }

        /// <summary>
        /// Checks if we have a special character delimiter. If there is one, the parser will be activated.
        /// </summary>
        /// <returns>TRUE if there is a delimiter.</returns>
        private bool CheckForDelimiter()
        {
            if (!this.IsDelimiter(this.InsertText))
            {
                return false;
            }

            this.SetParserModeAsImmediate();
            return true;
        }

        /// <summary>
        /// Tries to do a single char entry in token node.
        /// </summary>
        /// <returns>TRUE if processed, else FALSE.</returns>
        private bool TryInsertSingleCharToken()
        {
            // Insert character to the left of this node
            if (this.StartOffset == 0)
            {
                // At offset 0 a token before the caret takes precedence: appending to VisPrevNode
                // wins over prefixing StartNode.
                if (!(this.VisPrevNode is TokenNode) && !(this.StartNode is TokenNode))
                {
                    return false;
                }

                if (this.VisPrevNode is TokenNode)
                {
                    // For example, a token "ab" before the caret plus "c" gives "abc", with target
                    // 0..3 and caret 2..3.
                    this.InsertedNodes = this.CreateNodeOfType(this.VisPrevNode.Text + this.InsertText);

                    this.DoExchangeNodes(
                        ParserCallMode.Michel,
                        ChangeNodeOrientation.Last,
                        delegate
                        {
                            this.ExchangeNodes(this.VisPrevNode, this.InsertedNodes);

                            int nTextLength = this.InsertedNodes.TextLength;

                            // Pass the inserted nodes in order to guarantee an update of the
                            // delegates contained in the rule automaton.
                            this.SetTargetAndCaret(
                                this.InsertedNodes, 
                                0,
                                this.InsertedNodes, 
                                nTextLength,
                                this.InsertedNodes, 
                                nTextLength - this.InsertText.Length,
                                this.InsertedNodes, 
                                nTextLength);
                        });
                }
                else
                {
                    // The typed character is prefixed to the token after the caret, so the caret
                    // range is 0..InsertText.Length.
                    this.InsertedNodes = this.CreateNodeOfType(this.InsertText + this.StartNode.Text);

                    this.DoExchangeNodes(
                        ParserCallMode.Michel,
                        ChangeNodeOrientation.First,
                        delegate
                        {
                            this.ExchangeNodes(this.StartNode, this.InsertedNodes);
                            
                            // Pass the inserted nodes in order to guarantee an update of the
                            // delegates contained in the rule automaton.
                            this.SetTargetAndCaret(
                                this.InsertedNodes, 
                                0,
                                this.InsertedNodes, 
                                this.InsertedNodes.TextLength,
                                this.InsertedNodes,
                                0, 
                                this.InsertedNodes, 
                                this.InsertText.Length);
                        });
                }
            }
            else
            {                          
                if (!(this.StartNode is TokenNode))
                {
                    return false;
                }

                // Inside a token the whole token is exchanged, and the caret covers
                // StartOffset..StartOffset+InsertText.Length.
                this.InsertedNodes = this.CreateNodeOfType(
                    PLLRulesBase.BuildNewNodeText(
                        this.StartNode,
                        this.StartOffset,
                        this.InsertText,
                        this.StartNode,
                        this.StartOffset));

                this.DoExchangeNodes(
                    ParserCallMode.Michel,
                    ChangeNodeOrientation.First,
                    delegate
                    {
                        this.ExchangeNodes(this.StartNode, this.InsertedNodes);

                        // Pass the inserted nodes in order to guarantee an update of the
                        // delegates contained in the rule automaton.
                        this.SetTargetAndCaret(
                            this.InsertedNodes,
                            0,  
                            this.InsertedNodes,
                            this.InsertedNodes.TextLength,
                            this.InsertedNodes, 
                            this.StartOffset,
                            this.InsertedNodes,
                            this.StartOffset + this.InsertText.Length);
                    });
            }

            return true;
        }

        /// <summary>
        /// Tries to do new token insertion.
        /// </summary>
        /// <returns>TRUE if processed, else FALSE.</returns>
        private bool TryInsertSingleCharNewToken()
        {
            // Insert character to the left of this node
            if (this.StartOffset == 0)
            {
                // Insert the single character (i, n) as new token
                this.DoInsertNodes(
                    ParserCallMode.Michel,
                    delegate
                    {
                        // At offset 0, when no earlier rule matched, the character becomes a new
                        // TokenNode positioned by InsertNodes, and the neighbouring nodes keep
                        // their text.
                        PLINode newNode = this.CreateNodeOfType(this.InsertText);                            
                        this.InsertNodes(newNode, (RuleContext)this.RuleContext);
                        this.SetTargetAndCaret(newNode, 0, newNode, newNode.TextLength);
                    });

                return true;
            }
            else
            {
                // Create a new token node with the update text
                PLINode leftNode = null;
                PLINode rightNode = null;                

                // If the split fails, nothing has been exchanged yet and false is returned, so
                // TryInsertSingleCharacter falls back to an immediate parse.
                if (!this.SplitNode(this.StartNode, this.StartOffset, out leftNode, out rightNode))
                {
                    return false;
                }

                // At an inner offset the character gets its own node, placed between the two split
                // halves of StartNode.
                this.InsertedNodes = this.CreateNodeOfType(this.InsertText);

                this.DoExchangeNodes(
                    ParserCallMode.Michel,
                    ChangeNodeOrientation.First,
                    delegate
                    {
                        // Exchange the nodes and perform the text fragmentation...
                        this.ExchangeNodes(this.StartNode, rightNode);

                        // Insert both nodes into the tree
                        rightNode.InsertBefore(leftNode, true, true);
                        // Both nodes are inserted before rightNode, leftNode first, so the final
                        // order is leftNode, InsertedNodes, rightNode. Swapping these two calls
                        // would put the typed character ahead of the left fragment.
                        rightNode.InsertBefore(this.InsertedNodes, true, true);

                        // Update the caret position
                        this.SetTargetAndCaret(
                            leftNode, 
                            0,
                            rightNode, 
                            rightNode.TextLength,
                            this.InsertedNodes,
                            0, 
                            this.InsertedNodes, 
                            this.InsertText.Length);
                    });

                return true;
            }
        }

        /// <summary>
        /// If there is need to exchange text at the start offset.
        /// </summary>
        private void DoExchangeTextAtStartOffset()
        {
            this.DoExchangeText(
                ParserCallMode.Michel,
                this.VisPrevNode,
                delegate
                {
                    string prevText = "";

                    // A null or empty TEBase is treated as empty text.
                    if (!String.IsNullOrEmpty(this.VisPrevNode.TEBase))
                    {
                        prevText = this.VisPrevNode.TEBase;
                    }

                    this.VisPrevNode.TEBase = prevText + this.InsertText;

                    // Read after the assignment, so the caret covers the appended text. For
                    // example, "ab" plus "c" gives length 3 and caret range 2..3.
                    int nTextLength = this.VisPrevNode.TextLength;

                    this.SetTargetAndCaret(
                        this.VisPrevNode,
                        nTextLength - this.InsertText.Length,
                        this.VisPrevNode,
                        nTextLength);
                });
        }

        /// <summary>
        /// If there is need to exchange text at the intermediate offset points.
        /// </summary>
        private void DoExchangeTextAtIntermediateOffset()
        {
            this.DoExchangeText(
                ParserCallMode.Michel,
                this.StartNode,
                delegate
                {
                    string text = "";

                    if (!String.IsNullOrEmpty(this.StartNode.TEBase))
                    {
                        text = this.StartNode.TEBase;
                    }

                    // string.Insert throws ArgumentOutOfRangeException if StartOffset exceeds the
                    // text length, so StartOffset must lie within the current text.
                    this.StartNode.TEBase = text.Insert(this.StartOffset, this.InsertText);

                    this.SetTargetAndCaret(
                        this.StartNode,
                        this.StartOffset,
                        this.StartNode,
                        this.StartOffset + this.InsertText.Length);
                });
        }

        /// <summary>
        /// Included members in the given nodes.
        /// </summary>
        /// <param name="newNodes">The inserted nodes.</param>
        /// <param name="rContext"><see cref="RuleContext"/> object.</param>
        private void InsertNodes(PLINode newNodes, RuleContext rContext)
        {
            // A null node is ignored without error.
            if (newNodes == null)
            {
                return;
            }

            // retrieves the current node to be processed
            PLINode edNode = rContext.Target.StartNode;
            int tOffset = rContext.Target.StartOffset;
            // cNode is null when AddAsChild is not a BaseNode; then, with a root previous node and
            // a nonzero offset, nothing is inserted.
            BaseNode cNode = rContext.AddAsChild as BaseNode;

            // Remember the previous edit node
            PLINode prevEdNode = edNode.EditPrevious;
            // When the previous edit node is the root, placement depends on the target; otherwise
            // the node is placed relative to that previous node.
            if (prevEdNode.IsRoot)
            {
                // A StatementNode given as AddAsChild receives the node as its first child,
                // whatever the offset.
                if (cNode is StatementNode)
                {
                    ((PLINode)cNode).InsertChild(0, newNodes, true, true);
                }
                else if (tOffset == 0) // cursor is pointing to the starting of edit node                         
                {
                    // Nothing is inserted before the end-of-text node; the new node goes after its
                    // predecessor instead.
                    if (edNode.IsEoT)
                    {
                        edNode.Previous.InsertAfter(newNodes, true, true);
                    }
                    else
                    {
                        edNode.InsertBefore(newNodes, true, true);
                    }
                }
                else if (cNode != null)
                {                        
                    ((PLINode)cNode).AddChild(newNodes, true, true);
                }
            }
            else
            {
                this.PreviousEditNodeIsRoot(prevEdNode, newNodes);
            }
        }

        /// <summary>
        /// New nodes insertion, when the previous node is root.
        /// </summary>
        /// <param name="previousNode">Instance of <see cref="PLINode"/> - Previous node information.</param>
        /// <param name="newNodes">Instance of <see cref="PLINode"/> - Nodes to be inserted.</param>
        private void PreviousEditNodeIsRoot(PLINode previousNode, PLINode newNodes)
        {
            PLINode prevNodeParent = previousNode.Parent;

            // incase step is halted in the middle,but the last step node ends with semicolon and statementStep is there as its parent,
            // then we have to ensure that the semicolon and statementstep is removed in the tree. then the new nodes are inserted to the
            // tree-root.
            if (previousNode is SemicolonNode && prevNodeParent is StatementNode
                && (previousNode.NextSib == null || previousNode.NextSib.DeepText.Length == 0))
            {
                prevNodeParent.InsertAfter(newNodes, true, true);
            }
            else if (previousNode is StatementNode && previousNode.FirstChild != null)
            {
                // The node goes to the front of the statement's first child.
                previousNode.FirstChild.InsertChild(0, newNodes, true, true);
            }
            else if (this.IsEndVarNode(previousNode.Text.Trim()) && prevNodeParent is StatementVarNode)
            {
                // The text is trimmed and compared case-insensitively, so " end_var " also
                // matches.
                InsertAfterFoldNode(newNodes, prevNodeParent);
            }
            else if (this.IsEndStepNode(previousNode.Text.Trim()) && prevNodeParent is StatementStepNode)                    
            {
                InsertAfterFoldNode(newNodes, prevNodeParent);
            }
            else
            {
                previousNode.InsertAfter(newNodes, true, true);
            }
        }

        /// <summary>
        /// If the given string is END_VAR keyword
        /// </summary>
        /// <param name="endVarKeyword">String of END_VAR keyword</param>
        /// <returns>returns true,if END_VAR keyword</returns>
        private bool IsEndVarNode(string endVarKeyword)
        {   
            // The comparison is case-insensitive and uses the invariant culture, so the result
            // does not depend on the current UI culture.
            return string.Compare(endVarKeyword, "END_VAR", true, CultureInfo.InvariantCulture) == 0;
        }

        /// <summary>
        /// If the given string is END_STEP keyword
        /// </summary>
        /// <param name="endStepKeyword">String of END_STEP keyword</param>
        /// <returns>If the given string is END_STEP, returns true otherwise returns false</returns>
        private bool IsEndStepNode(string endStepKeyword)
        {
            return string.Compare(endStepKeyword, "END_STEP", true, CultureInfo.InvariantCulture) == 0;
        }

        /// <summary>
        /// Inserts the newly typed text after fold node.
        /// </summary>
        /// <param name="newNodes">Nodes to be inserted</param>
        /// <param name="prevNodeParent">Fold node details, after which nodes to be inserted.</param>
        private static void InsertAfterFoldNode(PLINode newNodes, PLINode prevNodeParent)
        {
            // sNode is null when the fold's parent is not a StatementNode, and the
            // null-conditional then sends the insert after the fold itself.
            StatementNode sNode = prevNodeParent.Parent as StatementNode;
            if (sNode?.LastChild is SemicolonNode)
            {
                // When the statement is closed by a semicolon, the new node goes after that
                // statement, so typed text never lands between the fold and the semicolon.
                sNode.InsertAfter(newNodes, true, true);
            }                
            else
            {
                prevNodeParent.InsertAfter(newNodes, true, true);
            }
        }
        #endregion
    }
}
