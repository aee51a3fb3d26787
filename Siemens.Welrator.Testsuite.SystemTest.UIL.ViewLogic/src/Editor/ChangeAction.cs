using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Semantics;
using Siemens.Welrator.Testsuite.Common.Semantics.Factory;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.Parser.Public;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.EditorRules;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement;
using EditorResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources.Editor;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor
{
  /// <summary>
  /// The change action class holds all information about the specific
  /// change event. It implements the abstract actions of the PLLChangeAction
  /// using the rule manager as the implementation.
  /// It saves, sets or parses a new statement change.
  /// </summary>
  internal class ChangeAction : PLLChangeAction
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ChangeAction"/> class.
    /// </summary>
    /// <param name="plLogic">The PL logic.</param>
    /// <param name="changeAction">The change action.</param>
    /// <param name="caretMode">The caret mode.</param>
    /// <param name="targetDataProvider">TargetDataProvider</param>
    /// <param name="hidden"><c>true</c> does not extend the undo stack.</param>
    /// <param name="sendImmediately">Text gets send immediately.</param>
    /// <exception cref="System.ArgumentNullException">targetDataProvider - null is not allowed.</exception>
    public ChangeAction(IPLLogic plLogic, PLLChangeActionType changeAction, PLLCaretMode caretMode, ISemanticDataProvider targetDataProvider, bool hidden = false, bool sendImmediately = false) : base(plLogic, changeAction, caretMode, hidden, sendImmediately)
    {
      // The provider is required because every semantic validation run hands it to the validator
      // factory.
      this.m_TargetDataProvider = targetDataProvider ??
                                  throw new ArgumentNullException("Target configuration not available");
      // Throws InvalidCastException unless the logic is a SystemTestLogic; all later steps rely on
      // its members.
      this.m_Logic = (SystemTestLogic) plLogic;
    }

    /// <summary>
    /// The change action, that initializes the action and called by editor.
    /// </summary>
    /// <param name="strText">The modified change text.</param>
    /// <param name="crTarget">The maximum change target, that is
    /// additionally to the affected caret region changed.</param>
    /// <param name="action">The action that has caused the change.</param>
    /// <param name="avoidPendingAction">Pending action should be avoided. Has no effect on
    /// asynchronous library</param>
    public override void ExecuteChange(string strText, ChangeRange crTarget, PLLAction action,
      bool avoidPendingAction = false)
    {
      ChangeContext = new RuleContext(strText, crTarget, crTarget, false);
      m_Logic.Action = action;

      // Any pending asynchronous change is merged into this edit or parsed before the edit is
      // applied. It is cleared whatever the merge result.
      if (m_Logic.PendingContext != null)
      {
        MergeOrFinishPendingContext(m_Logic.PendingContext);
        m_Logic.PendingContext = null;
      }

      // Node information is reset before the rule manager edits, so stale stored nodes are not
      // restored later.
      m_Logic.NodeInformation.Reset();
      m_Logic.RuleManager.TryEdit(ChangeContext);

      if (ChangeContext.ParserCall == ParserCallMode.CallParser ||
          ChangeContext.ParserCall == ParserCallMode.CallParserInit)
      {
        ParseText(strText);
      }

      // Save result.
      SaveResult(ChangeContext.Result, ChangeContext.Caret);
      // This runs after SaveResult so that only a saved context can become the pending one for a
      // later change.
      SetRuleContextPostSaving();
    }

    /// <summary>
    /// The change action for reading in the xml file at startup.
    /// </summary>
    /// <param name="xmlReader">The XML reader.</param>
    /// <exception cref="System.ArgumentException">Thrown if stream is not a valid test case</exception>
    public override void ExecuteReadXML(XmlReader xmlReader)
    {
      // A null reader is ignored and nothing is saved.
      if (xmlReader == null)
      {
        return;
      }

      // IsStartElement moves the reader to the next content node and requires it to be a Root
      // element.
      if (!xmlReader.IsStartElement("Root")) // Is it a PL?
      {
        throw new ArgumentException("Testcase source is not valid (no <TestFrameworkNode> element)");
      }

      // Read attributes and content into the first child of the root.
      if (base.PLLogic.Tree.Root is PLINode pliNode)
      {
        // Attributes are read first, while the reader is still on the element; XmlRead then moves
        // past it. If the root is not a PLINode, nothing is read, but the whole tree is still
        // saved below.
        pliNode.FirstChild.XmlReadAttributes(xmlReader);
        pliNode.FirstChild.XmlRead(xmlReader);
      }

      // The result covers the whole tree from Root to end of text. The caret starts at the first
      // edit-visible node.
      var result = new ChangeRange(m_Logic.Tree.Root, m_Logic.Tree.EoT);
      var caret = new ChangeRange(m_Logic.Tree.Root.NextEditVisibleNode(), m_Logic.Tree.EoT);
      SaveResult(result, caret, false, m_Logic.Tree.MaxVisibleLines);
    }

    /// <summary>
    /// Executes the pending change action.
    /// </summary>
    /// <param name="crTarget">The cr target.</param>
    /// <param name="action">The action.</param>
    /// <param name="onLostFocus">Whether the call is caused by a lost focus.</param>
    public override void ExecuteParsePending(ChangeRange crTarget, PLLAction action, bool onLostFocus = false)
    {
      // On undo or redo the pending context is dropped without parsing.
      if (m_Logic.IsUndoRedoAction)
      {
        m_Logic.NodeInformation.Reset();
        m_Logic.PendingContext = null;
      }
      else if (m_Logic.PendingContext?.ParserCall == ParserCallMode.AODrawRest)
      {
        // For AODrawRest the whole logical tree text is stored without parsing.
        string testcaseData = m_Logic.LogicalRoot.DeepText;
        SaveTestcaseData(testcaseData);
      }
      else if (m_Logic.PendingContext != null)
      {
        // ChangeContext is still null here, so ParseText falls back to the pending context and
        // uses crTarget as its caret.
        ParseText("", crTarget);
      }
    }

    /// <summary>
    /// Comments or uncomments passed text or actual change range
    /// </summary>
    /// <param name="commentIn">if set to <c>true</c> comment in, otherwise comment out.</param>
    /// <param name="crTarget">The target, that is to be commented or uncommented</param>
    /// <exception cref="System.ArgumentNullException">crTarget</exception>
    /// <exception cref="System.ArgumentException">Root required </exception>
    public override void ExecuteComment(bool commentIn, ChangeRange crTarget)
    {
      if (crTarget == null)
      {
        throw new ArgumentNullException("crTarget");
      }

      // A range that starts at the root cannot be commented.
      if (crTarget.Start.Node.IsRoot)
      {
        throw new ArgumentException("Error - root not allowed.");
      }

      // A comment action carries no inserted text.
      ChangeContext = new RuleContext(null, crTarget, crTarget);

      // First check pending change context.
      if (m_Logic.PendingContext != null)
      {
        MergeOrFinishPendingContext(m_Logic.PendingContext);
        m_Logic.PendingContext = null;
      }

      m_Logic.NodeInformation.Reset();
      ((RuleManager) m_Logic.RuleManager).TryComment(ChangeContext, commentIn);
      ResetContext();
      ParseSource source = commentIn ? ParseSource.CommentAction : ParseSource.UncommentAction;
      if (ChangeContext.ParserCall == ParserCallMode.CallParserInit ||
          ChangeContext.ParserCall == ParserCallMode.CallParser)
      {
        ParseText("", source: source);
      }

      SaveResult(ChangeContext.Result, ChangeContext.Caret);
      SetRuleContextPostSaving();
    }

    #region privateMethods

    /// <summary>
    /// Resets the context.
    /// </summary>
    private void ResetContext()
    {
      // These modes are collapsed to NoCall. AODrawRest is kept, so SetRuleContextPostSaving can
      // still make it pending.
      if (ChangeContext.ParserCall == ParserCallMode.AOParserPending ||
          ChangeContext.ParserCall == ParserCallMode.AOHighlightingA ||
          ChangeContext.ParserCall == ParserCallMode.CallParserInit ||
          ChangeContext.ParserCall == ParserCallMode.CallParser)
      {
        ChangeContext.SetContext(ParserCallMode.NoCall);
      }
    }

    /// <summary>
    /// Inserts parsed input in case the tree was empty and set the context.
    /// </summary>
    /// <param name="changeContext">The change context.</param>
    /// <param name="resNode">root node of parsed input.</param>
    private void InsertNewContext(PLLRuleContext changeContext, PLINode resNode)
    {
      // The first child is taken before the wrapper is cut, because the wrapper is disposed
      // immediately after.
      var firstNode = resNode.FirstChild;
      resNode.CutWithoutChildren().Dispose();
      changeContext.ContextNode.AddChild(firstNode);

      changeContext.SetContextRange(changeContext.ContextNode);
      changeContext.SetParsed();
    }

    /// <summary>
    /// Exchanges current context by new parsed input.
    /// </summary>
    /// <param name="resNode">Root node of the new parsed input.</param>
    /// <param name="rContext">The current rule context.</param>
    /// <param name="stub">The stubbing containing the original context.</param>
    private void ExchangeContext(PLINode resNode, RuleContext rContext, Stubbing stub)
    {
      ChangeRange contextRange;
      // An empty parse result is exchanged without node observation. The target moves past the old
      // context end and the context range is cleared.
      if (string.IsNullOrEmpty(resNode.DeepText))
      {
        contextRange = stub.ExchangeContext(rContext, resNode);
        rContext.SetTarget(rContext.ContextEndNode.EditNext);
        rContext.SetContextRange(null, null);
      }
      else
      {
        // Observed nodes are registered before the exchange and released after it. This lets the
        // restore manager compare the old and new context and drop deleted nodes.
        rContext.AddObservedNodes(m_Logic.ObserveNodesImpl);
        m_Logic.ObserveNodesImpl.InitLists();
        contextRange = stub.ExchangeContext(rContext, resNode);
        m_Logic.RestoreNodesManager.CompareContext(rContext, contextRange);
        m_Logic.ObserveNodesImpl.RemoveObservedDeleted();
        rContext.ReleaseObservedNodes(m_Logic.ObserveNodesImpl);

      }
      // The special caret position follows the caret end after the exchange, but only when both
      // are set.
      if (CaretSpecialPos != null && rContext.Caret?.End != null)
      {
        SetCaretSpecialPos(new ChangeRange(contextEndNode: rContext.Caret.EndNode, contextEndOffset: rContext.Caret.EndOffset));
      }

      contextRange.StartNode.Dispose();
      rContext.SetParsed();
    }

    /// <summary>
    /// Sets the rule context for async exchange on parser result.
    /// </summary>
    private void SetRuleContextPostSaving()
    {
      // Asynchronous modes keep this context as pending. The next change merges it, or
      // ExecuteParsePending finishes it.
      if (ChangeContext.ParserCall == ParserCallMode.AOHighlightingA ||
          ChangeContext.ParserCall == ParserCallMode.AODrawRest ||
          ChangeContext.ParserCall == ParserCallMode.AOParserPending)
      {
        m_Logic.PendingContext = ChangeContext;
      }
    }

    /// <summary>
    /// Parses the text.
    /// </summary>
    private void ParseText(string insertedText = "", ChangeRange crTarget = null, ParseSource source = ParseSource.InsertAction)
    {
      bool noEscVar = false;
      // ChangeContext is null only when called from ExecuteParsePending. The pending context is
      // then used, and crTarget is required as its caret.
      if (ChangeContext == null)
      {
        if (crTarget == null)
        {
          throw new System.ArgumentNullException("crTarget");
        }

        m_Logic.PendingContext.SetCaret(crTarget);
        this.ChangeContext = m_Logic.PendingContext;
        noEscVar = true;
      }

      var stub = (Stubbing) m_Logic.Configurator.CreateStubbing();
      stub.SetStatementStubs(ChangeContext);
      // For a pending context the raw context node text is parsed instead of the stubbed context
      // string.
      string contextString = noEscVar ? ChangeContext.ContextNode.DeepText : stub.GetContextString(ChangeContext);

      // Parsing is skipped when the text matches both the logical tree and the stored test case,
      // ignoring blank lines and surrounding spaces. An inserted newline always parses.
      if (!TreeUpdatationRequired(contextString) && insertedText != "\n")
      {
        return;
      }

      // Node information is stored before parsing and restored after the tree has changed.
      m_Logic.NodeInformation.Store(ChangeContext.ContextRange, ChangeContext.Target);
      m_Logic.ParserResult = ParseEngine.GenerateParserResult(contextString, m_Logic);

      // With no result node, the pending context stays set and nothing is saved.
      if (m_Logic.ParserResult?.ResultNode == null)
      {
        return;
      }

      var resNode = m_Logic.ParserResult.ResultNode;
      // An empty logical root gets the parsed nodes inserted. Otherwise the context is exchanged.
      if ((ChangeContext.ContextNode.IsLogicalRoot) && (ChangeContext.ContextNode.FirstChild == null))
      {
        InsertNewContext(ChangeContext, resNode);
      }
      else
      {
        ExchangeContext(resNode, ChangeContext, stub);
      }

      // Validation must follow the tree update because it reads LogicalRoot. Errors are published
      // only after validation has added its messages.
      PerformSemanticValidation();
      PublishResult.GetInstance.PushErrorMessages(m_Logic, PublishContext.Editor);
      m_Logic.NodeInformation.Restore(ChangeContext.ContextRange);
      ChangeContext.ParserCall = ParserCallMode.Parsed;
      m_Logic.PendingContext = null;
      // The full logical tree text is stored as the test case data.
      SaveTestcaseData(m_Logic.LogicalRoot.DeepText, source);
    }

    /// <summary>
    /// Checks if tree updation is required by comparing text of testcaseData, logical tree, actual testcase data.
    /// </summary>
    /// <param name="testcaseData">testcase data.</param>
    /// <returns></returns>
    private bool TreeUpdatationRequired(string testcaseData)
    {
      // Example: "A;\r\n\n  B;" and "A;\nB;" both become ["A;","B;"], so they count as equal.
      var parserTestcaseData = RemoveWhiteCharactersLineByLine(testcaseData);
      var logicalTree = RemoveWhiteCharactersLineByLine(m_Logic.LogicalRoot.DeepText);
      var testcaseFile = RemoveWhiteCharactersLineByLine(m_Logic.TestcaseBrowsable.GetService<ISystemTestcaseDO>()
        .TestcaseData);

      // The length checks decide early; SequenceEqual then compares line by line in order.
      return parserTestcaseData.Length != logicalTree.Length || parserTestcaseData.Length != testcaseFile.Length ||
             (!parserTestcaseData.SequenceEqual(logicalTree) || !parserTestcaseData.SequenceEqual(testcaseFile));
    }

    /// <summary>
    /// Performs the semantic validation.
    /// </summary>
    private void PerformSemanticValidation()
    {
      // If error is there do not perform semantic check
      int existingErrorCount = m_Logic.ParserResult.ErrorMessages.Count;
      // Semantic data is recreated on every run, so results from an earlier parse are dropped.
      m_Logic.SemanticData = new ST_SemanticData();
      ISemanticValidatorCreator semanticValidatorCreator = SemanticFactory.GetInstance
        .GetSemanticValidatorCreator(ApplicationContext.SystemTestEditor, m_Logic.SemanticData, m_Logic.ParserResult,
          m_TargetDataProvider, m_Logic.SelectedScope);
      if (semanticValidatorCreator == null)
      {
        return;
      }

      if (existingErrorCount == 0)
      {
        semanticValidatorCreator.GetPreSemanticValidator()?.ValidateSemantics(m_Logic.LogicalRoot);
      }

      //Semantic Validation through TCFE should be performed only if folders path is valid in scope browsable.
      if ((m_Logic.SelectedScope != null) && IsScopeFolderPathValid() && (existingErrorCount == 0))
      {
        semanticValidatorCreator.GetSemanticValidator()?.ValidateSemantics(m_Logic.LogicalRoot);
      }
    }

    private bool IsScopeFolderPathValid()
    {
      // Only the first execution scope is checked. First() throws InvalidOperationException when
      // the list is empty.
      return m_Logic.TestcaseBrowsable.GetService<ISystemTestcaseDO>().ExecutionScope.First().IsTargetFolderPathValid;
    }

    /// <summary>
    /// Removes the white characters line by line.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns></returns>
    private string[] RemoveWhiteCharactersLineByLine(string data)
    {
      // Trim also removes '\r', so CRLF and LF text compare equal.
      return data.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => !string.IsNullOrEmpty(x)).ToArray();
    }

    /// <summary>
    /// Merges the or finish pending context.
    /// </summary>
    /// <param name="pendingContext">The pending context.</param>
    private bool MergeOrFinishPendingContext(RuleContext pendingContext)
    {
      // Only AOParserPending and AOHighlightingA are handled. Other pending modes return false
      // without parsing.
      if ((pendingContext.ParserCall != ParserCallMode.AOParserPending) &&
          (pendingContext.ParserCall != ParserCallMode.AOHighlightingA))
      {
        return false;
      }

      // When the pending context merges into this change, nothing is parsed now.
      if (ChangeContext.MergeContext(pendingContext))
      {
        return true;
      }

      // Finish it with statement parsing.
      if (base.PLLogic.IntellisenseMode)
      {
        // In IntelliSense mode parsing is deferred by marking the current change for highlighting.
        ChangeContext.ParserCall = ParserCallMode.AOHighlightingA;
        return true;
      }

      switch (pendingContext.ParserCall)
      {
        case ParserCallMode.AOParserPending:
          ParsePendingChange(pendingContext);
          break;

        case ParserCallMode.AOHighlightingA:
        {
          // Save current caret, until it may be affected.
          var caret = ChangeContext.Caret;
          // The caret nodes are saved before parsing, because parsing may replace the nodes the
          // caret points at.
          IChangeNodeRC startNode = null;
          IChangeNodeRC endNode = null;
          if (caret != null)
          {
            startNode = caret.Start.GetChangeNodeRC();
            endNode = caret.End.GetChangeNodeRC();

            // Outdated caret may be restored after parsing.
            pendingContext.SetCaret(caret);
          }

          ParsePendingChange(pendingContext);

          if (caret != null)
          {
            // The caret is replaced only when it was disturbed or differs from the caret the parse
            // produced.
            if ((caret.IsDisturbed) || (!caret.Equals(pendingContext.Caret)))
            {
              // Guess what by evaluation of pending result.
              var crRestored = pendingContext.Caret;
              if (crRestored.IsDisturbed)
              {
                // If the parsed caret is disturbed too, it is rebuilt from the saved change nodes
                // with the start node's granularity.
                crRestored = new ChangeRange(base.PLLogic.Tree.ChangeNodeFactory.Create(startNode),
                  base.PLLogic.Tree.ChangeNodeFactory.Create(endNode), startNode.Granularity);
              }

              ChangeContext.SetCaret(crRestored);
            }
          }
        }
          break;
      }
      // True means merged or deferred; false covers the cases where the pending context was parsed
      // or not handled.
      return false;
    }

    /// <summary>
    /// Performs the text parsing in case of pending context.
    /// </summary>
    /// <param name="pendingContext">The pending context.</param>
    private void ParsePendingChange(RuleContext pendingContext)
    {
      // This relies on callers clearing m_Logic.PendingContext only after
      // MergeOrFinishPendingContext returns.
      if (m_Logic.PendingContext == null)
      {
        return;
      }

      if (base.PLLogic.IntellisenseMode)
      {
        return;
      }

      switch (pendingContext.ParserCall)
      {
        case ParserCallMode.AOParserPending:
          // A pending parse is promoted to a full initial parse.
          pendingContext.ParserCall = ParserCallMode.CallParserInit;
          ParseText();
          break;

        case ParserCallMode.AOHighlightingA:
          m_Logic.NodeInformation.Reset();
          pendingContext.SetContext(ParserCallMode.CallParser);
          // The target text becomes the inserted text for the re-parse.
          pendingContext.InsertText = pendingContext.Target?.Text;
          ParseText();
          break;
      }
    }

    /// <summary>
    /// Saves the test case data.
    /// </summary>
    /// <param name="testcaseData">The test case data.</param>
    private void SaveTestcaseData(string testcaseData, ParseSource source = ParseSource.InsertAction)
    {
      var workingCntxt = m_Logic.TestcaseBrowsable.GetService<IWorkingContext>();
      // The update goes through the UpdateTestcase workflow of the session that owns this test
      // case.
      IWorkflow shiftWorkflow = SessionManager.GetSessionMangerInstance.GetSessionInstance(workingCntxt)
                                  .WorkflowManager.GetWorkflow("Testsuite.SystemTest.UpdateTestcase");
      var platform = new PlatformWrapper(m_Logic.TestcaseBrowsable.GetService<ParentBrowsable>().Parent);
      // This is a single update holding the full text under the TestcaseData key; the undo text
      // comes from the last editor action.
      var update = new TestsuiteInformation {
                                              CommandId = "Testsuite.Update",
                                              Id = m_Logic.TestcaseBrowsable.GetService<IDomainObject>().Id,
                                              Data = new Dictionary<string, object> {{"TestcaseData", testcaseData}},
                                              UndoDescription = GetUndoDescription(m_Logic.Action, source)
                                            };
      shiftWorkflow.Execute(platform, new List<TestsuiteInformation> { update });
    }

    /// <summary>
    /// Gets the undo description.
    /// </summary>
    /// <param name="action">The action.</param>
    /// <returns></returns>
    private UndoDescription GetUndoDescription(PLLAction action, ParseSource actionSource)
    {
      string actionDescription = GetPllActionDescription(action);
      return new UndoDescription
             {
              ResourceId = actionDescription,
              ResourceAssembly = typeof (EditorResources).Assembly.ManifestModule.Name,
              TypeName = typeof (EditorResources).FullName,
              SupportedValues = new object[]{}
             };
    }

    /// <summary>
    /// Gets the pll action description message to show as undo/redo command
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    private string GetPllActionDescription(PLLAction action)
    {
      string actionDescription;
      switch (action)
      {
        // Input, Overwrite and any unlisted action share the EditedText description.
        case PLLAction.Input:
          actionDescription = "UndoRedo_EditedText";
          break;
        case PLLAction.Paste:
          actionDescription = "UndoRedo_InsertText";
          break;
        case PLLAction.Overwrite:
          actionDescription = "UndoRedo_EditedText";
          break;
        case PLLAction.Delete:
          actionDescription = "UndoRedo_DeleteText";
          break;
        case PLLAction.Replace:
          actionDescription = "UndoRedo_ReplaceText";
          break;
        default:
          actionDescription = "UndoRedo_EditedText";
          break;
      }
      return actionDescription;
    }
    #endregion

    #region properties
    /// <summary>
    /// Applies the context for intelli-sense input.
    /// </summary>
    /// <value>The rule context.</value>
    private RuleContext ChangeContext { get; set; }
    #endregion

    #region members
    /// <summary>
    /// The custom logic
    /// </summary>
    private readonly SystemTestLogic m_Logic;

    /// <summary>
    /// The component configuration of the target
    /// </summary>
    private readonly ISemanticDataProvider m_TargetDataProvider;
    #endregion members
  }
}
