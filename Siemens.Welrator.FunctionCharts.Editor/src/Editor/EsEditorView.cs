/*
 * Abstract base for a chart editor view. It is a windowless UI element that hosts an editor kernel
 * (m_Editor) and relays mouse, keyboard, drag-and-drop and paint events to it. The kernel calls
 * back through the adapter interfaces for cursors, sizes, scroll positions, input controls,
 * tooltips and commands. Commands are built and sent through an EsCommandProcessor, and context
 * menus are pruned by asking it which entries are enabled. Raw mouse input passes through a
 * buffering queue, and selection and visibility changes go through timer helpers, so the kernel
 * receives them delayed. Derived views must call SetEditorKernel before any input or paint
 * arrives, because most forwarding methods dereference m_Editor directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Resources;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorLogic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.FormattedText.Model;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Client;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ObjectPicker;
using Siemens.Automation.FrameApplication.UserHelp;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.WindowlessFramework;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.Undo;
using Siemens.Automation.Basics.PackagingService;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.FrameApplication.FindReplace;

using ErrorProvider = Siemens.Automation.UI.Controls.ErrorProvider;

namespace Siemens.Welrator.FunctionCharts.Editor
{
  abstract partial class EsEditorView : UIElement, ILocationNavigator, IComparable, IEsInputControlParent, IAdapterBase, IELEditor, IDocumentationContentExtractor
  {
    private const int ScrollViewBounds = 20;
    private const int MaxAutoScroll = 8;

    /// <summary>
    /// Editor kernel that receives all forwarded input and painting. It is set by SetEditorKernel
    /// and becomes null after DisposeEditorKernel.
    /// </summary>
    protected IEditorKernelBase m_Editor;
    protected IChartLogic m_ChartLogic;
    protected MultiLanguageString m_Caption;
    protected IClipboardService m_ClipboardService;
    private ITipInfoProvider m_TipInfoProvider;
    private ErrorProvider m_ErrorProvider;
    protected IWorkingContext m_WorkingContext;
    protected IEsInputControl m_InputControl;

    /// <summary>
    /// Changed only through the Draging property. Any change repaints the view and its children.
    /// </summary>
    private bool m_Draging;
    /// <summary>
    /// Set by OnDragEnter and cleared by OnDragLeave and OnDragDrop. DragOver and DragDrop reach
    /// the kernel only while it is set.
    /// </summary>
    protected bool m_DragingInside;

    /// <summary>
    /// Deferral helpers. Mouse events are queued for the double-click interval, selection changes
    /// are coalesced over 100 ms, and visibility changes are reported at once and again 50 ms
    /// later. Deleted and Dispose can set these fields to null, so SelectionChanged and
    /// VisibilityChanged check them before use.
    /// </summary>
    private MouseTimerData m_MouseTimer;
    private VisibilityTimerData m_VisibilityTimer;
    private SelectionTimerData m_SelectionTimer;

    private EsCommandProcessor m_CommandProcessor;
    private HostElement m_HostElement;
    /// <summary>
    /// Copy of the last fully drawn visible area. DoPaint shows it when the kernel's DoDraw returns
    /// false.
    /// </summary>
    private TempImage m_TempImage;
    /// <summary>
    /// Makes Dispose run only once, and stops PreventReentrance and Predispose from working on a
    /// torn-down view.
    /// </summary>
    private bool m_Disposed;
    /// <summary>
    /// Marks a view without a visible frame. For such a view SetSize takes the requested size as
    /// is, and VisibilityChanged and SaveLastImage return at once.
    /// </summary>
    protected bool m_Hidden;
    protected IPropertyContainer m_PropertyContainer;
    /// <summary>
    /// Cursor created from a resource stream by LoadCursor. The view owns it and disposes it
    /// whenever another cursor is set and in Dispose.
    /// </summary>
    private Cursor m_LoadedCursor;
    protected ToolBarPropertyContainer m_ToolBarProperties;
    private LocalSelectionProvider m_LocalSelection;
    private bool m_ReadOnly;
    private bool m_Online;
    private EsVariableTooltipFactory m_VariableTooltipFactory;
    /// <summary>
    /// Item behind the current online-value tooltip. ShowOnlineValue replaces it, and
    /// HideOnlineValue clears it only when given this same object.
    /// </summary>
    private IEsVariableTooltipItem m_VarTooltipItem;

    /// <summary>
    /// Location of the last context-menu request in unzoomed view coordinates. Every mouse down and
    /// double click reset it to (-1, -1).
    /// </summary>
    protected Point m_ContextMenuLocation;
    /// <summary>
    /// One WinForms timer per ReentranceFlag, created on first use by PreventReentrance and reused
    /// afterwards. Dispose disposes the timers and sets the dictionary to null.
    /// </summary>
    private Dictionary<ReentranceFlag, Timer> m_Timers;
    private ICommonObjectIdService m_IdService;
    /// <summary>
    /// Cursor kind last requested through SetCursor, returned by GetCursor even when loading its
    /// resource failed.
    /// </summary>
    private EsCursors m_ActCursor;
    private IUndoManager m_UndoManager;
    private UserHelpPresenter m_UserHelpPresenter;

    /// <summary>
    /// View-specific behaviour that each concrete view supplies: the edited object, find and
    /// replace, printing, command handling, background image and context-menu name.
    /// </summary>
    public abstract object EditObject { get; }
    protected abstract ViewDescription GetViewDescription();
    protected abstract string GetViewName();
    public abstract float CheckZoomFactor(float zoomFactor);
    public abstract string GetResourceName();
    public abstract void Find(string FindText, SearchDirection SearchDirection, SearchScope SearchScope, bool MatchCase, bool FindInHiddenTexts, String TypeText);
    public abstract void FindNext();
    public abstract void Replace(string FindText, SearchDirection SearchDirection, SearchScope SearchScope, bool MatchCase, bool FindInHiddenTexts, String TypeText, string ReplaceWithText);
    public abstract void ReplaceAll(string FindText, SearchDirection SearchDirection, SearchScope SearchScope, bool MatchCase, bool FindInHiddenTexts, String TypeText, string ReplaceWithText);
    public abstract void Print(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, string caption);
    public abstract Rectangle GetPageRect(int page);
    public abstract CommandResult ExecuteCommand(ICommand command);
    public abstract bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI);
    public abstract bool IsResponsible(ICommand command);
    public abstract TargetUndoBehavior GetUndoBehavior(ICommand command);
    public abstract void GetDescription(ICommand command, ref MultiLanguageString simpleDescription, ref MultiLanguageString detailedDescription, ref MultiLanguageString tooltipText);
    protected abstract Image GetBackGroundImage(out float imageGamma);
    protected abstract string GetContextMenuName();

    public LocalSelectionProvider LocalSelectionProvider
    {
      get
      {
        return m_LocalSelection;
      }
    }

    public EsCommandProcessor CommandProcessor
    {
      get
      {
        return m_CommandProcessor;
      }
    }

    public ITipInfoProvider TipInfoProvider
    {
      get
      {
        return m_TipInfoProvider;
      }
    }

    public MultiLanguageString CaptionText
    {
      get
      {
        return m_Caption;
      }
    }

    public IClipboardService ClipboardService
    {
      get
      {
        return m_ClipboardService;
      }
    }

    public IWorkingContext WorkingContext
    {
      get
      {
        return m_WorkingContext;
      }
    }

    /// <summary>
    /// Null until the host element is found, or when its container is not an EsEditor. Several
    /// methods below, such as GetParentSize, UpdateToolbar, SetZoom and SetControlIndex, use it
    /// without a check.
    /// </summary>
    public EsEditor ParentEditor
    {
      get
      {
        return ParentHost != null ? ParentHost.ParentContainer as EsEditor : null;
      }
    }

    /// <summary>
    /// Looks up the host element on first access and, if it is found, turns on auto-connected
    /// tooltips and subscribes to its scroll and tooltip events. A failed lookup leaves the field
    /// null, so the next access tries again.
    /// </summary>
    public HostElement ParentHost
    {
      get
      {
        if (m_HostElement == null)
        {
          m_HostElement = FindHostElement();
          if (m_HostElement != null)
          {
            m_HostElement.EnableAutoConnectToolTip = true;
            m_HostElement.Scroll += EsEditorView_Scroll;
            m_HostElement.ToolTipInfoRequest += OnToolTipInfoRequest;
          }
        }
        return m_HostElement;
      }
    }

    /// <summary>
    /// Stores the kernel and subscribes to its feedback event. DisposeEditorKernel removes the
    /// subscription, disposes the kernel and nulls the field.
    /// </summary>
    protected void SetEditorKernel(IEditorKernelBase editor)
    {
      m_Editor = editor;
      m_Editor.FeedbackAvailable += Editor_FeedbackAvailable;
    }

    protected void DisposeEditorKernel()
    {
      if (m_Editor != null)
      {
        m_Editor.FeedbackAvailable -= Editor_FeedbackAvailable;
        m_Editor.Dispose();
        m_Editor = null;
      }
    }

    /// <summary>
    /// The setter repaints only when the value actually changes, so setting the same value again
    /// does nothing.
    /// </summary>
    public bool Draging
    {
      get
      {
        return m_Draging;
      }
      set
      {
        if (value != m_Draging)
        { 
          m_Draging = value;
          Invalidate(true);
        }
      }
    }

    /// <summary>
    /// Focus comes from the hosting container, which reports true when it or any child holds focus.
    /// Before the host is found the result is false.
    /// </summary>
    public override bool Focused
    {
      get
      {
        return ParentHost != null ? ParentHost.ContainsFocus : false;
      }
    }

    public IPropertyContainer PropertyContainer
    {
      get
      {
        return m_PropertyContainer;
      }
    }

    public bool ReadOnly
    {
      get
      {
        return m_ReadOnly;
      }
    }

    public bool Online
    {
      get
      {
        return m_Online;
      }
    }

    /// <summary>
    /// Creates what the view needs before Init: the command processor, the clipboard, undo-manager
    /// and object-id services loaded from the working context, the tip and error providers, and the
    /// three timer helpers. It subscribes to the parent's online changes, its own ParentChanged and
    /// MouseWheel events, and the undo manager's DataChangesExecuted, and Dispose removes all of
    /// these. m_UndoManager is dereferenced at the end, so that load must succeed.
    /// </summary>
    public EsEditorView(EsEditor parent, IWorkingContext context, bool hidden)
    {
      m_ReadOnly = false;
      m_Online = false;
      m_Disposed = false;
      m_Hidden = hidden;

      m_TempImage = new TempImage();
      m_HostElement = null;

      m_WorkingContext = context;
      m_ActCursor = EsCursors.Arrow;

      m_Timers = new Dictionary<ReentranceFlag, Timer>();

      m_CommandProcessor = new EsCommandProcessor(m_WorkingContext, parent);

      m_ClipboardService = m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.ClipboardService.Clipboard") as IClipboardService;
      m_TipInfoProvider = TipInfoProviderFactory.Create();
      m_ErrorProvider = new ErrorProvider();

      m_Caption = (MultiLanguageString)"";
      m_InputControl = null;

      m_MouseTimer = new MouseTimerData(this);
      m_VisibilityTimer = new VisibilityTimerData(this);
      m_SelectionTimer = new SelectionTimerData(this);

      this.ToolTipAreas = new List<Rectangle>();

      m_LoadedCursor = null;
      m_LocalSelection = new LocalSelectionProvider();

      m_VariableTooltipFactory = null;
      m_VarTooltipItem = null;
      m_ContextMenuLocation = new Point(-1, -1);
      m_IdService = WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommonObjectIdService")
        as ICommonObjectIdService;

      m_UndoManager = WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.UndoManager")
        as IUndoManager;

      m_UserHelpPresenter = new UserHelpPresenter();

      if (parent != null)
      {
        parent.OnlineChanged += OnlineChanged;
      }

      this.ParentChanged += EsEditorView_ParentChanged;
      this.MouseWheel += EsEditorView_MouseWheel;

      m_UndoManager.DataChangesExecuted += UndoExecuted;
    }

    /// <summary>
    /// Receives the chart logic after construction and allows drops, so the drag handlers below are
    /// raised. Derived views extend it.
    /// </summary>
    public virtual void Init(IChartLogic chartLogic, Object openArgument)
    {
      m_ChartLogic = chartLogic;

      AllowDrop = true;
    }

    public virtual void Initialized()
    {
    }

    /// <summary>
    /// Releases the open input control and the online tooltip ahead of Dispose. It returns false
    /// once the view is disposed, so a caller can skip its own teardown.
    /// </summary>
    protected bool Predispose()
    {
      // Handle dispose forbidden scenario here, otherwise the dispose method continues to run and error occurrs.
      if (m_Disposed)
        return false;

      if (m_InputControl != null)
      {
        m_InputControl.Dispose();
        m_InputControl = null;
      }

      if (m_VarTooltipItem != null)
      {
        m_VarTooltipItem.Dispose();
        m_VarTooltipItem = null;
      }

      return true;
    }

    /// <summary>
    /// Guarded by m_Disposed. It disposes the timers, tooltip factory, kernel, cursor, selection
    /// and temp image. It removes the handlers added in the constructor, in ParentHost and in
    /// EsEditorView_ParentChanged, and unregisters the tip and error providers, before calling the
    /// base.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (m_Disposed)
        return;
      m_Disposed = true;

      foreach (Timer timer in m_Timers.Values)
      {
        timer.Dispose();
      }

      // PreventReentrance checks m_Disposed before it reads m_Timers, so it never reaches this
      // null.
      m_Timers = null;
      if (m_VariableTooltipFactory != null)
        m_VariableTooltipFactory.Dispose();
      m_VariableTooltipFactory = null;

      if (ParentEditor != null)
      {
        ParentEditor.OnlineChanged -= OnlineChanged;
      }

      DisposeEditorKernel();

      if (m_LoadedCursor != null)
      {
        m_LoadedCursor.Dispose();
      }

      if (m_LocalSelection != null)
      {
        m_LocalSelection.Dispose();
      }

      if (m_TempImage != null)
      {
        m_TempImage.Dispose();
      }

      this.ParentChanged -= EsEditorView_ParentChanged;
      this.MouseWheel -= EsEditorView_MouseWheel;

      m_UndoManager.DataChangesExecuted -= UndoExecuted;
      if (Parent != null)
      {
        Parent.SizeChanged -= Parent_SizeChanged;
      }
      if (m_HostElement != null)
      {
        m_HostElement.Scroll -= EsEditorView_Scroll;
        m_HostElement.ToolTipInfoRequest -= OnToolTipInfoRequest;
      }
      if (ParentEditor != null)
      {
        ParentEditor.SizeChanged -= EsEditorView_SizeChanged;
      }

      if (m_VisibilityTimer != null)
      {
        m_VisibilityTimer.Dispose();
        m_VisibilityTimer = null;
      }

      if (m_MouseTimer != null)
      {
        m_MouseTimer.Dispose();
        m_MouseTimer = null;
      }

      if (m_SelectionTimer != null)
      {
        m_SelectionTimer.Dispose();
        m_SelectionTimer = null;
      }

      if (m_TipInfoProvider != null)
      {
        m_TipInfoProvider.Unregister(m_ErrorProvider);
        m_TipInfoProvider.Unregister(m_HostElement);
        if (m_TipInfoProvider is IDisposable)
        {
          ((IDisposable)m_TipInfoProvider).Dispose();
        }
        m_TipInfoProvider = null;
      }
      if (m_ErrorProvider != null)
      {
        m_ErrorProvider.Dispose();
        m_ErrorProvider = null;
      }

      // Removes the registration made in EsEditorView_ParentChanged.
      ErrorProvider.UnRegisterErrorProvider(ParentEditor);

      base.Dispose(disposing);
    }

    #region ILocationNavigator Members

    /// <summary>
    /// Navigation is always reported as possible, but Goto does nothing. The Changed accessors
    /// ignore subscribers, so that event is never raised.
    /// </summary>
    bool ILocationNavigator.CanGoto(IWorkingContext workingContext)
    {
      return true;
    }

    event EventHandler ILocationNavigator.Changed
    {
      add { }
      remove { }
    }

    void ILocationNavigator.Goto(IWorkingContext workingContext, IMessageCell message)
    {
    }

    MultiLanguageString ILocationNavigator.LocationText
    {
      get { return m_Caption; }
    }

    /// <summary>
    /// Reports this view as smaller than any obj, including itself.
    /// </summary>
    int IComparable.CompareTo(Object obj)
    {
      return -1;
    }

    #endregion

    #region IEsInputControlParent Members

    /// <summary>
    /// Input controls are placed on the host's container. ParentHost is dereferenced without a null
    /// check here.
    /// </summary>
    Control IEsInputControlParent.Control
    {
      get { return ParentHost.ParentContainer; }
    }

    /// <summary>
    /// First disposes any cursor loaded from a resource, then records the requested kind. Insert
    /// and connection kinds load a cursor resource next to the editor type that owns it into
    /// m_LoadedCursor. All other kinds use stock WinForms cursors, and InsertText gets the same
    /// cross cursor as Cross. An unlisted value leaves the displayed cursor unchanged but still
    /// updates m_ActCursor.
    /// </summary>
    public void SetCursor(EsCursors cursor)
    {
      if (m_LoadedCursor != null)
      {
        m_LoadedCursor.Dispose();
        m_LoadedCursor = null;
      }
      m_ActCursor = cursor;
      switch (m_ActCursor)
      {
        case EsCursors.SfcSequence:
          LoadCursor(typeof(SfcEditor), "CursorInsertSequence");
          Cursor = m_LoadedCursor;
          break;
        case EsCursors.AlternativeBranch:
          LoadCursor(typeof(SfcEditor), "CursorInsertAlternative");
          Cursor = m_LoadedCursor;
          break;
        case EsCursors.SimultaneousBranch:
          LoadCursor(typeof(SfcEditor), "CursorInsertSimultaneous");
          Cursor = m_LoadedCursor;
          break;
        case EsCursors.Jump:
          LoadCursor(typeof(SfcEditor), "CursorInsertJump");
          Cursor = m_LoadedCursor;
          break;
        case EsCursors.Loop:
          LoadCursor(typeof(SfcEditor), "CursorInsertLoop");
          Cursor = m_LoadedCursor;
          break;
        case EsCursors.InsertChart:
          LoadCursor(typeof(EsEditorView), "CursorInsertChart");
          Cursor = m_LoadedCursor;
          break;
        case EsCursors.Connection:
          LoadCursor(typeof(CfcEditor), "CursorConnection");
          Cursor = m_LoadedCursor;
          break;
        case EsCursors.ActiveConnection:
          LoadCursor(typeof(CfcEditor), "CursorActiveConnection");
          Cursor = m_LoadedCursor;
          break;
        case EsCursors.InsertText:
          Cursor = Cursors.Cross;
          break;
        case EsCursors.Arrow:
          Cursor = Cursors.Arrow;
          break;
        case EsCursors.Cross:
          Cursor = Cursors.Cross;
          break;
        case EsCursors.IBeam:
          Cursor = Cursors.IBeam;
          break;
        case EsCursors.No:
          Cursor = Cursors.No;
          break;
        case EsCursors.SizeAll:
          Cursor = Cursors.SizeAll;
          break;
        case EsCursors.SizeNS:
          Cursor = Cursors.SizeNS;
          break;
        case EsCursors.SizeWE:
          Cursor = Cursors.SizeWE;
          break;
        case EsCursors.Wait:
          Cursor = Cursors.WaitCursor;
          break;
        default:
          break;
      }
    }

    public EsCursors GetCursor()
    {
      return m_ActCursor;
    }

    public Size GetParentSize()
    {
      return ParentEditor.Size;
    }

    public Size GetSize()
    {
      return Size;
    }

    /// <summary>
    /// A visible view is never smaller than the parent's client area, and the host's scroll range
    /// follows the new size. For example, a request of 300x2000 in an 800x600 parent gives
    /// 800x2000. A hidden view takes the size as given.
    /// </summary>
    public void SetSize(Size size)
    {
      if (!m_Hidden)
      {
        Size s = new Size(Math.Max(size.Width, Parent.ClientRectangle.Width), Math.Max(size.Height, Parent.ClientRectangle.Height));
        Size = s;
        ParentHost.AutoScrollMinSize = Size;
      }
      else
      {
        Size = size;
      }
    }

    public void Refresh()
    {
      if (ParentEditor != null)
      {
        ParentEditor.Refresh();
      }
    }

    /// <summary>
    /// Returns an empty size when the zoomed font size, truncated to int, falls below the minimum.
    /// For example, size 8 at zoom 0.5 gives 4, so with MinSize 5 the text measures 0x0. Otherwise
    /// it measures the text with TextRenderer using the unzoomed font size.
    /// </summary>
    public SizeF GetTextSize(string text, CommonGlobals.FontInformation fontInformation)
    {
      int actFontSize = (int)(fontInformation.Size * GetZoom());
      if (actFontSize < fontInformation.MinSize)
      {
        return new Size();
      }

      using (Font font = new Font(fontInformation.Name, fontInformation.Size, fontInformation.FontStyle))
      {
        Size textSize = TextRenderer.MeasureText(text, font);
        return (SizeF)textSize;
      }
    }

    /// <summary>
    /// Anything that is not a WinForms control is ignored.
    /// </summary>
    public void SetControlIndex(Object ctrl, int index)
    {
      Control control = ctrl as Control;
      if (control != null)
      {
        ParentEditor.Controls.SetChildIndex(control, index);
      }
    }

    /// <summary>
    /// Creates one ResizeControl per parameter entry, in input order. Each control is bound to this
    /// view and the resizeable object and is initialised at its entry's location.
    /// </summary>
    public IList<IResizeControl> GetResizeControls(IEditorKernelBase editor, IResizeableObject resizeable, IList<ResizeControlParams> resizeControlParams)
    {
      List<IResizeControl> resizeControlList = new List<IResizeControl>();
      foreach (var control in resizeControlParams)
      {
        ResizeControl resizeControl = new ResizeControl(this, control.Position, resizeable, control.Index);
        resizeControl.Init(control.Location);
        resizeControlList.Add(resizeControl);
      }

      return resizeControlList;
    }

    /// <summary>
    /// True only once the host has been found and the element has a parent. Unlike ParentHost, it
    /// does not start the host lookup.
    /// </summary>
    public bool IsFrameVisible()
    {
      return ((m_HostElement != null) && (Parent != null));
    }

    public bool IsVisible()
    {
      return Visible;
    }

    /// <summary>
    /// AutoScrollPosition is negative when scrolled, so negating it gives the view coordinate of
    /// the top-left visible point. For example, scrolled to (-150, -40) with an 800x600 client
    /// area, the result is (150, 40, 800, 600). m_HostElement is read directly, so the host must
    /// already be found.
    /// </summary>
    public RectangleF GetVisibleRect()
    {
      RectangleF rect = new RectangleF(-m_HostElement.AutoScrollPosition.X,
                                      -m_HostElement.AutoScrollPosition.Y,
                                      Parent.ClientRectangle.Width,
                                      Parent.ClientRectangle.Height);
      return rect;
    }

    public void UpdateToolbar()
    {
      ParentEditor.UpdateToolbar();
    }

    /// <summary>
    /// Closes any open input control first. A single object takes its adapter from its own
    /// container, while several objects share a CollectionPropertyAdapter; in both cases the first
    /// object's container is passed on. The method returns null when the first entry is not an EL
    /// with a container, or when the adapter is missing or read-only. logObjects must hold at least
    /// one entry.
    /// </summary>
    IEsInputControl IAdapterBase.GetInputControl(ControlType type, string attribute, IReadOnlyList<IEL> logObjects, EsInputControlStyle style, string dropDownHeader)
    {
      ObjectPickerPropertyContainer pickerContainer = null;
      if (m_InputControl != null)
      {
        m_InputControl.Close(true, false);
      }

      EL elObj = logObjects[0] as EL;
      var container = elObj != null ? elObj.PropertyContainer : null;
      if (container == null)
        return null;

      IPropertyAdapter adapter = logObjects.Count != 1 ? new CollectionPropertyAdapter(logObjects, attribute) : container[attribute];

      if (adapter == null || adapter.ReadOnly)
      {
        return null;
      }

      // A combo box needs a type converter with standard values, and an object picker needs its
      // container to yield an ObjectPickerPropertyAdapter. Otherwise both fall back to a plain
      // edit box.
      if (type == ControlType.ComboBox)
      {
        if (adapter.TypeConverter == null || !adapter.TypeConverter.GetStandardValuesSupported())
        {
          type = ControlType.EditBox;
        }
      }
      else if (type == ControlType.ObjectPicker)
      {
        pickerContainer = new ObjectPickerPropertyContainer(adapter, WorkingContext);
        IPropertyAdapter pickerAdapter = pickerContainer[adapter.PropertyName];
        if ((pickerContainer == null) || (pickerAdapter == null) || !(pickerAdapter is ObjectPickerPropertyAdapter))
        {
          type = ControlType.EditBox;
        }
      }

      return CreateInputControl(type, container, pickerContainer, adapter, elObj, style, dropDownHeader);
    }

    public Point GetMousePosition()
    {
      return PointToClient(Cursor.Position);
    }

    public Point GetScrollPosition()
    {
      return ParentHost.AutoScrollPosition;
    }

    /// <summary>
    /// After moving the scroll position, it reports the new visible area through VisibilityChanged
    /// and repaints the parent editor.
    /// </summary>
    public void SetScrollPosition(Point position)
    {
      ParentHost.AutoScrollPosition = position;
      VisibilityChanged(true, true);
      Refresh();
    }

    #endregion

    #region IEditorLogic Members

    internal void ClearSelection()
    {
      m_Editor.ClearSelection();
    }

    /// <summary>
    /// Defers the update. The selection timer keeps only the latest list and passes it to
    /// SelectionChangedDelayed 100 ms after the last call. Nothing happens once the timer has been
    /// disposed.
    /// </summary>
    public void SelectionChanged(List<IEL> els, List<String> ids, bool updateLocalSelection)
    {
      if (m_SelectionTimer != null)
      {
        m_SelectionTimer.Start(els, updateLocalSelection);
      }
    }

    /// <summary>
    /// Touches the local selection only when updateLocalSelection is set. A single element whose
    /// selection object already is the single primary selection, by reference or by Equals, returns
    /// early, so an unchanged selection causes no clear and re-add. Otherwise the selection is
    /// rebuilt from every non-null element, and the first one becomes primary. An empty or all-null
    /// list leaves the primary selection null.
    /// </summary>
    internal void SelectionChangedDelayed(List<IEL> list, bool updateLocalSelection)
    {
      Object primaryObject = null;
      if (updateLocalSelection)
      {
        if (m_LocalSelection.Count == list.Count && list.Count == 1)
        {
          Object obj = list[0].GetSelectionObject();
          if (m_LocalSelection.PrimarySelection == obj)
            return;

          if (m_LocalSelection.PrimarySelection.Equals(obj))
            return;
        }
        m_LocalSelection.Clear();
        foreach (IEL el in list)
        {
          if (el != null)
          {
            m_LocalSelection.Add(el.GetSelectionObject());
            if (primaryObject == null)
            {
              primaryObject = el.GetSelectionObject();
            }
          }
        }
        m_LocalSelection.PrimarySelection = primaryObject;
      }
    }

    /// <summary>
    /// Collects the selection objects of all elements into one Common.Delete command and sends it
    /// once.
    /// </summary>
    public void DeleteObjects(List<IEL> objsToDelete)
    {
      ICommand newCmd = CommandProcessor.CreateCommand("Common.Delete");
      foreach (IEL el in objsToDelete)
      {
        CommandProcessor.AddCommandObject(newCmd, el.GetSelectionObject());
      }
      CommandProcessor.SendCommand(newCmd);
    }

    /// <summary>
    /// Open, OpenTarget and GotoConnectionTarget each send a command with exactly one object. The
    /// handler registered for that command id does the work.
    /// </summary>
    public void Open(Object obj)
    {
      ICommand newCmd = CommandProcessor.CreateCommand("Application.EditObject", 1);
      newCmd.CommandObjects.Add(obj);
      CommandProcessor.SendCommand(newCmd);
    }

    public void OpenTarget(Object obj)
    {
      ICommand newCmd = CommandProcessor.CreateCommand("FunctionCharts.OpenTarget", 1);
      newCmd.CommandObjects.Add(obj);
      CommandProcessor.SendCommand(newCmd);
    }
    public void GotoConnectionTarget(Object connector)
    {
      ICommand newCmd = CommandProcessor.CreateCommand("FunctionCharts.GotoConnectionTarget", 1);
      newCmd.CommandObjects.Add(connector);
      CommandProcessor.SendCommand(newCmd);
    }

    public virtual void Goto(object obj)
    {
    }

    #endregion

    #region Clipboard / DragDrop

    /// <summary>
    /// By default the view offers nothing to copy or drag and reports no effect. Derived views
    /// override this.
    /// </summary>
    public virtual bool GetClipboardObject(List<IEL> selectedObjects, out IDataObject dataObject, out DragDropEffects effects, Keys keys)
    {
      effects = DragDropEffects.None;
      dataObject = null;
      return false;
    }

    /// <summary>
    /// A null data object gives no effect.
    /// </summary>
    public virtual DragDropEffects DoDragDrop(IDataObject data, DragDropEffects allowedEffects)
    {
      if (data == null)
      {
        return DragDropEffects.None;
      }

      // MS-Windows cannot find the drag source if the drag source are uncommitted objects.
      return DoDragDrop(data as Object, allowedEffects);
    }

    public virtual void SetDragOperation(CommonGlobals.DragOperation operation)
    {
    }

    public virtual DragDropEffects GetPasteEffects(IEL obj, ExtendedDragEventArgs e)
    {
      return DragDropEffects.None;
    }

    public virtual void Paste(IEL obj, ExtendedDragEventArgs e)
    {
    }

    /// <summary>
    /// Calls must come in pairs, because two activations subscribe the handler twice and the kernel
    /// would then be asked twice per query.
    /// </summary>
    public void RequestQueryContinueDrag(bool activate)
    {
      if (activate)
      {
        this.QueryContinueDrag += DoQueryContinueDrag;
      }
      else
      {
        this.QueryContinueDrag -= DoQueryContinueDrag;
      }
    }

    #endregion

    #region Context Menu

    /// <summary>
    /// Does nothing for an empty object list, or when the view supplies no menu name. The location
    /// is kept unzoomed in m_ContextMenuLocation and multiplied by the zoom only for the screen
    /// position; for example, (100, 50) at zoom 1.5 becomes client point (150, 75). The menu is
    /// shown only if pruning leaves at least one enabled entry.
    /// </summary>
    public void ShowContextMenu(Point location, IList list)
    {
      IContextMenu eslContextMenu;

      if (list.Count == 0)
      {
        return;
      }

      m_ContextMenuLocation = location;

      ContextMenuEventArgs contextMenuArgs = new ContextMenuEventArgs();
      contextMenuArgs.Location = this.PointToScreen(new Point((int)(location.X * m_Editor.GetZoom()), (int)(location.Y * m_Editor.GetZoom())));

      ContextMenuHelper.InitializeContextMenu();

      string contextMenuName = GetContextMenuName();
      if ((contextMenuName == null) || (contextMenuName.Length == 0))
      {
        return;
      }

      IMenuService menuService = m_WorkingContext.DlcManager.Load("Siemens.Automation.FrameApplication.Menu.MenuService") as IMenuService;
      eslContextMenu = menuService.CreateContextMenu(contextMenuName, list, new NameObjectCollection());

      bool hasEntries;
      RemoveDisabledItems(eslContextMenu, list, out hasEntries);
      if (hasEntries)
      {
        contextMenuArgs.PEControl = ParentEditor;
        contextMenuArgs.ContextMenu = eslContextMenu;
        ContextMenuHelper.ShowContextMenu(contextMenuArgs);
      }
    }

    #endregion

    #region Online

    /// <summary>
    /// These three methods edit the ToolTipAreas list created in the constructor.
    /// </summary>
    public void ClearToolTipAreas()
    {
      this.ToolTipAreas.Clear();
    }

    public void AddRangeToToolTipAreas(IList<Rectangle> rects)
    {
      this.ToolTipAreas.AddRange(rects);
    }

    public void RemoveToolTipArea(Rectangle rect)
    {
      this.ToolTipAreas.Remove(rect);
    }

    /// <summary>
    /// Disposes the previous tooltip item, then asks the element, which must implement
    /// IServiceProvider, for a variable tooltip item. The tooltip is anchored at the cursor's x
    /// position and one pixel above the bottom of the element's screen rectangle. It returns the
    /// item, or null when the element offers none; that value is what HideOnlineValue expects back.
    /// </summary>
    public Object ShowOnlineValue(IEL logObject, Rectangle screenRectangle)
    {
      if (m_VarTooltipItem != null)
      {
        m_VarTooltipItem.Dispose();
      }

      m_VarTooltipItem = ((IServiceProvider)logObject).GetService(typeof(IEsVariableTooltipItem)) as IEsVariableTooltipItem;
      if (m_VarTooltipItem != null)
      {
        Point cursorPoint = Cursor.Position;

        screenRectangle = this.RectangleToScreen(screenRectangle);
        cursorPoint.Y = screenRectangle.Bottom - 1;

        if (m_VariableTooltipFactory == null)
        {
          m_VariableTooltipFactory = new EsVariableTooltipFactory(ParentEditor);
        }

        m_VariableTooltipFactory.CreateVariableTooltip(screenRectangle, cursorPoint, m_VarTooltipItem, true, -1);
      }

      return m_VarTooltipItem;
    }

    /// <summary>
    /// Stale objects are ignored. Only the item returned by the latest ShowOnlineValue is disposed.
    /// </summary>
    public void HideOnlineValue(Object adapterObj)
    {
      if (adapterObj == m_VarTooltipItem)
      {
        ((IDisposable)m_VarTooltipItem).Dispose();
        m_VarTooltipItem = null;
      }
    }

    #endregion

    /// <summary>
    /// Sends a single command holding all objects, with its capacity sized up front to the array
    /// length.
    /// </summary>
    public void Execute(Object[] blObjects, string commandId)
    {
      ICommand newCmd = CommandProcessor.CreateCommand(commandId, blObjects.Length);
      foreach (Object obj in blObjects)
      {
        CommandProcessor.AddCommandObject(newCmd, obj);
      }
      CommandProcessor.SendCommand(newCmd);
    }

    public void InvalidateView()
    {
      Invalidate(true);
    }

    public void InvalidateView(Rectangle rect, bool invalidateChildren)
    {
      Invalidate(rect, invalidateChildren);
    }

    /// <summary>
    /// Debounces callbacks per flag. With an interval of 0, which the base gives every flag except
    /// Resize, the callback runs at once. Otherwise the flag's timer restarts with the newest
    /// callback and object, so only the last call in a burst runs. For example, three Resize calls
    /// 30 ms apart fire once, 100 ms after the third.
    /// </summary>
    public void PreventReentrance(ReentranceFlag flag, ReentranceCallback callback, Object obj)
    {
      Timer timer;
      ReentranceTimerData timerData = new ReentranceTimerData();
      int timerInterval = GetReentranceTimerInterval(flag);

      if (m_Disposed)
      {
        return;
      }

      if (timerInterval == 0)
      {
        callback(obj);
        return;
      }

      timerData.Callback = callback;
      timerData.Object = obj;

      if (m_Timers.TryGetValue(flag, out timer))
      {
        timer.Stop();
      }
      else
      {
        timer = new Timer();
        timer.Interval = timerInterval;
        timer.Tick += ReentranceTimerTick;
        m_Timers.Add(flag, timer);
      }
      timer.Tag = timerData;
      timer.Start();
    }

    /// <summary>
    /// Stops the timer first, so each burst runs its callback once. The callback is skipped when
    /// the kernel has already been released.
    /// </summary>
    private void ReentranceTimerTick(object sender, EventArgs e)
    {
      Timer timer = sender as Timer;
      timer.Stop();

      if (m_Editor == null)
      {
        return;
      }

      ReentranceTimerData data = (ReentranceTimerData)timer.Tag;
      data.Callback(data.Object);
    }

    /// <summary>
    /// Delay in milliseconds for each flag. Derived views can give other flags a delay.
    /// </summary>
    protected virtual int GetReentranceTimerInterval(ReentranceFlag flag)
    {
      switch (flag)
      {
        case ReentranceFlag.Resize:
          return 100;
        default:
          return 0;
      }
    }

    public virtual object GetObject(string attribute)
    {
      return WorkingContext.DlcManager.Load(attribute);
    }

    public IImageObject CreateImageFromFile(FileInfo fileInfo)
    {
      return new DotNetImage(fileInfo);
    }

    /// <summary>
    /// Opens the package in the file's directory and returns a stream for the XML entry whose name
    /// matches the file name, ignoring case. For example, dir\Chart.XML looks for chart.xml. It
    /// returns null when no entry matches. fileName must contain a directory part, and the stream
    /// is released through DisposeXmlStream.
    /// </summary>
    public Stream GetXmlStream(string fileName)
    {
      var projectPath = Path.GetDirectoryName(fileName);
      var containerFileName = fileName.Substring(projectPath.Length + 1).ToLower(CultureInfo.InvariantCulture);
      using (IPackagingService xmlPackage = PackagingAccess.Open(projectPath))
      {
        var files = xmlPackage.GetFiles("*.xml");
        foreach (var file in files)
        {
          if (file.ToLower(CultureInfo.InvariantCulture) == containerFileName)
          {
            return xmlPackage.OpenStream(file);
          }
        }
      }
      return null;
    }

    public void DisposeXmlStream(Stream stream)
    {
      stream.Dispose();
    }

    /// <summary>
    /// Groups everything the operation does into one multi-command. A false result, or a
    /// RecoverableException (which is swallowed and leaves the result false), passes true as
    /// EndMultiCommand's second argument. Other exceptions propagate after the finally block has
    /// closed the multi-command.
    /// </summary>
    public bool ExecuteMultiCommand(string name, Func<bool> operation)
    {
      ICommand multiCommand = m_CommandProcessor.StartMultiCommand(name, typeof(EsEditorView));
      bool result = false;
      try
      {
        result = operation();
      }
      catch (RecoverableException)
      {
      }
      finally
      {
        m_CommandProcessor.EndMultiCommand(multiCommand, !result);
      }
      return result;
    }

    /// <summary>
    /// Maps the editor level to a message class, and any level not listed becomes Hint. The text is
    /// logged directly to the feedback service's default context, and the resulting cell is added
    /// to its active message list.
    /// </summary>
    public void LogMessage(string message, EditorErrorIds.ErrorLevel errorLevel, EditorErrorIds.Editor editor)
    {
      IFeedbackService feedbackService = Tools.LoadFeedbackService(WorkingContext);
      MessageClass messageClass;
      switch (errorLevel)
      {
        case EditorErrorIds.ErrorLevel.NoError:
          messageClass = MessageClass.Notification;
          break;
        case EditorErrorIds.ErrorLevel.Warning:
          messageClass = MessageClass.Warning;
          break;
        case EditorErrorIds.ErrorLevel.Error:
          messageClass = MessageClass.Error;
          break;
        default:
          messageClass = MessageClass.Hint;
          break;
      }

      MultiLanguageString text = new MultiLanguageString(message);     
      IMessageCell messageCell = feedbackService.DefaultContext.LogDirect(messageClass, 1210, 1001, text, null, false);
      feedbackService.DefaultContext.ActiveMessageList.Add(messageCell);
    }

    /// <summary>
    /// Returns the object's common id in GUID format as a string.
    /// </summary>
    public string GetReferenceFromObject(object obj)
    {
      return m_IdService.GetCommonObjectId(obj, CommonObjectIdFormat.Guid).ToString();
    }

    #region IComplgElement Members

    IEsCommandProcessor IELEditor.CommandProcessor
    {
      get { return m_CommandProcessor; }
    }

    #endregion

    #region IMultiviewPresenter Members

    public virtual IEL GetEditorObject(IWiringEditorBase obj)
    {
      return null;
    }

    public virtual void RemoveCachedEditorObject(IWiringEditorBase obj)
    {
    }

    #endregion

    #region IDocumentationContentExtractor Members

    public virtual void GetContent(object contentProvidingObject, IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger)
    {
    }

    public virtual object[] GetSubstructure(object contentProvidingObject, IDocumentationAttributes documentationAttributes)
    {
      return null;
    }

    #endregion

    /// <summary>
    /// Looks up the resource first as a manifest resource of the type's assembly, then as an entry
    /// in the resources named after the type; that entry must be a byte array. When neither exists,
    /// m_LoadedCursor stays null. The stream is closed once the cursor has been built from it.
    /// </summary>
    public void LoadCursor(Type type, string resourceId)
    {
      if (m_LoadedCursor != null)
      {
        m_LoadedCursor.Dispose();
        m_LoadedCursor = null;
      }

      ResourceManager resManager = new ResourceManager(type);
      if (resManager != null)
      {
        Object obj;
        Stream stream = type.Module.Assembly.GetManifestResourceStream(resourceId);

        if (stream == null)
        {
          obj = resManager.GetObject(resourceId);
          if (obj != null)
          {
            stream = new MemoryStream(obj as byte[]);
          }
        }

        if (stream != null)
        {
          m_LoadedCursor = new Cursor(stream);
          stream.Close();
        }
      }
    }

    #region IClosable Member
    public virtual void Deleted()
    {
      // Object was moved to another place, so the last edit-box is not valid anymore
      if (m_InputControl != null)
      {
        m_InputControl.Dispose();
        m_InputControl = null;
      }

      // Also releases the visibility and mouse timers, so after this VisibilityChanged no longer
      // reaches the kernel.
      if (m_VisibilityTimer != null)
      {
        m_VisibilityTimer.Dispose();
        m_VisibilityTimer = null;
      }

      if (m_MouseTimer != null)
      {
        m_MouseTimer.Dispose();
        m_MouseTimer = null;
      }
    }

    /// <summary>
    /// Callback from the input control when it closes. The kernel is told first, then the reference
    /// is dropped without disposing the control here.
    /// </summary>
    public void InputControlClosed()
    {
      m_Editor.InputControlClosed();
      m_InputControl = null;
    }

    /// <summary>
    /// While an input control is open, obj must not be null.
    /// </summary>
    public bool IsEditing(Object obj)
    {
      if (m_InputControl == null)
      {
        return false;
      }
      return obj.Equals(m_InputControl.EditObject);
    }

    public void Closing()
    {
    }

    #endregion IClosable Member
    /// <summary>
    /// Keeps the host's scroll range equal to the view size, then lets the visibility timer report
    /// the visible area to the kernel. Hidden views skip both steps.
    /// </summary>
    public virtual void VisibilityChanged(bool updateState, bool visible)
    {
      if (m_Hidden)
      {
        return;
      }

      ParentHost.AutoScrollMinSize = Size;

      if (m_VisibilityTimer != null)
        m_VisibilityTimer.Start(updateState, visible);
    }

    public virtual void VisibilityChangedDelayed(bool updateState)
    {
      m_Editor.VisibilityRectChanged(updateState);
    }

    public virtual IClipboardTarget GetClipboardTarget()
    {
      return null;
    }

    /// <summary>
    /// Both overloads apply the zoom in the kernel, then pass the value the kernel reports back to
    /// the parent editor and the toolbar. m_ToolBarProperties must be set by the derived view
    /// before either is called.
    /// </summary>
    public virtual void SetZoom(float zoomFactor)
    {
      m_Editor.SetZoom(zoomFactor, false);
      ParentEditor.UpdateZoom(m_Editor.GetZoom());
      m_ToolBarProperties.ZoomChanged(m_Editor.GetZoom());
    }

    public virtual void SetZoom(FitZoomMode fit)
    {
      m_Editor.SetZoom(fit);
      ParentEditor.UpdateZoom(m_Editor.GetZoom());
      m_ToolBarProperties.ZoomChanged(m_Editor.GetZoom());
    }

    /// <summary>
    /// Without a kernel, GetZoomMode returns None and GetZoom returns 1.0, so callers can run
    /// before SetEditorKernel or after disposal.
    /// </summary>
    public FitZoomMode GetZoomMode()
    {
      if (m_Editor != null)
      {
        return m_Editor.GetZoomMode();
      }
      return FitZoomMode.None;
    }

    public float GetZoom()
    {
      if (m_Editor != null)
      {
        return m_Editor.GetZoom();
      }
      return 1.0f;
    }

    #region BirdEye

    public virtual void ShowBirdEye()
    {
      NavigationView n = new NavigationView(this);
      n.Show();
      n.SetLocation();
    }

    public virtual Image GetBirdEyeBitmap(Size size)
    {
      return DrawToBitmap(size, true);
    }

    /// <summary>
    /// Scales the whole view to the bitmap width on both axes. For example, a 2000-pixel-wide view
    /// drawn into a 200-wide bitmap uses scale 0.1, so any bitmap height beyond Height*0.1 stays
    /// uncovered. The clip is set in view coordinates, which the transform maps onto the bitmap.
    /// </summary>
    public virtual Image DrawToBitmap(Size size, bool drawBirdEye)
    {
      float scale = (float)size.Width / (float)Width;

      Bitmap bitmap = new Bitmap(size.Width, size.Height);
      Graphics graphics = Graphics.FromImage(bitmap);
      graphics.Transform = new System.Drawing.Drawing2D.Matrix(scale, 0, 0, scale, 0, 0);
      PaintEventArgs e = new PaintEventArgs(graphics, new Rectangle(0, 0, size.Width, size.Height));
      graphics.Clip = new Region(new Rectangle(0, 0, Width, Height));

      DrawImage(e, 1.0f, drawBirdEye);

      graphics.Dispose();

      return bitmap;
    }

    /// <summary>
    /// Renders only the given view rectangle at full scale. The translation moves its top-left
    /// corner to the bitmap origin, and the area is filled with the back colour first. For example,
    /// (500, 300, 200, 100) produces a 200x100 bitmap of that area.
    /// </summary>
    public Image DrawToBitmap(Rectangle rectangle, bool drawBirdEye)
    {
      Bitmap bitmap = new Bitmap(rectangle.Width, rectangle.Height);
      Graphics graphics = Graphics.FromImage(bitmap);
      graphics.TranslateTransform(-rectangle.X, -rectangle.Y);

      Brush brush = new SolidBrush(BackColor);
      graphics.FillRectangle(brush, rectangle);
      brush.Dispose();

      PaintEventArgs e = new PaintEventArgs(graphics, new Rectangle(0, 0, rectangle.Width, rectangle.Height));

      DrawImage(e, 1.0f, drawBirdEye);

      graphics.Dispose();

      return bitmap;
    }

    /// <summary>
    /// Switches the kernel's draw flags on only for this paint and resets them afterwards, so later
    /// screen paints draw normally.
    /// </summary>
    protected void DrawImage(PaintEventArgs e, float printFontScale, bool drawBirdEye)
    {
      m_Editor.SetDrawFlags(true, drawBirdEye);
      DoPaint(e, printFontScale);
      m_Editor.SetDrawFlags(false, false);
    }

    /// <summary>
    /// Captures the visible area, starting at the scroll offset with the editor's size, so
    /// DrawLastImage can show it again.
    /// </summary>
    public void SaveLastImage()
    {
      if (m_Hidden)
        return;

      Point scrollPos = new Point(-ParentHost.AutoScrollPosition.X, -ParentHost.AutoScrollPosition.Y);
      Size maxSize = ParentEditor.Size;
      m_TempImage.SetImage(this, new Rectangle(scrollPos, maxSize));
    }

    private void DrawLastImage(Graphics graphics)
    {
      m_TempImage.DrawImage(graphics, -ParentHost.AutoScrollPosition.X, -ParentHost.AutoScrollPosition.Y);
    }

    #endregion

    private void DoQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
    {
      e.Action = m_Editor.QueryContinueDrag(e.Action);
    }

    /// <summary>
    /// Maps the kernel's help item to a help link. An empty string means no help, and
    /// OnHelpRequested then leaves the event unhandled.
    /// </summary>
    protected virtual string GetHelpInfo()
    {
      switch (m_Editor.GetHelpItem())
      {
        case HelpItem.Overview:
          return "oh-hlp:CfcFCP/5000";
        case HelpItem.Text:
          return "oh-hlp:CfcFCP/5001";
        default :
          return "";
      }
    }

    /// <summary>
    /// With Shift alone held, shows user help for the primary selection if it is browsable.
    /// Otherwise, or when nothing browsable is selected, it falls back to context help. The event
    /// is marked handled only when some help was shown.
    /// </summary>
    internal void OnHelpRequested(HelpEventArgs hevent)
    {
      if (ModifierKeys == Keys.Shift)
      {
        IBrowsable browsable = EditorHelper.GetBrowsableForUserHelp(m_LocalSelection.PrimarySelection);
        if (browsable != null)
        {
          m_UserHelpPresenter.ShowUserHelp(browsable);
          hevent.Handled = true;
          return;
        }
      }

      string helpInfo = GetHelpInfo();
      if (helpInfo != null && helpInfo.Length > 0)
      {
        m_TipInfoProvider.ShowContextHelp(helpInfo);
        hevent.Handled = true;
      }
    }

    /// <summary>
    /// Marks the arrow keys and Delete as input keys, so they reach OnKeyDown instead of being
    /// treated as dialog keys.
    /// </summary>
    protected override bool IsInputKey(Keys keyData)
    {
      switch (keyData)
      {
        case Keys.Left:
        case Keys.Right:
        case Keys.Up:
        case Keys.Down:
        case Keys.Delete:
          return true;
        default:
          return base.IsInputKey(keyData);
      }
    }

    /// <summary>
    /// Writes the caption to the view frame's editor-frame service, then to the parent frame and
    /// that frame's own parent. When a parent frame exists, its ParentFrame must exist too, since
    /// it is not checked.
    /// </summary>
    protected void SetCaption()
    {
      Siemens.Automation.FrameApplication.IFrame childFrame = ParentEditor?.ViewFrame;
      if (childFrame != null)
      {
        IEditorFrame editorFrame = childFrame.GetService<IEditorFrame>();
        if (editorFrame != null)
        {
          editorFrame.ShortCaption = m_Caption;
        }
      }
      Siemens.Automation.FrameApplication.IFrame mainFrame = ParentEditor?.ViewFrame?.ParentFrame;
      if (mainFrame != null)
      {
        mainFrame.ShortCaption = m_Caption;
        mainFrame.ParentFrame.ShortCaption = m_Caption;
      }
    }

    private void Editor_FeedbackAvailable(object sender, FeedbackAvailableEventArgs e)
    {
    }

    /// <summary>
    /// Prunes a menu in place and recurses into submenus. Each command entry is rebuilt with the
    /// context objects, and the processor is asked for its UI state. Entries that are disabled or
    /// get no UI state are removed, and enabled ones have Enabled and Checked copied. hasEntries
    /// reports whether anything enabled remains, and i-- after each RemoveAt keeps the index on the
    /// item that moved into place.
    /// </summary>
    private void RemoveDisabledItems(IBarItemCollection menu, IList list, out bool hasEntries)
    {
      ICommand theCommand;
      IBarItem curItem;
      bool last = true;

      hasEntries = false;

      for (int i = 0; i < menu.Count; i++)
      {
        curItem = (IBarItem)menu[i];

        Object commandId = curItem.ActionItem.CommandID;
        if (commandId != null)
        {
          theCommand = CommandProcessor.CreateCommand(commandId.ToString(), 0);
          theCommand.CommandObjects = new ArrayList(list);
          ICommandUIUpdate UIUpdate = CommandProcessor.UpdateUI(theCommand);
          if (UIUpdate != null)
          {
            curItem.ActionItem.Enabled = UIUpdate.Enabled;
            curItem.ActionItem.Checked = UIUpdate.Checked;
            if (curItem.ActionItem.Enabled)
            {
              last = false;
              hasEntries = true;
            }
            else
            {
              menu.RemoveAt(i--);
            }
          }
          else
          {
            menu.RemoveAt(i--);
          }
        }
        else if (curItem is IBarItemCollection)
        {
          bool subMenuHasEntries;
          RemoveDisabledItems(curItem as IBarItemCollection, list, out subMenuHasEntries);
          if (subMenuHasEntries)
          {
            // Do not remove sub menu
            last = false;
            hasEntries = true;
          }
          else
          {
            // remove disabled sub menu
            menu.RemoveAt(i--);
          }
        }
        else
        {
          // last is true at the start and after a separator, so leading and doubled separators are
          // dropped, and a trailing one is removed after the loop. For example, [sep, A enabled,
          // sep, sep, B disabled, sep] becomes [A].
          if (last)
          {
            // remove trailing separators and double separators
            menu.RemoveAt(i--);
          }
          last = true;
        }
      }
      if (last && menu.Count > 0)
      {
        menu.RemoveAt(menu.Count - 1);
      }
    }

    private RectangleF GetClipRectangle(RectangleF clipRect, Rectangle rectangle)
    {
      RectangleF result = rectangle;
      if (result.X < clipRect.X)
      {
        result.X = clipRect.X;
      }
      if (result.Y < clipRect.Y)
      {
        result.Y = clipRect.Y;
      }
      if (result.Right > clipRect.Right)
      {
        result.Width = clipRect.Right - result.X;
      }
      if (result.Bottom > clipRect.Bottom)
      {
        result.Height = clipRect.Bottom - result.Y;
      }
      result.Inflate(1.0f, 1.0f);
      return result;
    }

    #region edit-fields
    /// <summary>
    /// Builds the control for the chosen type. The object picker works on the picker container, the
    /// others on the element's container. A control that reports itself valid goes on top of the
    /// editor's controls and receives focus. An invalid one is disposed and null is returned.
    /// </summary>
    protected IEsInputControl CreateInputControl(ControlType type, IPropertyContainer container, ObjectPickerPropertyContainer pickerContainer, IPropertyAdapter adapter, EL elObj, EsInputControlStyle style, string dropDownHeader)
    {
      switch (type)
      {
        case ControlType.EditBox:
          m_InputControl = new EsEditBox(this, container, adapter, elObj, style, false);
          break;
        case ControlType.ComboBox:
          m_InputControl = new EsComboBox(this, container, adapter, elObj, style, false);
          break;
        case ControlType.ObjectPicker:
          m_InputControl = new EsObjectPicker(this, pickerContainer, adapter, elObj, style, false, dropDownHeader);
          break;
        default:
          m_InputControl = null;
          break;
      }

      if (m_InputControl != null)
      {
        if (m_InputControl.IsValid)
        {
          Control control = m_InputControl as Control;
          ParentEditor.Controls.Add(control);
          ParentEditor.Controls.SetChildIndex(control, 0);
          control.Focus();
        }
        else
        {
          m_InputControl.Dispose();
          m_InputControl = null;
        }
      }
      return m_InputControl;
    }

    #endregion

    #region Router functions from Control
    /// <summary>
    /// Raw mouse input goes to the mouse timer, which buffers it and later calls the Do* methods
    /// below. The base handlers still run immediately.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs eventData)
    {
      m_MouseTimer.MouseDown(eventData);
      base.OnMouseDown(eventData);
    }

    protected override void OnMouseMove(MouseEventArgs eventData)
    {
      m_MouseTimer.MouseMove(eventData);
      base.OnMouseMove(eventData);
    }

    protected override void OnMouseUp(MouseEventArgs eventData)
    {
      m_MouseTimer.MouseUp(eventData);
      base.OnMouseUp(eventData);
    }

    /// <summary>
    /// Entering the view discards any buffered events without sending them. Leaving it sends them
    /// all at once.
    /// </summary>
    protected override void OnMouseEnter(EventArgs eventData)
    {
      m_MouseTimer.Clear();
      base.OnMouseEnter(eventData);
    }

    protected override void OnMouseLeave(EventArgs eventData)
    {
      m_MouseTimer.Flush();
      base.OnMouseLeave(eventData);
    }

    /// <summary>
    /// Double clicks are detected by the mouse timer from two nearby presses, and its DoubleClick
    /// method does nothing.
    /// </summary>
    protected override void OnDoubleClick(EventArgs eventData)
    {
      m_MouseTimer.DoubleClick(eventData);
      base.OnDoubleClick(eventData);
    }

    /// <summary>
    /// Called by the mouse timer with a buffered event. Modifier keys are read at dispatch time,
    /// not when the event occurred.
    /// </summary>
    public void DoMouseDown(MouseEventArgs eventData)
    {
      ExtendedMouseEventArgs extendedData = new ExtendedMouseEventArgs(eventData, ModifierKeys);

      m_ContextMenuLocation = new Point(-1, -1);
      m_Editor.DoMouseDown(extendedData);
    }

    public void DoMouseMove(MouseEventArgs eventData)
    {
      ExtendedMouseEventArgs extendedData = new ExtendedMouseEventArgs(eventData, ModifierKeys);

      m_Editor.DoMouseMove(extendedData);
    }

    public void DoMouseUp(MouseEventArgs eventData)
    {
      ExtendedMouseEventArgs extendedData = new ExtendedMouseEventArgs(eventData, ModifierKeys);

      m_Editor.DoMouseUp(extendedData);
    }

    public void DoDoubleClick(MouseEventArgs eventData)
    {
      ExtendedMouseEventArgs extendedData = new ExtendedMouseEventArgs(eventData, ModifierKeys);

      m_ContextMenuLocation = new Point(-1, -1);
      m_Editor.DoMouseDoubleClick(extendedData);
    }

    /// <summary>
    /// The kernel handles the wheel first. Without Ctrl the visible area is reported as changed,
    /// and the zoom shown by the editor is refreshed in every case.
    /// </summary>
    private void EsEditorView_MouseWheel(object sender, MouseWheelEventArgs eventData)
    {
      ExtendedMouseEventArgs extendedData = new ExtendedMouseEventArgs(eventData, ModifierKeys);

      m_Editor.DoMouseWheel(extendedData);
      if ((ModifierKeys & Keys.Control) == 0)
      {
        VisibilityChanged(false, true);
      }
      ParentEditor.UpdateZoom(m_Editor.GetZoom());
      eventData.Handled = extendedData.Handled;

      // new functionality: mouse-scroll moves the visible area
      if ((ModifierKeys & Keys.Shift) != 0)
      {
        // With Shift held, the view scrolls horizontally by the wheel delta. For example, at
        // position (-300, -80) with delta 120 the new position is (180, 80), given as the positive
        // offsets AutoScrollPosition expects.
        Point origin = GetScrollPosition();
        origin.X = Math.Abs(origin.X) - eventData.Delta;
        origin.Y = Math.Abs(origin.Y);
        SetScrollPosition(origin);
        eventData.Handled = true;
      }
    }
    /// <summary>
    /// Converts the screen drop point to client coordinates and passes an extended event to the
    /// kernel. The effect the kernel chooses is copied back to the drag event.
    /// </summary>
    protected override void OnDragEnter(DragEventArgs drgevent)
    {
      ExtendedDragEventArgs eventData = new ExtendedDragEventArgs(drgevent, PointToClient(new Point(drgevent.X, drgevent.Y)), ModifierKeys);
      m_DragingInside = true;
      m_Editor.DoDragEnter(eventData);
      drgevent.Effect = eventData.Effect;
      base.OnDragEnter(drgevent);
    }

    protected override void OnDragLeave(EventArgs e)
    {
      m_Editor.DoDragLeave();
      m_DragingInside = false;
      base.OnDragLeave(e);
    }

    /// <summary>
    /// Outside a tracked drag the kernel is not consulted, and the effect in the extended args is
    /// passed back as it is.
    /// </summary>
    protected override void OnDragOver(DragEventArgs drgevent)
    {
      ExtendedDragEventArgs eventData = new ExtendedDragEventArgs(drgevent, PointToClient(new Point(drgevent.X, drgevent.Y)), ModifierKeys);
      if (m_DragingInside)
      {
        m_Editor.DoDragOver(eventData);
      }
      drgevent.Effect = eventData.Effect;
      base.OnDragOver(drgevent);
    }

    /// <summary>
    /// Focuses the view unless an input control is open, in which case that control keeps focus.
    /// </summary>
    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      if (m_InputControl == null)
      {
        Focus();
      }

      ExtendedDragEventArgs eventData = new ExtendedDragEventArgs(drgevent, PointToClient(new Point(drgevent.X, drgevent.Y)), ModifierKeys);
      if (m_DragingInside)
      {
        m_Editor.DoDragDrop(eventData);
      }
      m_DragingInside = false;
      drgevent.Effect = eventData.Effect;
      base.OnDragDrop(drgevent);
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
      DoPaint(pe, 1.0f);
    }

    /// <summary>
    /// When the kernel draws, the result is saved as the last image. When it declines, the saved
    /// image is painted at the current scroll offset instead. printFontScale is 1 for screen
    /// painting.
    /// </summary>
    protected void DoPaint(PaintEventArgs pe, float printFontScale)
    {
      IGraphics graphics = new DotNetGraphics(pe.Graphics, printFontScale);
      
      if (m_Editor.DoDraw(graphics))
      {
        SaveLastImage();
      }
      else
      {
        DrawLastImage(pe.Graphics);
      }

      graphics.Dispose();

      base.OnPaint(pe);
    }

    /// <summary>
    /// The kernel sees every key first. Shift+PageUp and Shift+PageDown then also send the previous
    /// and next partition commands.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      m_Editor.DoKeyDown(e);
      base.OnKeyDown(e);

      switch (e.KeyCode)
      {
        case Keys.Prior:
          if (e.Shift)
          {
            ICommand newCmd = CommandProcessor.CreateCommand("FunctionCharts.PreviousPartition");
            CommandProcessor.SendCommand(newCmd);
          }
          break;
        case Keys.Next:
          if (e.Shift)
          {
            ICommand newCmd = CommandProcessor.CreateCommand("FunctionCharts.NextPartition");
            CommandProcessor.SendCommand(newCmd);
          }
          break;
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      m_Editor.DoKeyUp(e);
      base.OnKeyUp(e);
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      m_Editor.DoKeyPress(e);
      base.OnKeyPress(e);
    }
    #endregion

    /// <summary>
    /// Re-applies the current size, so SetSize can grow the view to the parent's new client area.
    /// </summary>
    private void Parent_SizeChanged(object sender, EventArgs e)
    {
      SetSize(Size);
    }

    /// <summary>
    /// Only requests raised by Windows are answered, and all others are cancelled. The kernel fills
    /// a ChartTooltip for the mouse position. A cascaded text produces a formatted tip, built from
    /// the XML together with the image streams when there are any, or from the text alone
    /// otherwise. The plain text is set in both cases.
    /// </summary>
    private void OnToolTipInfoRequest(object sender, UIElementToolTipInfoEventArgs e)
    {
      // Request from Windows itself?
      if (e.Reason == ToolTipReason.Windows)
      {
        e.Cancel = false;
      }
      else
      {
        e.Cancel = true;
        return;
      }

      Point mousePos = PointToClient(Cursor.Position);


      // search for tool-tips
      ChartTooltip tooltip = new ChartTooltip(this);
      if (m_Editor.GetToolTipInfo(mousePos, tooltip))
      {
        ToolTipInfo toolTipInfo;
        // Is formatted ToolTip available?
        if (tooltip.CascadedText != "")
        {
          toolTipInfo = new ToolTipInfo(tooltip.TooltipText, tooltip.CascadedText);
          if (tooltip.ImageStreams != null)
          {
            var cascadingToolTip = XmlSerializableExtensions.CreateFromXml<CascadingToolTip>(tooltip.CascadedText);
            toolTipInfo.CascadedTipInfo =
              TipInfoFactory.CreateTipInfo(cascadingToolTip, tooltip.ImageStreams);
          }
          else
          {
            toolTipInfo.CascadedTipInfo = TipInfoFactory.CreateTipInfo(tooltip.CascadedText);
          }

          e.FixedFormattedTipInfo = toolTipInfo.CascadedTipInfo;
        }
        else
        {
          toolTipInfo = new ToolTipInfo();
          toolTipInfo.ToolTipStandardText = tooltip.TooltipText;
        }

        e.OriginalToolTipText = tooltip.TooltipText;
        e.ToolTipText = tooltip.TooltipText;
        e.HelpRequestedToolTipLocation = mousePos;

        toolTipInfo.AutoConnect(ParentEditor);
      }
    }

    /// <summary>
    /// When the view gets an editor parent, this subscribes to size changes, registers the error
    /// provider, and creates a new tip provider registered for the host and the error provider.
    /// Reading ParentEditor runs the host lookup, so m_HostElement is already set when it is
    /// registered.
    /// </summary>
    private void EsEditorView_ParentChanged(object sender, EventArgs e)
    {
      if (ParentEditor != null)
      {
        ParentEditor.SizeChanged += EsEditorView_SizeChanged;
        ErrorProvider.RegisterErrorProvider(ParentEditor, m_ErrorProvider);

        m_TipInfoProvider = TipInfoProviderFactory.Create();
        m_TipInfoProvider.Register(m_HostElement);
        m_TipInfoProvider.Register(m_ErrorProvider);

        if (Parent != null)
        {
          Parent.SizeChanged += Parent_SizeChanged;
        }
      }
    }

    private void EsEditorView_SizeChanged(object sender, EventArgs e)
    {
      VisibilityChanged(false,true);
    }

    /// <summary>
    /// Scrolling closes any open input control and reports the new visible area.
    /// </summary>
    private void EsEditorView_Scroll(object sender, ScrollEventArgs e)
    {
      if (m_InputControl != null)
      {
        m_InputControl.Close(true, false);
      }
      VisibilityChanged(false, true);
    }

    /// <summary>
    /// Both this handler and SetOnline record the mode and pass it to the kernel. This handler
    /// follows the parent editor's OnlineChanged event.
    /// </summary>
    private void OnlineChanged(object sender, OnlineModeChangedEventArgs e)
    {
      m_Online = e.Online;
      m_Editor.SetOnline(m_Online);
    }

    public void SetOnline(bool online)
    {
      m_Online = online;
      m_Editor.SetOnline(m_Online);
    }

    /// <summary>
    /// Change of data. m_InputControl could be invalid.
    /// </summary>
    private void UndoExecuted(object sender, UndoEventArgs e)
    {
      if (m_InputControl != null)
      {
        m_InputControl.Close(true, false);
      }
    }

    /// <summary>
    /// Test and accessibility queries are answered by the kernel.
    /// </summary>
    internal int GetMSAAChildrenCount()
    {
      return m_Editor.GetTestChildrenCount();
    }

    internal ITestObject GetMSAAChild(int index)
    {
      return m_Editor.GetTestChild(index);
    }

    public ITestObject GetMSAAObject()
    {
      return m_Editor.GetAccessibilityObject();
    }

    /// <summary>
    /// Each access creates a new wrapper around the kernel's accessibility object.
    /// </summary>
    public override AccessibleObject AccessibilityObject
    {
      get
      {
        return MSAAObject.CreateInstance(m_Editor.GetAccessibilityObject(), this);
      }
    }

    /// <summary>
    /// Zooms a view rectangle, then converts it to screen coordinates, truncating each value. For
    /// example, (10, 20, 30, 40) at zoom 1.5 becomes (15, 30, 45, 60) before the screen offset is
    /// added.
    /// </summary>
    public Rectangle ToScreen(Rectangle rect)
    {
      float zoom = m_Editor.GetZoom();
      rect.X = (int)(rect.X * zoom);
      rect.Y = (int)(rect.Y * zoom);
      rect.Width = (int)(rect.Width * zoom);
      rect.Height = (int)(rect.Height * zoom);
      return RectangleToScreen(rect);
    }
  }
}
