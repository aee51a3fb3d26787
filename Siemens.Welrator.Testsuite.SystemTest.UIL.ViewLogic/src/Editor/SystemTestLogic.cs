/*
 * Editor logic for a system testcase. It tells the text editor which tokens are operators or
 * statement ends, builds the logical root, routes completion to an IntellisenseManager, and
 * rebuilds the tree from parser output. PerformValidation is the main path: the text is parsed,
 * the old children under LogicalRoot are cut and replaced by the parse result's children, and
 * semantic checks run on the new tree. Errors are then published and folding is reloaded from the
 * testcase domain object. SelectedScope is rebuilt on every read from that object's first
 * execution scope.
 */
#region Namespaces

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Semantics;
using Siemens.Welrator.Testsuite.Common.Semantics.Factory;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Parser.Public;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.EditorRules;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement;
using System;
using System.Linq;

#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor
{
    internal class SystemTestLogic : PLLogicBase, ISystemTestLogic
    {
        #region Properties

        /// <summary>
        /// Source of the testcase domain object; it is cleared on dispose.
        /// </summary>
        public IBrowsable TestcaseBrowsable { get; private set; }
        /// <summary>
        /// Resolved once in the constructor from TestcaseBrowsable. It supplies the execution
        /// scope, testcase id and folding data.
        /// </summary>
        private ISystemTestcaseDO m_TestcaseDomain { get; }

        /// <summary>
        /// The parse request pending for the editor. Its ParserCall mode drives
        /// IsParsePendingNeeded, and ResetLogic clears its call.
        /// </summary>
        public RuleContext PendingContext { get; set; }

        /// <summary>
        /// Invoked at the end of HandleFolding, after the tree has been rebuilt and the folding
        /// reloaded.
        /// </summary>
        public Action SetCaretToThePositionBeforeTreeReset { get; set; }

        public IParserResult ParserResult { get; set; }

        public PLLAction Action { get; set; }
        public bool IsUndoRedoAction { get; set; }

        /// <summary>
        /// A new ScopeData is built on each read. It combines the testcase id with the first
        /// execution scope's address, target folder and interface type. First throws
        /// InvalidOperationException when the scope list is empty.
        /// </summary>
        public ScopeData SelectedScope
        {
            get
            {
                var scopeDO = m_TestcaseDomain.ExecutionScope.First();

                if (scopeDO == null)
                {
                    throw new InvalidOperationException();
                }

                var scopeData = new ScopeData(m_TestcaseDomain.Id, scopeDO.OpcuaAddress, scopeDO.TargetFolderPath,
                    scopeDO.ServerInterfaceType);

                return scopeData;
            }
        }

        public ST_SemanticData SemanticData { get; set; }

        public sealed override IFeedbackContext FeedbackContext { get; set; }

        private ISemanticDataProvider m_TargetDataProvider;

        #endregion

        #region EditorLogic

        internal SystemTestLogic(
            IBrowsable testcaseBrowsable,
            IFeedbackContext feedbackContext,
            ISemanticDataProvider targetDataProvider)
        {
            // Checked first, because Configurator and IntellisenseManager below both receive the
            // provider.
            m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException(@"Target configuration not available");
            TestcaseBrowsable = testcaseBrowsable ?? throw new ArgumentNullException(@"testcaseBrowsable");
            // Fetched once here. SelectedScope, PerformSemanticValidation and HandleFolding all
            // rely on it.
            m_TestcaseDomain = TestcaseBrowsable.GetService<ISystemTestcaseDO>();

            SemanticData = new ST_SemanticData();
            Configurator = new Configurator(this, targetDataProvider);

            // Receives this instance together with the provider, which it passes on to its
            // ContextFactory.
            IntellisenseManager = new IntellisenseManager(this, m_TargetDataProvider);

            FeedbackContext = feedbackContext;
        }

        public override bool IsDelimiter(string strDelimiter)
        {
            // Operators and the semicolon count as delimiters, so ':=' and ';' both return true.
            return (IsOperator(strDelimiter) || IsFinishKeyword(strDelimiter));
        }

        public override IPLINode CreateLogicalRoot()
        {
            return new NodeCreatorFactory(this).Create(NodeType.Statement);
        }

        public sealed override void Reset(bool keepNodeInfo = false)
        {
            base.Reset(keepNodeInfo);
        }

        protected override void ResetLogic()
        {
            // Clears the pending parse call before the base logic reset.
            PendingContext?.ClearCall();
            base.ResetLogic();
        }

        public override bool IsParsePendingNeeded(bool onLostFocus = false)
        {
            // No pending parse is reported while completion mode is active.
            if (IntellisenseMode)
            {
                return false;
            }

            if (PendingContext == null)
            {
                return false;
            }

            // Only Intellisense, Syntax and SyntaxAndSemantic calls count; any other mode returns
            // false.
            return PendingContext.ParserCall == ParserCallMode.Intellisense ||
                PendingContext.ParserCall == ParserCallMode.Syntax ||
                PendingContext.ParserCall == ParserCallMode.SyntaxAndSemantic;
        }

        public override string RemoveSpecialCharacters(string text)
        {
            // The base removal runs first, and StringSanitizer then works on its result.
            return StringSanitizer.SanitizeText(base.RemoveSpecialCharacters(text));
        }

        protected override void Dispose(bool disposing)
        {
            // Drops the references held by this object before base disposal.
            TestcaseBrowsable = null;
            PendingContext = null;
            SetCaretToThePositionBeforeTreeReset = null;
            ParserResult = null;
            base.Dispose(disposing);
        }

        #endregion

        #region Intellisense

        protected override IntellisenseRange InternalGetIntellisenseRange(ChangeRange crTarget, bool startedByShortCut)
        {
            return IntellisenseManager.GetIntellisenseRange(crTarget, startedByShortCut);
        }

        internal IntellisenseManager IntellisenseManager { get; private set; }

        internal IntellisenseData GetIntellisenseData(ChangeRange crTarget)
        {
            return IntellisenseManager.GetIntellisenseData(crTarget);
        }

        public override void EndIntellisenseMode(string finishText, ChangeRange crTarget)
        {
            // The base ends the mode first; then the manager's context factory is reset.
            base.EndIntellisenseMode(finishText, crTarget);

            IntellisenseManager.Reset();
        }
        #endregion

        #region Operators & keywords

        public bool IsOperator(string textToBeEvaluated)
        {
            // The token list is rebuilt on each call. Matching is exact, so a text such as ':= '
            // with a trailing space returns false.
            var operators = new[] { ":=", ColonNode.TokenString, CommaNode.TokenString, DotNode.TokenString,
                LeftSquareBracketNode.TokenString, LeftRoundBracketNode.TokenString, RightSquareBracketNode.TokenString, RightRoundBracketNode.TokenString, EqualsNode.TokenString };
            return operators.Contains(textToBeEvaluated);
        }

        public bool IsFinishKeyword(string text)
        {
            // Null or empty text is not a finish keyword; only the exact semicolon token is.
            return !string.IsNullOrEmpty(text) && text.Equals(SemicolonNode.TokenString);
        }

        #endregion

        #region Parsing

        public void PerformValidation(string testcaseData)
        {
            // A null parse result leaves the current tree, errors and folding unchanged.
            ParserResult = ParseEngine.GenerateParserResult(testcaseData, this);
            if (ParserResult == null) return;

            // clear current tree to avoid nested nodes (also a node cannot have more then one parent):
            if (LogicalRoot.FirstChild != null)
            {
                // cut whitespaces and edits, so must be set to Detached state to allow adding to a new tree
                LogicalRoot.CutChildren(true, true);
            }

            // Only the detached children of the parse result are attached, not its root node.
            LogicalRoot.AddChild(ParserResult.ResultNode.CutChildren(true, true), true, true);

            // Order matters: semantic checks run on the newly attached tree before errors are
            // pushed, and folding comes last so the caret callback runs on the final tree.
            PerformSemanticValidation();
            PublishResult.GetInstance.PushErrorMessages(this, PublishContext.PartialDocumentRebuild);
            HandleFolding();
        }

        private void PerformSemanticValidation()
        {
            // Taken before any semantic check, because both checks below run only when there are
            // no syntax errors.
            var syntaxErrorCount = ParserResult.ErrorMessages.Count;

            // A fresh semantic data instance is created per validation and handed to the validator
            // creator.
            SemanticData = new ST_SemanticData();

            var validatorCreator = SemanticFactory.GetInstance.GetSemanticValidatorCreator(
                ApplicationContext.SystemTest,
                SemanticData,
                ParserResult,
                m_TargetDataProvider,
                SelectedScope);

            // Without a validator creator, no semantic check runs at all.
            if (validatorCreator == null)
            {
                return;
            }

            // Pre-semantic checks run only when the text has no syntax errors.
            if (syntaxErrorCount == 0)
            {
                var preSemanticValidator = validatorCreator.GetPreSemanticValidator();
                preSemanticValidator?.ValidateSemantics(LogicalRoot);
            }

            var scopeDO = m_TestcaseDomain.ExecutionScope.First();
            // Full semantic checks also need a valid target folder path on the first execution
            // scope.
            if (SelectedScope != null && scopeDO.IsTargetFolderPathValid && syntaxErrorCount == 0)
            {
                var semanticValidator = validatorCreator.GetSemanticValidator();
                semanticValidator?.ValidateSemantics(LogicalRoot);
            }
        }

        public void HandleFolding()
        {
            var foldingData = m_TestcaseDomain.TestcaseFoldingInformation;

            // The folding layout is reloaded from the testcase domain object before the caret
            // callback runs.
            FoldingManager.ReadXml(foldingData, false);
            SetCaretToThePositionBeforeTreeReset?.Invoke();
        }

        #endregion
    }
}
