/*
 * Grid editor view for the force table of a resource. SetPayload swaps the given payload for its
 * resource, and all later work runs on that resource. HookGlobalEvents attaches to the resource's
 * online target proxy and its change event, and UnHookGlobalEvents detaches both before calling
 * the base. Connection changes and a new view frame move the editor frame between online and
 * offline and rebuild the grid through the domain grid factory. Deleting the resource closes the
 * frame and the view; the IEsEditor members are mostly empty or return null.
 */
namespace Siemens.Welrator.FunctionCharts.Editor
{
  using System;
  using System.Windows;
  using System.Windows.Forms;

  using Siemens.Automation.Basics;
  using Siemens.Automation.CommonServices;
  using Siemens.Automation.FrameApplication;
  using Siemens.Automation.ObjectFrame;
  using Siemens.Automation.OnlineHelp;
  using Siemens.Automation.UI.Controls;
  using Siemens.Welrator.ES.Interfaces;
  using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
  using Siemens.Welrator.FunctionCharts.Logic;
  using Siemens.Welrator.FunctionCharts.Logic.Common;
  using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

  /// <summary>
  /// View "ForceTable".
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
  internal sealed class ForceTable : GridViewBase, IEsEditor
  {
    /// <summary>
    /// Set by HookGlobalEvents when the broker yields a proxy for the payload; while it is non-null
    /// the connection handler is attached, and UnHookGlobalEvents clears it.
    /// </summary>
    private IOnlineTargetProxy m_OnlineTargetProxy;
    private IOnlineTargetBroker m_TargetBroker;

    protected override MultiLanguageString EditorCaption
    {
      get { return new MultiLanguageString("HeadingForceTable", typeof(ForceTable)); }
    }

    protected override MultiLanguageString PaletteCaption
    {
      get
      {
        // Heading text, then the resource name, then two trailing spaces.
        return new MultiLanguageString("HeadingPannelForceTable", typeof(ForceTable)) + 
               new MultiLanguageString(TabControlBase.GetResourceName (this.PayloadObject)) + 
               new MultiLanguageString("  ");
      }
    }

    /// <summary>
    /// Name of xml file for Default Grid Style
    /// </summary>
    protected override string GridXmlFile { get { return "Welrator-FunctionCharts-ForceTable-Grid.xml"; } }

    /// <summary>
    /// Expands a TreeNode or it's detail view object when the editor is opened the first time.
    /// </summary>
    protected override bool ExpandTreeStartValue { get { return true; } }
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="ForceTable"/> class.
    /// </summary>
    public ForceTable()
      : base(true)
    {
    }
    #endregion Construction

    #region IEditorView Members

    /// <summary>
    /// Both accessors discard the handler, so subscribing has no effect and nothing is raised from
    /// this class.
    /// </summary>
    public event System.EventHandler<EventArgs> ChartDeleted
    {
      add { }
      remove { }
    }

    public IChartLogic ChartLogic { get { return null; } }

    public ITipInfoProvider TipInfoProvider { get { return null; } }

    IEsCommandProcessor IEsEditor.CommandProcessor
    {
      get { return null; }
    }

    public void SetTopPalette(string topPaletteId)
    {
    }

