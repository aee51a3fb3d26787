/*
 * Hosts a text editor for one system testcase inside the frame application's view management.
 * SetPayload must run first, because it supplies the testcase browsable and its data object.
 * CreateViewControl then builds the container, host element and ViewControl, sizes them together,
 * adds F1 help, intellisense and caption syncing, and subscribes to rename and delete events.
 * GetService hands the command dispatcher, selection provider and view control to the host.
 * Session state stores the caret position for undo and for view close, and Dispose unhooks the
 * events and releases the objects the view created.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.WindowlessFramework;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler;
using Siemens.Welrator.Testsuite.Base.UIL.Component.ToolTip;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor.Session;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense.SessionInfo;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using SettingsService = Siemens.Automation.CommonServices.SettingsService;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor
{
  /// <summary>
  /// Editor view that also acts as its own working context provider and selection aspects service,
  /// as GetService shows by returning this for ISelectionAspects and IView.
  /// </summary>
  class TextualEditorView : AbstractViewDlc<System.Windows.Forms.Control>, IWorkingContextProvider, ISelectionAspects
  {
    private ISystemTestcaseDO m_TestcaseDO;
    private DrawTools m_DrawTools;
    private HostElement m_HostElement;
    private SystemTestcase m_TestcaseBrowsable;
    private SettingsService.ISettingsService m_SettingsService;
    private ViewControl m_ViewControl;
    private ICommandTarget m_CommandTarget;
    private TextualControlContainer m_TextualContainer;
    private TooltipExtender m_ToolTipExtender;
    private IntellisenseSessionInfoSupport m_IntellisenseSessionInfoSupport;
    /// <summary>
    /// Caret position read from a view-close session and applied on the next CreateViewControl; the
    /// default (0,0) means nothing to restore, so a saved position of exactly (0,0) is not
    /// reapplied.
    /// </summary>
    private Point m_PositionTobeRestored;

    public event AutoScrollEventHandler AutoScrollPositionChanged;

    /// <summary>
    /// Key under which both undo and view-close sessions store the caret position.
    /// </summary>
    internal static string s_Cursor = "Cursor";

    /// <summary>
    /// CreateView
    /// </summary>
    protected override System.Windows.Forms.Control CreateViewControl()
    {
      // Without a semantic data provider no ViewControl can be built, so view creation fails with
      // an exception instead of producing an empty editor.
      var provider = SystemTestTargetRepo.GetInstance.GetSemanticDataProvider;
      if (provider == null)
      {
        throw new InvalidOperationException("Target configuration not available");
      }
      m_TextualContainer = new TextualControlContainer();
      m_ViewControl = new ViewControl(m_TestcaseBrowsable, provider);
      // The ViewControl is attached to this view's working context and its logic is created before
      // it joins the host element (74) and is initialized (75).
      m_ViewControl.Attach(WorkingContext);
      m_ViewControl.PostAttach();
      m_ViewControl.CreateLogic();
      m_HostElement = new HostElement
      {
          Location = Point.Empty,
          Dock = DockStyle.Fill,
          AllowDrop = true
      };
      // A position saved at view close is applied here, before the control is placed in the host
      // element.
      if (m_PositionTobeRestored != default(Point))
      {
        SetCaretPosition(m_PositionTobeRestored);
      }
      m_HostElement.AddToContainer(m_TextualContainer);
      m_HostElement.ChildUIElements.Add(m_ViewControl);
      m_ViewControl.InitView();
      m_TextualContainer.HelpRequested += TextualContainer_HelpRequested;

      m_ToolTipExtender = new TooltipExtender();
      InitializeTextualControl(m_HostElement);
      InitializeIntellisenseSessionInfoSupport();
      
      // Read-only state mirrors the testcase data object; the two subscriptions below are removed
      // in Dispose only while m_TextualContainer is non-null.
      m_ViewControl.ReadOnly = m_TestcaseDO.IsReadOnly;
      m_TestcaseDO.PropertyChanged += TestcaseDO_PropertyChanged;
      m_TestcaseBrowsable.OnDeleted += TestcaseBrowsable_OnDeleted;
      return m_TextualContainer;
    }

    private void TestcaseBrowsable_OnDeleted()
    {
      ViewFrame.Close();
    }

    private void TestcaseDO_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only a change of the Name attribute updates the editor caption; other property changes are
      // ignored.
      if (!e.ModifiedAttributes.Contains("Name"))
        return;
      var testcaseDO = (ISystemTestcaseDO)sender;
      SetTestcaseEditorName(testcaseDO.Name);
    }

    /// <summary>
    /// As we cannot override WndProc of the ui element,
    /// the f1-help request is overridden by this event handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="hlpevent"></param>
    private void TextualContainer_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      m_ToolTipExtender.HandleF1Help("oh-hlp:TestSuiteOLH_/002");
    }

    private void InitializeIntellisenseSessionInfoSupport()
    {
      m_IntellisenseSessionInfoSupport = new IntellisenseSessionInfoSupport();
      IAutoCompletionWindowSettings socketsAutoCompletionWindowSettings = GetDisplaySetting();
      m_IntellisenseSessionInfoSupport.Configure(m_HostElement, socketsAutoCompletionWindowSettings);
    }

    private IAutoCompletionWindowSettings GetDisplaySetting()
    {
      var session = SessionManager.GetSessionMangerInstance;
      // When DisplaySettings is null this yields null, and that null is what Configure receives.
      return session.DisplaySettings?.GetSetting("AutoCompletionDialog", default(IAutoCompletionWindowSettings));
    }

    public override void PostAttach()
    {
      // DrawTools gets whatever this field holds when CreateViewControl runs, so it is null there
      // unless PostAttach ran earlier.
      m_SettingsService = (SettingsService.ISettingsService)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
    }

    public override void SetPayload(object payload)
    {
      if (payload == null)
      {
        throw new ArgumentNullException("payload");
      }
      // The as-cast turns any payload that is not a SystemTestcase into null, which is rejected
      // just below.
      m_TestcaseBrowsable = payload as SystemTestcase;
      if (m_TestcaseBrowsable == null)
      {
        throw new ArgumentException("payload is not a of type Testcase");
      }
      m_TestcaseDO = m_TestcaseBrowsable.GetService<ISystemTestcaseDO>();
    }

    protected override object GetService(Type serviceType)
    {
      if (serviceType == typeof(ICommandTarget))
      {
        // The dispatcher is created on the first request and cached, so later requests return the
        // same instance built with the view control present at that moment.
        return m_CommandTarget ?? (m_CommandTarget = new Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.EditorCommandDispatcher(m_ViewControl, m_TestcaseBrowsable));
      }

      if (serviceType == typeof(IWorkingContext))
      {
        return WorkingContext;
      }

      if (serviceType == typeof(IView))
      {
        return this;
      }

      if (serviceType == typeof(ILocalSelectionProvider))
      {
        // Enquire ignores its id, so the empty string only fills the parameter.
        return Enquire(string.Empty);
      }

      if (serviceType == typeof(ViewControl)
          || serviceType == typeof(PLITextView))
      {
        return m_ViewControl;
      }
      if (serviceType == typeof(ISelectionAspects))
      {
        return this;
      }
      
      return base.GetService(serviceType);
    }

    /// <summary>
    ///  Changes the Name of the corresponding system testcase editor.
    /// </summary>
    /// <param name="testcaseName"></param>
    private void SetTestcaseEditorName(string testcaseName)
    {
      // Null, empty or whitespace-only names leave the caption as it is.
      if (string.IsNullOrEmpty(testcaseName?.Trim()))
        return;

      IEditorFrame testcaseEditorFrame = ViewFrame.GetService<IEditorFrame>();
      if (testcaseEditorFrame == null)
        return;

      // Skips the assignment when the caption already shows the name, so rename events that don't
      // change the text cause no caption update.
      if (testcaseEditorFrame.Caption.ToString(CultureInfo.CurrentUICulture) == testcaseName)
        return;

      testcaseEditorFrame.Caption = testcaseName;
      testcaseEditorFrame.ShortCaption = testcaseName;
    }

    private void InitializeTextualControl(HostElement hostElement)
    {
      CreateDeclarationDrawTools();
      m_TextualContainer.SizeChanged += HandleDeclarationControlSizeChanged;
      m_TextualContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      hostElement.AutoScrollPositionChanged += TextualControl_AutoScrollPositionChanged;
      SetTestcaseEditorName(m_TestcaseDO.Name);
    }

    private void CreateDeclarationDrawTools()
    {
      m_DrawTools = new DrawTools(m_ViewControl, m_SettingsService);
    }

    private void HandleDeclarationControlSizeChanged(object sender, EventArgs e)
    {
      if (m_HostElement == null)
        return;

      // AutoScroll is switched on at the first resize, then the ViewControl is sized to match the
      // container on every resize.
      if (!m_HostElement.AutoScroll)
      {
        m_HostElement.AutoScroll = true;
      }
      m_ViewControl.Size = m_TextualContainer.Size;
    }

    private void TextualControl_AutoScrollPositionChanged(object sender, AutoScrollEventArgs e)
    {
      AutoScrollPositionChanged?.Invoke(sender, e);
    }

    private void SetCaretPosition(Point point)
    {
      // The selection is cleared and the control focused before the caret moves;
      // MoveVisibleAreaToCaret then scrolls the caret into view.
      m_ViewControl.SelectionHandler.HasSelection = false;
      m_ViewControl.Focus();
      m_ViewControl.CaretHandler.CaretPositionRC = point;
      m_ViewControl.CaretHandler.MoveVisibleAreaToCaret(false);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (m_DrawTools != null)
        {
          m_DrawTools.Dispose();
          m_DrawTools = null;
        }

        // Both references must be set; the ViewControl was added as a child element of the host,
        // and here only its reference is dropped after the host element is disposed.
        if (m_ViewControl != null && m_HostElement != null)
        {
          m_HostElement.AutoScrollPositionChanged -= TextualControl_AutoScrollPositionChanged;
          m_HostElement.Dispose();
          m_ViewControl = null;
          m_HostElement = null;
        }

        if (m_IntellisenseSessionInfoSupport != null)
        {
          m_IntellisenseSessionInfoSupport.CleanUp();
          m_IntellisenseSessionInfoSupport = null;
        }

        // The rename and delete subscriptions made at the end of CreateViewControl are removed
        // here, under the same condition as the container.
        if (m_TextualContainer != null)
        {
          m_TextualContainer.HelpRequested -= TextualContainer_HelpRequested;
          m_TestcaseDO.PropertyChanged -= TestcaseDO_PropertyChanged;
          m_TestcaseBrowsable.OnDeleted -= TestcaseBrowsable_OnDeleted;
          m_TextualContainer.SizeChanged -= HandleDeclarationControlSizeChanged;
          m_TextualContainer.Dispose();
          m_TextualContainer = null;
        }
      }
      base.Dispose(disposing);
    }

    protected override object OnGetSessionState(SessionReason sessionReason)
    {
      // Only Undo and ViewClose produce state; any other reason yields null, and
      // OnRestoreSessionState ignores other reasons as well.
      switch (sessionReason)
      {
        case SessionReason.Undo:
          return SessionDataUndo();

        case SessionReason.ViewClose:
          return SessionViewClose();

        default:
          return null;
      }
    }

    protected override void OnRestoreSessionState(object session, SessionReason sessionReason)
    {
      switch (sessionReason)
      {
        case SessionReason.Undo:
          {
              RestoreSessionOnUndo(session);
          }
          break;

        case SessionReason.ViewClose:
          {
              RestoreSessionOnViewClose(session);
          }
          break;
      }
    }

    private object SessionViewClose()
    {
      var session = new SessionDataViewClose();
      // View close stores LastParsedPosition, whereas the undo session at 331 stores
      // CaretPositionRC.
      session.StoreValue(s_Cursor, m_ViewControl.LastParsedPosition);
      return session;
    }

    private void RestoreSessionOnViewClose(object session)
    {
      if (session == null)
      {
        return;
      }
      var sessionCaretPosition = (SessionDataViewClose)session;
      // The caret isn't moved here; the position is only recorded and applied when
      // CreateViewControl next builds the control.
      if (sessionCaretPosition.TryGetValue(s_Cursor, out Point CaretPosition))
      {
        m_PositionTobeRestored = CaretPosition;
      }
    }

    private object SessionDataUndo()
    {
      var session = new SessionDataUndo();
      session.StoreValue(s_Cursor, m_ViewControl.CaretPositionRC);
      return session;
    }

    private void RestoreSessionOnUndo(object session)
    {
      // Casting null yields null, so the check below still returns early; a non-null object of
      // another type throws InvalidCastException here.
      var sessionDataUndo = (SessionDataUndo)session;
      if (session == null)
      {
        return;
      }
      // While the view is hidden nothing is restored, and the IsUndoRedoAction flag is left
      // unchanged.
      if (Visible != true)
      {
        return;
      }
      ApplySessionState(sessionDataUndo);
      // The undo/redo flag is cleared only after the caret has been restored.
      m_ViewControl.TestLogic.IsUndoRedoAction = false;
    }

    private void ApplySessionState(SessionDataUndo sessionDataUndo)
    {
      if (sessionDataUndo.TryGetValue(s_Cursor, out Point caretPositionTP))
      {
        SetCaretPosition(caretPositionTP);
      }
    }

    public ILocalSelectionProvider Enquire(string id)
    {
      // Fallback selection of the testcase alone, returned only when the ViewControl or its
      // LocalSelectionProvider is null.
      var lsp = new LocalSelectionProvider();
      lsp.SetSelection(m_TestcaseBrowsable, m_TestcaseBrowsable, new[] { m_TestcaseBrowsable });
      var provider = m_ViewControl?.LocalSelectionProvider;
      return provider ?? lsp;
    }
  }
}
