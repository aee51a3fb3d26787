using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.EditorRules;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Folding;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using System;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor
{
  /// <summary>
  /// Decorate the Custom Logic with action and configuration
  /// </summary>
  internal class Configurator : PLLConfigurator
  {
    /// <summary>
    /// Gets the change action.
    /// </summary>
    /// <value>
    /// The change action.
    /// </value>
    internal ChangeAction ChangeAction { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Configurator"/> class.
    /// </summary>
    /// <param name="pLLogic">The custom logic.</param>
    /// <param name="targetDataProvider">The target data provider.</param>
    /// <exception cref="System.ArgumentNullException">targetDataProvider - null is not allowed.</exception>
    internal Configurator(IPLLogic pLLogic, ISemanticDataProvider targetDataProvider)
      : base(pLLogic)
    {
      // The provider is required because every change action created here passes it on.
      this.m_TargetDataProvider = targetDataProvider ??
                                  throw new ArgumentNullException("Target configuration not available");
      // This is kept separately from the base PLLogic so the factory methods can pass it to the
      // editor parts.
      this.m_Logic = pLLogic;
    }

    #region PLLConfiguratorOverride

    /// <summary>
    /// Creates the node information.
    /// </summary>
    /// <returns></returns>
    public override IPLLNodeInformation CreateNodeInformationManager()
    {
      return new PLLNodeInformation(this.PLLogic);
    }

    /// <summary>
    /// Creates the rule manager.
    /// </summary>
    /// <returns></returns>
    public override IPLLRuleManager CreateRuleManager()
    {
      // ChangeAction.ExecuteComment casts the rule manager to RuleManager, so this type must stay.
      return new RuleManager(m_Logic);
    }

    /// <summary>
    /// Creates the stubbing.
    /// </summary>
    /// <returns></returns>
    public override IPLLStubbing CreateStubbing()
    {
      // ChangeAction.ParseText casts the stubbing to Stubbing, so this type must stay.
      return new Stubbing(this.m_Logic);
    }

    /// <summary>
    /// Creates the restore nodes manager.
    /// </summary>
    /// <returns></returns>
    public override IPLLRestoreNodes CreateRestoreNodesManager()
    {
      return new PLLRestoreNodes(this.PLLogic);
    }

    /// <summary>
    /// Creates the observe nodes.
    /// </summary>
    /// <returns></returns>
    public override IPLLObserveNodes CreateObserveNodes()
    {
      return new PLLObserveNodes(this.PLLogic);
    }

    /// <summary>
    /// Creates the bookmark manager.
    /// </summary>
    /// <returns></returns>
    public override IPLIBookmarkManager CreateBookmarkManager()
    {
      return new PLLBookmarkManager(m_Logic);
    }

    /// <summary>
    /// Create suggestion manager.
    /// </summary>
    /// <returns></returns>
    public override IPLISuggestionManager CreateSuggestionManager()
    {
      return new PLLSuggestionsManager(m_Logic);
    }

    /// <summary>
    /// Creates the folding manager.
    /// </summary>
    /// <returns></returns>
    public override IPLIFoldingManager CreateFoldingManager()
    {
      return new SystemTestFoldingManger(this.m_Logic);
    }

    /// <summary>
    /// Creates the code formatting.
    /// </summary>
    /// <returns></returns>
    public override IPLICodeFormatting CreateCodeFormatting()
    {
      return new PLLCodeFormatting(m_Logic);
    }

    /// <summary>
    /// Create change action.
    /// </summary>
    /// <returns></returns>
    public override PLLChangeAction CreateChangeAction(PLLChangeActionType changeAction, PLLCaretMode caretMode,
      bool hidden = false, bool sendImmediately = true)
          => ChangeAction = new ChangeAction(m_Logic, changeAction, caretMode, m_TargetDataProvider, hidden, sendImmediately);

    #endregion members

    #region Memberfields

    /// <summary>
    /// The custom logic
    /// </summary>
    private readonly IPLLogic m_Logic;

    /// <summary>
    /// The target component configurations
    /// </summary>
    private readonly ISemanticDataProvider m_TargetDataProvider;
    #endregion Memberfields
  }
}
