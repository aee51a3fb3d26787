/*
 * Grid editor view for a watch table object. HookGlobalEvents attaches to the payload's online
 * target proxy and subscribes to model notifications for deletion and member changes of the
 * payload; UnHookGlobalEvents releases both and then calls the base. Connection changes and a new
 * view frame move the editor frame between online and offline and rebuild the grid through the
 * domain grid factory. Deletion closes the frame and the view, and a member change renews the
 * caption with the payload's current name. The IEsEditor members are mostly empty or return null.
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
  using Siemens.Automation.ObjectFrame.Notification;
  using Siemens.Automation.OnlineHelp;
  using Siemens.Automation.UI.Controls;
  using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
  using Siemens.Welrator.FunctionCharts.Logic;
  using Siemens.Welrator.FunctionCharts.Logic.Common;
  using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


  /// <summary>
  /// View "WatchTable".
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
  internal sealed class WatchTable : GridViewBase, IEsEditor
  {
    /// <summary>
    /// Subscription handle for deletion of the payload; it is reset to InvalidId after
    /// unsubscribing, so a second unhook skips it.
    /// </summary>
    private NotificationId m_NotificationIdDelete;
    /// <summary>
    /// Subscription handle for member changes, used to carry a rename into the caption; it is reset
    /// the same way.
    /// </summary>
    private NotificationId m_NotificationIdRename;

    /// <summary>
    /// Set in HookGlobalEvents when the broker yields a proxy; while it is non-null the connection
    /// handler is attached.
    /// </summary>
    private IOnlineTargetProxy m_OnlineTargetProxy;
    private IOnlineTargetBroker m_TargetBroker;

    protected override MultiLanguageString EditorCaption
    {
      get 
      {
        // With a payload, the caption is the payload's current name, which OnObjectChanged applies
        // again after a rename; without one it falls back to the resource heading.
        if (PayloadObject != null)
        {
          return new MultiLanguageString(Tools.GetCoreAttributes(PayloadObject as ICoreObject).Name);
        }

        return new MultiLanguageString("HeadingWatchTable", typeof(WatchTable)); 
      }
    }

    protected override MultiLanguageString PaletteCaption
    {
      get
      {
        // Heading text, the resource name of the payload, then two trailing spaces.
        return new MultiLanguageString("HeadingPannelWatchTable", typeof(WatchTable)) + 
               new MultiLanguageString(TabControlBase.GetResourceName (this.PayloadObject)) + 
               new MultiLanguageString("  ");
      }
    }

    /// <summary>
    /// Name of xml file for Default Grid Style
    /// </summary>
    protected override string GridXmlFile { get { return "Welrator-FunctionCharts-WatchTable-Grid.xml"; } }

    /// <summary>
    /// Expands a TreeNode or it's detail view object when the editor is opened the first time.
    /// </summary>
    protected override bool ExpandTreeStartValue { get { return true; } }

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="WatchTable"/> class.
    /// </summary>
    public WatchTable()
      : base(true)
    {
    }
    #endregion Construction

    #region IEditorView Members

    /// <summary>
    /// Both accessors discard the handler, so subscribers are never called from this class.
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
      // Closing through IEsEditor disposes the view.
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
      // Asks the view's own IServiceProvider; null comes back when no ICommandTarget is provided.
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
      // class's resources, and the others go to the base.
      simpleDescription = null;
      detailedDescription = null;
      tooltipText = null;

      switch (command.CommandID)
      {
        case "FunctionCharts.ExpandTree":
          simpleDescription = new MultiLanguageString("MenuExpandTree", typeof(WatchTable));
          detailedDescription = new MultiLanguageString("MenuExpandTreeDetailed", typeof(WatchTable));
          tooltipText = new MultiLanguageString("TooltipExpandTree", typeof(WatchTable));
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
            object obj = SelectionProvider[0];
            // A delete is claimed only for a single selected item that TrendWatchHelper accepts as
            // a watch table object; anything else, including empty or multiple selections, goes to
            // the base.
            if (TrendWatchHelper.IsWatchTableObject(obj))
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
      if (ViewFrame != null)
      {
        // The caption is only pushed while the view has a frame, and OnObjectChanged checks the
        // same before calling this.
        editor = ViewFrame.GetService(typeof(IEditorFrame)) as IEditorFrame;
        editor.ShortCaption = EditorCaption;
      }
    }

    protected override object GetService(Type serviceType)
    {
      // Context Sensitive Help
      if (serviceType == typeof(ICoreObject))
      {
        // Help context gets the payload itself as the core object, or null when it is not one.
        return PayloadObject as ICoreObject;
      }

      return base.GetService(serviceType);
    }

    /// <summary>
    /// Gets the help information for the active control of the view object.
    /// </summary>
    /// <returns>The help information.</returns>
    protected override string GetHelpInfo()
    {
      return "oh-hlp:CfcFCP/5009"; // GridView Help-ID for WatchTable
    }

    protected override void HookGlobalEvents()
    {
      base.HookGlobalEvents();

      // Can be null while loading
      m_TargetBroker = Tools.LoadDlc<IOnlineTargetBroker>(WorkingContext, "Siemens.Welrator.FunctionCharts.Logic.TargetBroker");

      if (m_TargetBroker != null)
      {
        // Without a broker or a proxy, no connection handler is attached and the editor state
        // stays as it is; otherwise the current state is applied at once.
        m_OnlineTargetProxy = m_TargetBroker.GetOnlineTargetProxy(PayloadObject);
        if (m_OnlineTargetProxy != null)
        {
          m_OnlineTargetProxy.ConnectionStateChangedEvent += OnOnlineTargetProxy_ConnectionStateChangedEvent;
          ApplyDeviceState (m_OnlineTargetProxy.GetConnectionState());

        }
      }

      // The notification subscriptions need the payload as a core object and a notification
      // service from its persistence; if either is missing, the view gets no delete or rename
      // notice.
      ICoreObject coreObject = PayloadObject as ICoreObject;
      if(coreObject != null)
      {
          INotificationService notificationService = Tools.GetNotificationService(coreObject.Persistence);
          if (notificationService != null)
          {
              // Delete notifications for the payload run OnObjectDeleted.
              m_NotificationIdDelete = notificationService.SubscribeNotification(
              NotificationType.Model,
              ModelChangeTypes.Delete,
              coreObject,
              OnObjectDeleted);

              // Member change notifications, such as a rename, run OnObjectChanged to refresh the
              // caption.
              m_NotificationIdRename = notificationService.SubscribeNotification(
                    NotificationType.Model,
                    ModelChangeTypes.Member_Change,
                    coreObject,
                    OnObjectChanged);
          }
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
      ICoreObject coreObject = PayloadObject as ICoreObject;
      if(coreObject != null)
      {
          INotificationService notificationService = Tools.GetNotificationService(coreObject.Persistence);
          if (notificationService != null)
          {
              // Each handle is released only if it is still valid and is then reset, so repeated
              // unhooking does not unsubscribe twice.
              if (m_NotificationIdDelete != NotificationId.InvalidId)
              {
                  notificationService.UnsubscribeNotification(m_NotificationIdDelete);
                  m_NotificationIdDelete = NotificationId.InvalidId;
              }
              if (m_NotificationIdRename != NotificationId.InvalidId)
              {
                  notificationService.UnsubscribeNotification(m_NotificationIdRename);
                  m_NotificationIdRename = NotificationId.InvalidId;
              }
          }
      }
      // Base unhooking runs last, after the view's own subscriptions are released.
      base.UnHookGlobalEvents();
    }

    /// <summary>
    /// Applies the connection state and refreshes the grid when the view frame changes.
    /// </summary>
    protected override void OnViewFrameChanged(IViewFrame currentViewFrame, IViewFrame previousViewFrame)
    {
      base.OnViewFrameChanged(currentViewFrame, previousViewFrame);

      // Needs both a proxy and a frame, since the state change goes through the frame's
      // IEditorFrame; the grid is rebuilt afterwards.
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
      // Only becoming visible starts the timer; hiding adds nothing beyond the base.
      if (this.Visible)
      {
        // Wait a moment. Grid data still not fully loaded at this point. Only a workaround
        startDelayedFocusTimer (150);
      }
    }
    #endregion

    #region Private Methods

    private void OnObjectDeleted(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
    {
      // The frame is closed before the view itself; the notification arguments are not inspected.
      if (ViewFrame != null)
      {
          ViewFrame.Close();
      }

      // Close as soon as the watch table gets deleted
      Close();                  
    }

    private void OnObjectChanged(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
    {
      // Without a frame there is no caption to update, so member changes are ignored.
      if (ViewFrame != null)
      {
          SetEditorCaption();
      }
    }
    #endregion


    #region Handler
    private void OnOnlineTargetProxy_ConnectionStateChangedEvent(object sender, EventArgs e)
    {
      // Reads the state from the proxy, not from the event arguments, and does nothing once the
      // proxy has been cleared.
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
          // Offline or ReadOnly changes to Online only when online, and any other state changes to
          // Offline only when not online: Online plus Connecting gives Offline, ReadOnly plus
          // Connected gives Online, and Online plus Connected stays Online.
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