    void IEsEditor.Close()
    {
      // Closing through the IEsEditor interface disposes the view.
      Dispose();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Gets the ICommandTarget of the view.
    /// </summary>
    /// <returns>The command router of the editor.</returns>
    public ICommandTarget GetCommandTarget()
    {
      // Routes the request through the view's own IServiceProvider; the as-cast gives null when no
      // ICommandTarget is provided.
      IServiceProvider serviceProvider = (IServiceProvider)this;
      return serviceProvider.GetService(typeof(ICommandTarget)) as ICommandTarget;
    }

    public void ClearSelection()
    {
    }
    #endregion

    #region GridViewBase Members

    protected override void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
    {
      // The out parameters are cleared first; only the expand-tree command gets texts from this
      // class's resources, and every other command is left to the base.
      simpleDescription = null;
      detailedDescription = null;
      tooltipText = null;

      switch (command.CommandID)
      {
        case "FunctionCharts.ExpandTree":
          simpleDescription = new MultiLanguageString("MenuExpandTree", typeof(ForceTable));
          detailedDescription = new MultiLanguageString("MenuExpandTreeDetailed", typeof(ForceTable));
          tooltipText = new MultiLanguageString("TooltipExpandTree", typeof(ForceTable));
          break;

        default:
          base.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
          break;
      }
    }

    protected override bool IsResponsible(ICommand command)
    {
      switch (command.CommandID)
      {
        case "Common.Delete":
        case "Application.Delete":
          // only delete objects which are contained in the resource
          if (SelectionProvider.Count == 1)
          {
            // A delete is claimed only when exactly one item is selected and it is a domain object
            // whose object type Id is 1; empty or multiple selections and other objects fall
            // through to the base decision.
            object obj = SelectionProvider[0];
            IDomainObject domain = obj as IDomainObject;
            if ((domain != null) && (domain.GetObjectType().Id == 1))
            {
              return true;
            }
          }
          break;
      }
      return base.IsResponsible(command); 
    }

    protected override void SetEditorCaption()
    {
      IEditorFrame editor = null;
      // The caption is only pushed while the view sits in a frame.
      if (ViewFrame != null)
      {
        editor = ViewFrame.GetService(typeof(IEditorFrame)) as IEditorFrame;
        editor.ShortCaption = EditorCaption;
      }
    }

    protected override object GetService(Type serviceType)
    {
      // Context Sensitive Help
      if (serviceType == typeof(ICoreObject))
      {
        // Help context asks for a core object, and the answer is the target derived from the
        // payload resource, not the payload itself.
        return Tools.GetTarget(PayloadObject, false);
      }

      return base.GetService(serviceType);
    }

    /// <summary>
    /// Gets the help information for the active control of the view object.
    /// </summary>
    /// <returns>The help information.</returns>
    protected override string GetHelpInfo()
    {
      return "oh-hlp:CfcFCP/5007"; // GridView Help-ID for ForceTable
    }

    protected override void HookGlobalEvents()
    {
      base.HookGlobalEvents();

      // Can be null while loading
      m_TargetBroker = Tools.LoadDlc<IOnlineTargetBroker>(WorkingContext, "Siemens.Welrator.FunctionCharts.Logic.TargetBroker");

      // Without a broker or a proxy, no connection handler is attached and the editor state is
      // left unchanged.
      if (m_TargetBroker != null)
      {
        m_OnlineTargetProxy = m_TargetBroker.GetOnlineTargetProxy(PayloadObject);
        if (m_OnlineTargetProxy != null)
        {
          m_OnlineTargetProxy.ConnectionStateChangedEvent += OnOnlineTargetProxy_ConnectionStateChangedEvent;
          // Applies the current state at once, so the frame matches the device without waiting for
          // the first change event.
          ApplyDeviceState (m_OnlineTargetProxy.GetConnectionState());

        }
      }

      // The resource subscription does not depend on the broker, so deletion is still noticed
      // without an online proxy.
      IDomainObject domainObject = PayloadObject as IDomainObject;
      if (domainObject != null)
      {
        domainObject.ObjectChangedEvent += Resource_ObjectChangedEvent;
      }
    }

    protected override void UnHookGlobalEvents()
    {
      if (m_OnlineTargetProxy != null)
      {
        // Detaches before clearing the fields, so later connection events no longer reach this
        // view.
        m_OnlineTargetProxy.ConnectionStateChangedEvent -= OnOnlineTargetProxy_ConnectionStateChangedEvent;
        m_OnlineTargetProxy = null;
        m_TargetBroker = null;
      }

      IDomainObject domainObject = PayloadObject as IDomainObject;
      if (domainObject != null)
      {
        domainObject.ObjectChangedEvent -= Resource_ObjectChangedEvent;
      }
      // Base unhooking runs last, the reverse of HookGlobalEvents, where the base runs first.
      base.UnHookGlobalEvents();
    }

    /// <summary>
    /// Applies the connection state and refreshes the grid when the view frame changes.
    /// </summary>
    protected override void OnViewFrameChanged(IViewFrame currentViewFrame, IViewFrame previousViewFrame)
    {
      base.OnViewFrameChanged(currentViewFrame, previousViewFrame);

      // Needs both a proxy and a frame, since the state change goes through the frame's
      // IEditorFrame; the grid is then rebuilt to match.
      if (m_OnlineTargetProxy != null &&
          currentViewFrame != null)
      {
        ApplyDeviceState (m_OnlineTargetProxy.GetConnectionState());
        RefreshDomainGrid("Siemens.Welrator.FunctionCharts.Logic.DomainGridFactory");
      }
    }

    /// <summary>
    /// Starts the delayed focus timer when becoming visible
    /// </summary>
    protected override void OnVisibleChanged()
    {
      base.OnVisibleChanged();
      // Only becoming visible starts the timer; hiding does nothing beyond the base.
      if (this.Visible)
      {
        // Wait a moment. Grid data still not fully loaded at this point. Only a workaround
        startDelayedFocusTimer (150);
      }
    }


    public override void SetPayload(object payload)
    {
      // The payload handed in is replaced by the resource the function charts frame returns for
      // it, so PayloadObject, the hooks and the palette caption all refer to that resource.
      IFunctionChartsFrame functionChartsFrame = Tools.LoadFunctionChartsFrame(WorkingContext);
      base.SetPayload(functionChartsFrame.GetResource(payload));
    }


    private void Resource_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
    {
      // Only deletion matters here and other resource changes are ignored; the frame is closed
      // before the view itself.
      if(e.IsDeleted)
      {
        if (ViewFrame != null)
        {
            ViewFrame.Close();
        }

        // Close as soon as the resource gets deleted
        Close();                  
      }
    }
    #endregion

    #region Handler
    private void OnOnlineTargetProxy_ConnectionStateChangedEvent(object sender, EventArgs e)
    {
      // Reads the state from the proxy, not from the event arguments, and does nothing once
      // UnHookGlobalEvents has cleared the proxy.
      if (m_OnlineTargetProxy != null)
      {
        ApplyDeviceState(m_OnlineTargetProxy.GetConnectionState());
        RefreshDomainGrid("Siemens.Welrator.FunctionCharts.Logic.DomainGridFactory");
      }
    }
    #endregion Handler

    #region Private Methods
    private void ApplyDeviceState(ConnectionState state)
    {
      // Connecting counts as offline and Connected as online; any other state leaves the editor
      // state unchanged.
      switch (state)
      {
        case ConnectionState.Connecting:
          SetFrameApplicationState(false);
          break;

        case ConnectionState.Connected:
          SetFrameApplicationState(true);
          break;
      }
    }

    private void SetFrameApplicationState(bool online)
    {
      if (ViewFrame != null)
      {
        IEditorFrame iEditorFrame = ViewFrame.GetService(typeof(IEditorFrame)) as IEditorFrame;
        if (iEditorFrame != null)
        {
          // Offline or ReadOnly goes to Online only when online, and any other state goes to
          // Offline only when not online: ReadOnly plus Connected gives Online, Online plus
          // Connecting gives Offline, and Offline plus Connecting stays Offline.
          switch (iEditorFrame.EditorState)
          {
            case EditorState.Offline:
            case EditorState.ReadOnly:
              if (online)
              {
                iEditorFrame.EditorState = EditorState.Online;
              }
              break;

            default:
              if (!online)
              {
                iEditorFrame.EditorState = EditorState.Offline;
              }
              break;
          }
        }
      }
    }
    #endregion
  }
}
