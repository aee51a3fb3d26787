using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.Parser.Public;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor
{
    /// <summary>
    /// Editor logic for one test case. It parses, checks semantics, drives code completion and
    /// folding, and revalidates when the test case's scope changes.
    /// </summary>
    public class ApplicationTestLogic : PLLogicBase
    {
        #region 'Private Members'
        /// <summary>
        /// Testcase Domain Object
        /// </summary>
        private readonly ITestcaseDO m_TestcaseDomain;
        #endregion 'Private Member'
        #region'Internal Members'

        #region 'Properties'
        /// <summary>
        /// Gets or sets Testcase Browsable
        /// </summary>
        internal IBrowsable TestcaseBrowsable { get; private set; }

        /// <summary>
        /// Gets or sets target data provider
        /// </summary>
        private ITargetDataProvider m_TargetDataProvider;

        /// <summary>
        /// Gets or sets Pending Context
        /// </summary>
        internal RuleContext PendingContext { get; set; }

        /// <summary>
        /// Gets or sets SetCaretToThePositionBeforeTreeReset
        /// </summary>
        internal Action SetCaretToThePositionBeforeTreeReset { get; set; }

        /// <summary>
        /// Gets or sets the ParserResult
        /// </summary>
        internal IParserResult ParserResult { get; set; }

        /// <summary>
        /// Gets or sets the IntellisenseManager
        /// </summary>
        internal IntellisenseManager IntellisenseManager { get; private set; }

        /// <summary>
        /// Gets or sets PLLAction
        /// </summary>
        internal PLLAction Action { get; set; }

        /// <summary>
        /// If any undo/redo operation is being performed, this is used
        /// while editing
        /// </summary>
        internal bool IsUndoRedoAction { get; set; }

        /// <summary>
        /// Gets or sets the plc selection by user
        /// </summary>
        internal IBrowsable SelectedScope { get; set; }

        /// <summary>
        /// Testcase Semantic data containing dictionary of semantic variable info
        /// </summary>
        internal SemanticData SemanticData { get; set; }

        /// <summary>
        /// Gets or Sets the Feedbackcontext for error reporting
        /// </summary>
        public sealed override IFeedbackContext FeedbackContext { get; set; }
        #endregion Properties

        #region 'Constructors'

        /// <summary>
        /// Represent constructor for ApplicationTestLogic
        /// </summary>
        /// <param name="testcaseBrowsable">Current browsable for the node need to be parsed</param>
        /// <param name="feedbackContext">Logical feedback context</param>
        /// <param name="targetDataProvider">Target data provider</param>
        internal ApplicationTestLogic(IBrowsable testcaseBrowsable, IFeedbackContext feedbackContext, ITargetDataProvider targetDataProvider)
        {

            // The target provider is checked first, so when both arguments are null its exception
            // is the one thrown.
            this.m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException("Target configuration not available");

            this.TestcaseBrowsable = testcaseBrowsable ?? throw new ArgumentNullException("testcaseBrowsable");

            this.m_TestcaseDomain = this.TestcaseBrowsable.GetService<ITestcaseDO>();
            // This subscription keeps the logic reachable from the domain object until Dispose
            // removes it.
            this.m_TestcaseDomain.ScopeChanged += TestcaseDomain_ScopeChanged;

            // Semantic data starts non-null before any validation runs.
            SemanticData = new SemanticData();

            this.Configurator = new Configurator(this, targetDataProvider);

            // The scope is set before IntellisenseManager is created, and that manager receives
            // this object.
            this.SetSelectedScope();

            //calling Intellisense panel
            this.IntellisenseManager = new IntellisenseManager(this, this.m_TargetDataProvider);
            // FeedbackContext is assigned last, so it is still null while Configurator and
            // IntellisenseManager are constructed.
            this.FeedbackContext = feedbackContext;
        }

        #endregion 'Constructors'

        #region 'Internal Methods'

        #region 'Public Count Overridden Methods'

        /// <summary>
        /// Method to Get Intellisense Range
        /// </summary>
        /// <param name="crTarget">argument specifies change range where the statment forms</param>
        /// <param name="startedByShortCut">Flag used to identify if CtrlSpace was envoked</param>
        /// <returns>Get Intellisense range</returns>
        protected override IntellisenseRange InternalGetIntellisenseRange(ChangeRange crTarget, bool startedByShortCut)
        {
            return this.IntellisenseManager.GetIntellisenseRange(crTarget, startedByShortCut);
        }

        /// <summary>
        /// Method to Get Intellisense data
        /// </summary>
        /// <param name="crTarget">argument specifies change range where the statment forms</param>
        /// <returns>Intellisense data</returns>
        internal IntellisenseData GetIntellisenseData(ChangeRange crTarget)
        {
            return this.IntellisenseManager.GetIntellisenseData(crTarget);
        }

        /// <summary>
        /// Method to end intellisense
        /// </summary>
        /// <param name="finishText">Text with which completion is to be finished</param>
        /// <param name="crTarget">Element to be replace with finish Text</param>
        public override void EndIntellisenseMode(string finishText, ChangeRange crTarget)
        {
            base.EndIntellisenseMode(finishText, crTarget);
            // Completion state is cleared only after the base class has applied the finish text.
            this.IntellisenseManager.Reset();
        }

        /// <summary>
        /// Method to check if  a string is delimiter e.g. " ", "(" space, bracket etc...
        /// </summary>
        /// <param name="strDelimiter">Delimiter string</param>
        /// <returns>'True' if value is Delimiter</returns>
        public override bool IsDelimiter(string strDelimiter)
        {
            // Delimiters are the operator tokens plus ";". Example: ":=" gives true and "a" gives
            // false.
            return this.IsOperator(strDelimiter) || this.IsFinishKeyword(strDelimiter);
        }

        /// <summary>
        /// Method to create CreateLogicalRoot 
        /// </summary>
        /// <returns>Root Node for Application Test</returns>
        public override IPLINode CreateLogicalRoot()
        {
            return new NodeCreatorFactory(this).Create(NodeType.ApplicationTestRoot);
        }

        /// <summary>
        /// Method to reset the current testcase
        /// </summary>
        /// <param name="keepNodeInfo">Flag to control whether keep Editor attributes of all mouldable nodes inside TreeNodeProperty</param>
        public override sealed void Reset(bool keepNodeInfo = false)
        {
            base.Reset(keepNodeInfo);
        }

        /// <summary>
        /// This method used to reset logic component
        /// </summary>
        protected override void ResetLogic()
        {
            // The pending parser call is cleared before the base reset runs.
            this.PendingContext?.ClearCall();
            base.ResetLogic();
        }

        /// <summary>
        /// Specifies if tree should be parsed or "document is dirty and needs validation". In case of intellisene
        /// mode, parsing is not needed.
        /// </summary>
        /// <param name="onLostFocus">Flag that parameter tells the hit is for LIO else parsepending processing</param>
        /// <returns>Returns flag that tells, if parsePending is needed or not</returns>
        public override bool IsParsePendingNeeded(bool onLostFocus = false)
        {
            // no parsing in intellisense mode
            if (IntellisenseMode)
            {
                return false;
            }

            // If pending context is null, return false
            if (this.PendingContext == null)
            {
                return false;
            }

            // Pending context wants to be parsed.
            return this.PendingContext.ParserCall == ParserCallMode.OnLostFocus ||
                this.PendingContext.ParserCall == ParserCallMode.OnLineIndent ||
                this.PendingContext.ParserCall == ParserCallMode.CtrlS;
        }

        /// <summary>
        /// Method to remove special characters from string to differentiate between empty line and line wih whitespace
        /// </summary>
        /// <param name="text">text to be checked for spl character</param>
        /// <returns>string without special string</returns>
        public override string RemoveSpecialCharacters(string text)
        {
            // Base removal runs first, and its result is then sanitized.
            return StringSanitizer.SanitizeText(base.RemoveSpecialCharacters(text));
        }

        /// <summary>
        /// Dispose of the decommissioned object
        /// </summary>
        /// <param name="disposing"> specifies whether this called from finalized or vanilla dispose
        /// If called from dispose mode, then only managed object will be disposed
        /// If called from finalize mode .... both un-managed and managed objects will be disposed
        /// </param>
        /// <remarks>Relying on the destructor alone doesn't prevent memory leaks and you always pay the overhead of finalization, even if the object that's being disposed of properly disposes of itself. Dispose on the other hand done only on explicit calls
        /// Check if object is already disposed by calling dispose method by the user, then GC will not finalize it
        /// Avoid calling Dispose on disposed object to avoid any exception
        /// </remarks>
        protected override void Dispose(bool disposing)
        {
            this.TestcaseBrowsable = null;
            this.PendingContext = null;
            this.SetCaretToThePositionBeforeTreeReset = null;
            this.ParserResult = null;
            this.IntellisenseManager = null;
            this.SelectedScope = null;
            // Unsubscribing stops scope changes from revalidating a disposed editor. The domain
            // object itself is kept.
            this.m_TestcaseDomain.ScopeChanged -= TestcaseDomain_ScopeChanged;
            base.Dispose(disposing);
        }
        #endregion 'Public Count Overridden Methods'

        /// <summary>
        /// To find if its any operators or it is delimiter
        /// </summary>
        /// <param name="textToBeEvaluated">Text that is to be checked for operator</param>
        /// <returns>true if it is operator</returns>
        internal bool IsOperator(string textToBeEvaluated)
        {
            // Tokens must match exactly. ":=" is its own entry, and ":" and "=" also match alone.
            return new[] { ":=", ":", ",",
                            ".", "(", "[",
                            ")", "]", "="
                        }.Contains(textToBeEvaluated);
        }

        /// <summary>
        /// Check the text is equal to the end symbol ;
        /// </summary>
        /// <param name="text">token string</param>
        /// <returns>True or false as per result of keyword match</returns>
        internal bool IsFinishKeyword(string text)
        {
            // Only the single character ";" counts. Null and empty return false.
            return !(string.IsNullOrEmpty(text)) && text.Equals(";");
        }

        /// <summary>
        /// API to start parser and semantic validation
        /// </summary>
        /// <param name="testcaseData">test case data</param>
        internal void PerformValidation(string testcaseData)
        {
            // A null parser result leaves the tree, semantic data and published errors unchanged.
            ParserResult = ParseEngine.GenerateParserResult(testcaseData, this);
            if (ParserResult == null)
            {
                return;
            }

            if (this.LogicalRoot.FirstChild != null)
            {
                // Old children are removed first, so the tree holds only the new parse.
                this.LogicalRoot.CutChildren();
            }

            this.LogicalRoot.AddChild(ParserResult.ResultNode.CutChildren());

            // Semantics run only on an error-free parse, and each run gets fresh semantic data. On
            // parse errors SemanticData keeps the previous run's content.
            if (ParserResult.ErrorMessages.Count == 0)
            {
                this.SemanticData = new SemanticData();
                new SemanticValidator(SemanticData, ParserResult, this.m_TargetDataProvider).ValidateSemantics(LogicalRoot, SelectedScope);
            }
            // Errors are pushed whether or not the semantic check ran.
            PublishResult.PushErrorMessages(this, PublishContext.LoadValidation, null, null);

            // Folding is restored after the tree is rebuilt, because the folding state refers to
            // the new nodes.
            HandleFolding();
        }

        /// <summary>
        /// Handle folding
        /// </summary>
        internal void HandleFolding()
        {
            string foldingInformation = this.m_TestcaseDomain.TestcaseFoldingInformation;
            this.FoldingManager.ReadXml(foldingInformation, false);
            // The caret is restored only after folding has been applied.
            this.SetCaretToThePositionBeforeTreeReset?.Invoke();
        }

        /// <summary>
        /// Update scope selected
        /// </summary>
        private void SetSelectedScope()
        {
            List<IScopeDO> selectedScope = this.m_TestcaseDomain.ExecutionScope;
            // Only exactly one execution scope sets SelectedScope. Zero or several scopes leave it
            // as it was. A TargetLink that is not a browsable sets it to null.
            if (selectedScope.Count == 1)
            {
                this.SelectedScope = selectedScope[0].TargetLink as IBrowsable;
            }
        }

        private void TestcaseDomain_ScopeChanged(object sender, ScopeChangedEventArgs e)
        {
            // The scope is updated before revalidation, so the semantic check sees the new PLC.
            this.SetSelectedScope();
            this.PerformValidation(m_TestcaseDomain.TestcaseData);
        }
        #endregion 'Internal Methods'
        #endregion
    }
}
