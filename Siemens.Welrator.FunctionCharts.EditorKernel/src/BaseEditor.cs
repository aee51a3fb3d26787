/*
 * Implements the shared core of a zoomable chart editor. It holds foreground and background
 * control collections and draws them through an IGraphics in DoDraw. It routes mouse,
 * drag-and-drop and keyboard input from the hosting adapter (m_BaseApp) to the top control under
 * the cursor, and falls back to overridable On* hooks and public events for the editor surface
 * itself. Event coordinates are adjusted with SetZoom on the args and made control-relative before
 * dispatch. Shared fields track mouse capture, hover, drag target, lasso, the open input control
 * and resize handles, so Init must run before any input or drawing and DisposeControl must clear
 * those references when a control goes away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;


namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
  using System.Globalization;

  /// <summary>
  /// Derived editors supply the abstract pieces (background and page-number drawing, lasso pen,
  /// selection helpers, whether drawing or a lasso is allowed), while this base owns input routing,
  /// zoom and scrolling. The editor is also its own ISelectableObject, so a click on empty space
  /// can be handed to the SelectionHandler as a selection of the editor itself.
  /// </summary>
  internal abstract class BaseEditor : IEditorKernelBase, IDisposable, ISelectableObject, IDrawable
  {
    /// <summary>
    /// Adapter to the hosting view; every size, scroll, cursor, tooltip, invalidation, context menu
    /// and drag-drop request goes through it, so it must be set before Init.
    /// </summary>
    protected IAdapterBase         m_BaseApp;
    /// <summary>
    /// The open in-place editor, or null. Only InputControlClosed and Deleted set it back to null,
    /// which is how CloseInputControl learns whether Close really closed it.
    /// </summary>
    protected IEsInputControl      m_InputControl;
    protected EsCursors            m_ActCursor;
    protected BaseControlCollection m_ForegroundControls;
    protected BaseControlCollection m_BackgroundControls;
    /// <summary>
    /// Control currently receiving drag enter and drag over; compared on each DragOver so leave and
    /// enter can be raised when the cursor crosses into another control.
    /// </summary>
    private   BaseControl          m_DragControl;
    /// <summary>
    /// Mouse capture: set on mouse down to the pressed control, so later moves and the matching
    /// mouse up go to it even outside its bounds; null means no capture.
    /// </summary>
    private   BaseControl          m_MouseDownControl;
    /// <summary>
    /// Control under the cursor on the last move without capture, used to detect enter and leave
    /// transitions between controls and the editor surface.
    /// </summary>
    private   BaseControl          m_MouseMoveControl;
    /// <summary>
    /// Set when a background control took a mouse down; on a later press that hits no foreground
    /// control, it receives the press again while the point still maps to it.
    /// </summary>
    private BaseControl m_SelectedBackgroundControl;
    /// <summary>
    /// Receives key events; cleared at the start of each mouse up and set to the capture control if
    /// that control got the mouse up.
    /// </summary>
    private BaseControl m_FocusedControl;
    /// <summary>
    /// Resize handles of m_ResizeControlOwner, created by the adapter and disposed before being
    /// replaced.
    /// </summary>
    private List<IResizeControl>  m_ResizeControls;
    protected IResizeableObject    m_ResizeControlOwner;
    /// <summary>
    /// Rubber-band selection; non-null only between a left press on empty space and the following
    /// mouse up, or briefly inside SetSelectionRectangle.
    /// </summary>
    private   EsLasso              m_Lasso;
    private IImageObject m_Image;
    /// <summary>
    /// Gamma passed to ImageAttributes.SetGamma when m_Image is drawn as background.
    /// </summary>
    private float                  m_ImageGamma;
    /// <summary>
    /// Backing field for Draging; DoMouseMove clears it directly when no button is pressed,
    /// skipping the Refresh the property setter would do.
    /// </summary>
    private   bool                 m_Draging;
    /// <summary>
    /// True while this editor started the current drag; DoDragDrop keeps the selection in that case
    /// and clears it for drops that came from elsewhere.
    /// </summary>
    private bool                   m_DragStarted;
    /// <summary>
    /// Passed to every control's DoDraw; DoDragOver sets it to true.
    /// </summary>
    private   bool                 m_DragCopy;
    protected Point                m_MouseDownPoint;
    protected Point                m_LastMouseMove;
    protected bool                 m_Moving;
    /// <summary>
    /// Assigned only in the constructor, so ReadOnly always reports false in this class.
    /// </summary>
    private readonly bool m_ReadOnly;
    protected bool                 m_Hidden;
    /// <summary>
    /// One-shot request: when set, the next DoDraw draws only this control and then resets the
    /// field to null.
    /// </summary>
    private BaseControl            m_DrawDragImage;
    /// <summary>
    /// Drag images decoded from drag data or built by StartDragControl; disposed on drag leave,
    /// drop, or before being replaced.
    /// </summary>
    private DragImages             m_DragImages;
    /// <summary>
    /// Divisor applied to drag image positions and sizes in DoDraw; reset to 1 on every drag enter.
    /// </summary>
    protected float                m_DragImageRatio;
    /// <summary>
    /// View offset added to drag image positions; recomputed in DoDragOver from the offset carried
    /// in the drag data.
    /// </summary>
    protected Point                m_DragImageOffset;
    private bool                   m_DrawToImage;
    /// <summary>
    /// Bird-eye drawing implies drawing to an image; SetDrawFlags keeps these two consistent.
    /// </summary>
    private bool                   m_DrawBirdEye;
    private Color                  m_BackColor;
    /// <summary>
    /// Last fit mode requested; any explicit SetZoom(float, bool) that changes the zoom resets it
    /// to None.
    /// </summary>
    private FitZoomMode            m_FitZoom;
    /// <summary>
    /// Scale from editor units to view pixels: multiply editor points by it for the view, divide
    /// view points by it to get editor points.
    /// </summary>
    protected float                m_ZoomFactor;
    /// <summary>
    /// Editor size in unzoomed units; SetAppSize multiplies it by the zoom to size the view.
    /// </summary>
    protected Size                 m_Size;
    private bool                   m_Selected;
    private SelectionHandler       m_SelectionHandler;
    protected IEL                  m_LogObject;
    private bool                   m_Online;
    protected bool                 m_InternalDragStart;
    /// <summary>
    /// Objects disposed together with the editor in Dispose.
    /// </summary>
    private readonly List<IEL>     m_UnusedObjects;
    /// <summary>
    /// Master repaint switch: when false, DoDraw returns false and Invalidate, InvalidateControl
    /// and Refresh do nothing.
    /// </summary>
    private bool                   m_Refresh;
    private bool                   m_DrawPageNumbers;

    /// <summary>
    /// Distance in view pixels from an edge within which ScrollToMouse starts auto-scrolling.
    /// </summary>
    private const int ScrollViewBounds = 20;
    /// <summary>
    /// Largest scroll step, in either direction, that one ScrollToMouse call applies.
    /// </summary>
    private const int MaxAutoScroll = 8;

    #region IEditorKernelBase

    public abstract bool CanSelectAll();
    public abstract bool SelectAll();
    public abstract void SetSelection(string id, MouseButtons button, MouseAction action, bool add);
    #region Internal Driver Methods

    protected abstract object DrawableCustomsObject { get; }
    #endregion

    #endregion

    public abstract ISelectableObject FindSelectableObject(IEL obj);

    protected abstract bool CanDraw();

    protected abstract bool CanStartLasso();

    public abstract void DisplayObject(IEL obj);

    protected abstract void DrawBackground(IGraphics graphics, IImageObject image, ImageAttributes imageAttr);

    protected abstract void DrawPageNumbers(IGraphics graphics, bool drawBirdEye);

    protected abstract IPen GetLassoPen(IGraphics graphics);

    public abstract string GetTestEditorName();

    public abstract ITestObject GetAccessibilityObject();

    /// <summary>
    /// When true, a left press on empty space may start a lasso and StartDragInternal may build
    /// drag data; the constructor sets it to true.
    /// </summary>
    public bool InternalDragStart
    {
      get
      {
        return m_InternalDragStart;
      }

      set
      {
        m_InternalDragStart = value;
      }
    }

    internal IAdapterBase BaseApp
    {
      get
      {
        return m_BaseApp;
      }
    }

    internal SelectionHandler SelectionHandler
    {
      get
      {
        return m_SelectionHandler;
      }
    }

    // IEditorKernelBase -------------------------------------------------

    public Color BackColor
    {
      get
      {
        return m_BackColor;
      }

      set
      {
        m_BackColor = value;
      }
    }

    public BaseControl FocusedControl
    {
      set
      {
        m_FocusedControl = value;
      }
    }

    public bool Online
    {
      get
      {
        return m_Online;
      }
    }

    public bool IsHidden
    {
      get
      {
        return m_Hidden;
      }
    }

    public bool ReadOnly
    {
      get
      {
        return m_ReadOnly;
      }
    }

    public BaseControlCollection ForegroundControls
    {
      get
      {
        return m_ForegroundControls;
      }
    }

    public BaseControlCollection BackgroundControls
    {
      get
      {
        return m_BackgroundControls;
      }
    }

    public EsLasso Lasso
    {
      get
      {
        return m_Lasso;
      }

      set
      {
        m_Lasso = value;
      }
    }

    public bool Draging
    {
      get
      {
        return m_Draging;
      }

      set
      {
        // Refreshes only on an actual change, so repeated sets from drag events do not repaint
        // every time.
        if (value != m_Draging)
        {
          m_Draging = value;
          Refresh();
        }
      }
    }

    /// <summary>
    /// EditObject and BLObject both return m_LogObject.
    /// </summary>
    public object EditObject
    {
      get
      {
        return m_LogObject;
      }
    }

    public IEL BLObject
    {
      get
      {
        return m_LogObject;
      }
    }

    public BaseControl DrawDragImage
    {
      set
      {
        m_DrawDragImage = value;
      }
    }

    public List<IResizeControl> ResizeControls
    {
      get
      {
        return m_ResizeControls;
      }
    }

    public int Width
    {
      get
      {
        return m_Size.Width;
      }
    }

    public int Height
    {
      get
      {
        return m_Size.Height;
      }
    }

    public List<IEL> UnusedObjects
    {
      get
      {
        return m_UnusedObjects;
      }
    }

    /// <summary>
    /// Private backing events; the public events below forward add and remove to them. The Do*
    /// methods raise the move, down, up and double-click events for every such input, and the
    /// others when the cursor moves between the editor surface and its controls or targets the
    /// surface itself.
    /// </summary>
    private event EventHandler<ExtendedMouseEventArgs> MouseDownInternal;
    private event EventHandler<ExtendedMouseEventArgs> MouseMoveInternal;
    private event EventHandler<ExtendedMouseEventArgs> MouseUpInternal;
    private event EventHandler<ExtendedMouseEventArgs> DoubleClickInternal;
    private event EventHandler<ExtendedMouseEventArgs> MouseEnterInternal;
    private event EventHandler<ExtendedMouseEventArgs> MouseLeaveInternal;
    private event EventHandler<ExtendedDragEventArgs>  DragEnterInternal;
    private event EventHandler<ExtendedDragEventArgs>  DragOverInternal;
    private event EventHandler<ExtendedDragEventArgs>  DragDropInternal;
    private event EventHandler                         DragLeaveInternal;

    public event EventHandler<ExtendedMouseEventArgs> MouseDown
    {
      add
      {
        MouseDownInternal += value;
      }

      remove
      {
        MouseDownInternal -= value;
      }
    }

    public event EventHandler<ExtendedMouseEventArgs> MouseMove
    {
      add
      {
        MouseMoveInternal += value;
      }

      remove
      {
        MouseMoveInternal -= value;
      }
    }

    public event EventHandler<ExtendedMouseEventArgs> MouseUp
    {
      add
      {
        MouseUpInternal += value;
      }

      remove
      {
        MouseUpInternal -= value;
      }
    }

    public event EventHandler<ExtendedMouseEventArgs> DoubleClick
    {
      add
      {
        DoubleClickInternal += value;
      }

      remove
      {
        DoubleClickInternal -= value;
      }
    }

    public event EventHandler<ExtendedMouseEventArgs> MouseEnter
    {
      add
      {
        MouseEnterInternal += value;
      }

      remove
      {
        MouseEnterInternal -= value;
      }
    }

    public event EventHandler<ExtendedMouseEventArgs> MouseLeave
    {
      add
      {
        MouseLeaveInternal += value;
      }

      remove
      {
        MouseLeaveInternal -= value;
      }
    }

    public event EventHandler<ExtendedDragEventArgs> DragEnter
    {
      add
      {
        DragEnterInternal += value;
      }

      remove
      {
        DragEnterInternal -= value;
      }
    }

    public event EventHandler DragLeave
    {
      add
      {
        DragLeaveInternal += value;
      }

      remove
      {
        DragLeaveInternal -= value;
      }
    }

    public event EventHandler<ExtendedDragEventArgs> DragOver
    {
      add
      {
        DragOverInternal += value;
      }

      remove
      {
        DragOverInternal -= value;
      }
    }

    public event EventHandler<ExtendedDragEventArgs> DragDrop
    {
      add
      {
        DragDropInternal += value;
      }

      remove
      {
        DragDropInternal -= value;
      }
    }

    /// <summary>
    /// Only sets defaults; collections, background image and SelectionHandler are created in Init,
    /// so the editor cannot handle input or draw until Init runs. The mouse points start at (-1,
    /// -1) to mark that no position is known yet.
    /// </summary>
    public BaseEditor(IAdapterBase app, bool hidden)
    {
      m_BaseApp           = app;
      m_InternalDragStart = true;
      m_DragImageRatio    = 1;
      m_Selected          = false;
      m_Hidden            = hidden;
      m_DrawToImage       = false;
      m_DrawDragImage     = null;
      m_DragControl       = null;
      m_DragStarted       = false;
      m_Online            = false;
      m_MouseDownControl  = null;
      m_MouseMoveControl  = null;
      m_SelectedBackgroundControl = null;
      m_FocusedControl    = null;
      m_MouseDownPoint    = new Point(-1, -1);
      m_LastMouseMove     = new Point(-1, -1);
      m_Moving            = false;
      m_Lasso             = null;
      m_InputControl      = null;
      m_ResizeControls    = new List<IResizeControl>();
      m_ResizeControlOwner = null;
      m_Image             = null;
      m_ImageGamma        = 1;
      m_Draging           = false;
      m_DragCopy          = false;
      m_ReadOnly          = false;
      m_FitZoom           = FitZoomMode.None;
      m_ZoomFactor        = 1.0f;
      m_UnusedObjects     = new List<IEL>();
      m_Refresh           = true;
      m_DrawPageNumbers   = false;
    }

    public virtual void Init()
    {
      // Collections are created only if still null, so a derived class may build them before
      // calling base Init. The SelectionHandler is created last and SelectionChanged then reports
      // its initial selection to the adapter.
      m_Image = GetBackGroundImage(out m_ImageGamma);
      if (m_ForegroundControls == null)
        m_ForegroundControls = new BaseControlCollection(this);

      if (m_BackgroundControls == null)
        m_BackgroundControls = new BaseControlCollection(this);

      m_SelectionHandler = new SelectionHandler(this, true);
      SelectionChanged(true);
    }

    public virtual void Dispose()
    {
      // Unused objects are disposed but the list keeps its entries; both collections are disposed
      // and nulled, so nothing that walks them may be called afterwards.
      foreach (IEL obj in m_UnusedObjects)
        obj.Dispose();

      if (m_DragImages != null)
      {
        m_DragImages.Dispose();
        m_DragImages = null;
      }

      if (m_ForegroundControls != null)
      {
        m_ForegroundControls.Dispose();
        m_ForegroundControls = null;
      }

      if (m_BackgroundControls != null)
      {
        m_BackgroundControls.Dispose();
        m_BackgroundControls = null;
      }
    }

    public event EventHandler<FeedbackAvailableEventArgs> FeedbackAvailable
    {
      // Handlers are accepted and discarded; this class never raises the event.
      add { }

      remove { }
    }

    public void SetDrawFlags(bool drawToImage, bool drawBirdEye)
    {
      // Bird-eye mode forces drawing to an image whatever drawToImage says; DrawImage sets (true,
      // false) before drawing and (false, false) after.
      m_DrawBirdEye = drawBirdEye;
      if (m_DrawBirdEye)
        m_DrawToImage = true;
      else
        m_DrawToImage = drawToImage;
    }

    public bool DoDraw(IGraphics graphics)
    {
      // Returns false without drawing when the derived editor cannot draw or refresh is switched
      // off; otherwise draws one frame and returns true.
      if (!CanDraw())
        return false;

      if (!m_Refresh)
        return false;

      // Gray one-pixel lines along the bottom and right view edges, drawn before the zoom
      // transform so they stay on the view border at any zoom.
      IPen penBlack = graphics.GetPen(Color.Gray, 1.0f);
      Size size = m_BaseApp.GetSize();
      graphics.DrawLine(penBlack, 0,              size.Height - 1, size.Width - 1, size.Height - 1);
      graphics.DrawLine(penBlack, size.Width - 1, size.Height - 1, size.Width - 1, 0);
      penBlack.Dispose();

      // The current transform is saved so ResetScale at the end restores it; everything drawn
      // after ScaleTransform is in editor units.
      object scaleTranslate = graphics.GetScaleAndTranslateObject();
      graphics.ScaleTransform(m_ZoomFactor, m_ZoomFactor, this);
      // Normal frame order: background image, background controls, OnPaint, foreground controls,
      // page numbers, drag images, DrawFinally, lasso, so each later step paints over earlier
      // ones.
      if (m_DrawDragImage == null)
      {
        if (m_Image != null)
        {
          ImageAttributes imageAttr = new ImageAttributes();
          imageAttr.SetGamma(m_ImageGamma);
          DrawBackground(graphics, m_Image, imageAttr);
        }

        // Controls are walked from the last draw-order index down to 0; each one intersecting the
        // frame clip is drawn clipped to the overlap computed by GetClipRectangle, the others are
        // skipped.
        RectangleF clipRect = graphics.GetClip();
        for (int i = m_BackgroundControls.Count - 1; i > -1; i--)
        {
          BaseControl baseControl = m_BackgroundControls.GetDrawOrderControlAt(i);
          if (baseControl.IntersectsWith(clipRect, false))
          {
            RectangleF rect = GetClipRectangle(clipRect, new Rectangle(new Point(0, 0), baseControl.Size));
            graphics.SetClip(rect);
            baseControl.DoDraw(graphics, false, m_DragCopy, m_DrawToImage);
          }
        }

        // Restores the full clip for OnPaint, since the loop left the clip of the last drawn
        // control.
        graphics.SetClip(clipRect);

        OnPaint(graphics, m_DragCopy);

        for (int i = m_ForegroundControls.Count - 1; i > -1; i--)
        {
          BaseControl baseControl = m_ForegroundControls.GetDrawOrderControlAt(i);
          if (baseControl.IntersectsWith(clipRect, false))
          {
            RectangleF rect = GetClipRectangle(clipRect, new Rectangle(new Point(0, 0), baseControl.Size));
            graphics.SetClip(rect);
            // Only foreground controls receive m_Draging; background controls are always drawn
            // with false.
            baseControl.DoDraw(graphics, m_Draging, m_DragCopy, m_DrawToImage);
          }
        }

        if (m_DrawPageNumbers)
          DrawPageNumbers(graphics, m_DrawBirdEye);

        graphics.SetClip(clipRect);

        // Draw the drag images of all objects.
        if (m_DragImages != null && Draging)
        {
          graphics.BeginObject("DD1", null, false);
          foreach (DragImage dragImage in m_DragImages)
          {
            Point point = dragImage.Location;
            // Positions are divided by m_DragImageRatio and shifted by the offset from DoDragOver:
            // location (100, 60), ratio 2 and offset (170, 130) give (220, 160) before the Raster
            // round trip.
            point.X = (int)(point.X / m_DragImageRatio) + m_DragImageOffset.X;
            point.Y = (int)(point.Y / m_DragImageRatio) + m_DragImageOffset.Y;

            // Converting to raster and back places the image at the screen point Raster returns
            // for that raster position rather than at the raw computed point.
            point = Raster.ScreenToRaster(point);
            point = Raster.RasterToScreen(point);

            // The image is scaled by the same ratio as its position and disposed right after
            // drawing.
            using (DotNetImage image = new DotNetImage((Image)dragImage.Image,
                                           new Size((int)(dragImage.Image.Size.Width / m_DragImageRatio),
                                           (int)(dragImage.Image.Size.Height / m_DragImageRatio))))
            {
              graphics.DrawImage(image, point);
            }
          }

          graphics.EndObject("DD1", null);
        }

        DrawFinally(graphics);

        if (m_Lasso != null)
        {
          penBlack = GetLassoPen(graphics);
          graphics.BeginObject("Lasso", null, false);
          graphics.DrawRectangle(penBlack, m_Lasso.Rectangle);
          graphics.EndObject("Lasso", null);
          penBlack.Dispose();
        }
      }
      else
      {
        // Drag-image frame: only m_DrawDragImage is drawn, clipped to its bounds, and the request
        // is consumed so the next DoDraw draws normally again.
        RectangleF clipRect = graphics.GetClip();
        if (m_DrawDragImage.IntersectsWith(clipRect, false))
        {
          graphics.SetClip(m_DrawDragImage.Bounds);
          m_DrawDragImage.DoDraw(graphics, true, m_DragCopy, m_DrawToImage);
        }
        graphics.SetClip(clipRect);

        m_DrawDragImage = null;
      }

      graphics.ResetScale(scaleTranslate);

      return true;
    }

    public void DoMouseWheel(ExtendedMouseEventArgs e)
    {
      // Zoom is applied to the args before OnMouseWheel, which may itself change the zoom.
      e.SetZoom(m_ZoomFactor);
      OnMouseWheel(e);
    }

    public void DoMouseMove(ExtendedMouseEventArgs e)
    {
      BaseControl moveControl = null;

      // Stored before e.SetZoom touches the args; SetZoom(float, true) uses this point as the
      // anchor of a wheel zoom.
      m_LastMouseMove.X = e.X;
      m_LastMouseMove.Y = e.Y;

      e.SetZoom(m_ZoomFactor);

      // A move with no button held ends the drag display state.
      if (e.Button == MouseButtons.None)
        m_Draging = false;

      // Hover feedback goes to the SelectionHandler first, with the top selectable foreground
      // control, else the top selectable background control, else the editor itself.
      BaseControl tr = m_ForegroundControls.GetTopSelectableControl(e.Location);
      if (tr == null)
        tr = m_BackgroundControls.GetTopSelectableControl(e.Location);
      if (tr != null)
        m_SelectionHandler.MouseMove(tr as ISelectableObject, e);
      else
        m_SelectionHandler.MouseMove(this, e);

      // Without capture the move is hit-tested; with capture (else branch) it goes only to the
      // pressed control, even outside its bounds.
      if (m_MouseDownControl == null)
      {
        moveControl = m_ForegroundControls.GetTopControlAtLocation(e.Location);
        if (moveControl == null)
          moveControl = m_BackgroundControls.GetTopControlAtLocation(e.Location);

        if (moveControl != null)
        {
          // Same control as last move: a plain move, plus hover when no button is held.
          if (m_MouseMoveControl == moveControl)
          {
            ExtendedMouseEventArgs args = GetControlMouseEventArgs(moveControl, e);
            moveControl.DoMouseMove(args);

            if (args.Button == MouseButtons.None)
              moveControl.DoMouseHover(args);

            e.Handled = args.Handled;
          }
          else
          {
            // Coming from empty editor space, the editor surface gets MouseLeave; otherwise the
            // previous control gets DoMouseLeave. The new control then gets DoMouseEnter and
            // becomes the hover control.
            if (m_MouseMoveControl == null)
            {
              if (MouseLeaveInternal != null)
                MouseLeaveInternal(this, e);
              OnMouseLeave(e);
            }
            else
            {
              ExtendedMouseEventArgs args = GetControlMouseEventArgs(m_MouseMoveControl, e);
              m_MouseMoveControl.DoMouseLeave(args);
              e.Handled = args.Handled;
            }
            ExtendedMouseEventArgs mouseEventArgs = GetControlMouseEventArgs(moveControl, e);
            moveControl.DoMouseEnter(mouseEventArgs);

            if (mouseEventArgs.Button == MouseButtons.None)
              moveControl.DoMouseHover(mouseEventArgs);

            e.Handled = mouseEventArgs.Handled;
            m_MouseMoveControl = moveControl;
          }
        }
        else
        {
          // Moving onto empty space: the previous control gets DoMouseLeave and the editor surface
          // gets MouseEnter.
          if (m_MouseMoveControl != null)
          {
            ExtendedMouseEventArgs args = GetControlMouseEventArgs(m_MouseMoveControl, e);
            m_MouseMoveControl.DoMouseLeave(args);
            e.Handled = args.Handled;

            if (MouseEnterInternal != null)
              MouseEnterInternal(this, e);
            OnMouseEnter(e);
          }

          m_MouseMoveControl = null;
        }
      }
      else
      {
        ExtendedMouseEventArgs args = GetControlMouseEventArgs(m_MouseDownControl, e);
        m_MouseDownControl.DoMouseMove(args);
        e.Handled = args.Handled;
      }

      // While a lasso is open the view auto-scrolls near its edges and the lasso's moving corner
      // follows the cursor.
      if (m_Lasso != null)
      {
        ScrollToMouse(e.X, e.Y);
        m_Lasso.SetCorner(e.X, e.Y);
        Refresh();
      }

      if (MouseMoveInternal != null)
        MouseMoveInternal(this, e);
      // OnMouseMove runs only when no control is under the cursor.
      if (m_MouseMoveControl == null)
        OnMouseMove(e);
    }

    public void DoMouseDown(ExtendedMouseEventArgs e)
    {
      // An open input control is validated and closed first; if it stays open, the press is
      // dropped entirely.
      if (!CloseInputControl(true, true))
        return;

      e.SetZoom(m_ZoomFactor);

      // Selection handling hit-tests foreground then background; the as-cast passes null when the
      // control is not an ISelectableObject.
      BaseControl control = m_ForegroundControls.GetTopControlAtLocation(e.Location);
      if (control == null)
        control = m_BackgroundControls.GetTopControlAtLocation(e.Location);
      if (control != null)
        m_SelectionHandler.MouseDown(control as ISelectableObject, e);
 
      // Only a foreground control can take the press here; it becomes the capture control for the
      // following moves and mouse up.
      m_MouseDownControl = m_ForegroundControls.GetTopControlAtLocation(e.Location);
      if (m_MouseDownControl != null)
      {
        ExtendedMouseEventArgs args = GetControlMouseEventArgs(m_MouseDownControl, e);
        m_SelectedBackgroundControl = null;
        m_MouseDownControl.DoMouseDown(args);
        e.Handled |= args.Handled;
      }
      if (m_SelectedBackgroundControl != null) // Editor wide control e.g. MouseRouteControl would not otherwise receive the mouseDown event.
      {
        // If the hit test at the point does not return the stored control itself, the press is
        // outside it and it is forgotten.
        if (m_SelectedBackgroundControl.GetControlAtLocation(e.Location) != m_SelectedBackgroundControl)
          m_SelectedBackgroundControl = null; // Control lost Focus => editor finished the operation e.g. mouse route was added.
        else
        {
          m_SelectedBackgroundControl.DoMouseDown(e); // here no handler may be available, but we still need to give this control the mouse-down event.
          m_MouseDownControl = m_SelectedBackgroundControl;
        }
      }
      // With no capture so far, the top background control takes the press and is remembered in
      // m_SelectedBackgroundControl.
      if (m_MouseDownControl == null)
      {
        m_MouseDownControl = m_BackgroundControls.GetTopControlAtLocation(e.Location);
        if (m_MouseDownControl != null)
        {
          ExtendedMouseEventArgs args = GetControlMouseEventArgs(m_MouseDownControl, e);
          m_SelectedBackgroundControl = m_MouseDownControl;
          m_MouseDownControl.DoMouseDown(args);
          e.Handled |= args.Handled;
        }
      }

      if (MouseDownInternal != null)
        MouseDownInternal(this, e);
      OnMouseDown(e);

      // Unhandled presses fall to the editor surface: a left press may start a lasso, a right
      // press shows the context menu for m_LogObject, and for any button the SelectionHandler gets
      // a mouse down on the editor itself.
      if (!e.Handled)
      {
        switch (e.Button)
        {
          case MouseButtons.Left:
            if (m_InternalDragStart)
            {
              // A lasso needs no open input control, no control under the cursor and the derived
              // editor's consent.
              if (m_InputControl == null && m_MouseDownControl == null && CanStartLasso())
                m_Lasso = new EsLasso(e.X, e.Y, e.Keys);
            }
            break;
          case MouseButtons.Right:
            ShowContextMenu(e.Location, m_LogObject);
            break;
        }
        m_SelectionHandler.MouseDown(this, e);
      }
    }

    public void DoMouseUp(ExtendedMouseEventArgs e)
    {
      // Focus is cleared first and given back only to a capture control that receives the mouse
      // up, so keys after a click on empty space reach only the editor.
      m_FocusedControl = null;
      e.SetZoom(m_ZoomFactor);

      BaseControl control = m_ForegroundControls.GetTopControlAtLocation(e.Location);
      if (control == null)
        control = m_BackgroundControls.GetTopControlAtLocation(e.Location);
      if (control != null)
        m_SelectionHandler.MouseUp(control as ISelectableObject, e);
        
      // While a lasso is open the capture control gets no mouse up; capture is released either
      // way.
      if (m_MouseDownControl != null && m_Lasso == null)
      {
        ExtendedMouseEventArgs args = GetControlMouseEventArgs(m_MouseDownControl, e);
        m_MouseDownControl.DoMouseUp(args);
        e.Handled |= args.Handled;
        m_FocusedControl = m_MouseDownControl;
      }
      m_MouseDownControl = null;

      if (MouseUpInternal != null)
        MouseUpInternal(this, e);
      OnMouseUp(e);

      // A lasso with an empty size, such as a click without movement, is discarded without calling
      // LassoReleased.
      if (m_Lasso != null)
      {
        if (!m_Lasso.Size.IsEmpty)
          e.Handled |= LassoReleased();

        m_Lasso = null;
        Invalidate();
      }

      // The editor's own selection handling runs only if no control and no lasso handled the
      // release.
      if (!e.Handled)
      m_SelectionHandler.MouseUp(this, e);
    }

    public void DoMouseDoubleClick(ExtendedMouseEventArgs e)
    {
      BaseControl doubleClickControl = null;

      e.SetZoom(m_ZoomFactor);
 
      if (!CloseInputControl(true, true))
        return;

      // Any capture from the preceding press is dropped, so the next moves are hit-tested again.
      m_MouseDownControl = null;

      doubleClickControl = m_ForegroundControls.GetTopControlAtLocation(e.Location);
      if (doubleClickControl != null)
      {
        ExtendedMouseEventArgs args = GetControlMouseEventArgs(doubleClickControl, e);
        doubleClickControl.DoDoubleClick(args);
        e.Handled = args.Handled;
      }
      // Background controls see the double click only when no foreground control was hit or it
      // left the click unhandled.
      if (!e.Handled)
      {
        doubleClickControl = m_BackgroundControls.GetTopControlAtLocation(e.Location);
        if (doubleClickControl != null)
        {
          ExtendedMouseEventArgs args = GetControlMouseEventArgs(doubleClickControl, e);
          doubleClickControl.DoDoubleClick(args);
          e.Handled = args.Handled;
        }
      }

      if (DoubleClickInternal != null)
        DoubleClickInternal(this, e);
      OnDoubleClick(e);
    }

    public void DoDragStart(Point point, Keys keys)
    {
      ISelectableObject objectToDrag = null;
      bool found = false;

      if (!CloseInputControl(true, true))
        return;

      m_MouseDownControl = null;

      // Makes sure the object under the start point is in the selection before drag data is built:
      // a foreground control first, then whatever GetSelectableObjectsAtPosition reports (null in
      // this base), then a background control. An object already selected leaves the selection
      // unchanged.
      objectToDrag = m_ForegroundControls.GetTopControlAtLocation(point) as ISelectableObject;
      if (objectToDrag != null)
      {
        found = true;
        if (!m_SelectionHandler.Contains(objectToDrag))
        {
          m_SelectionHandler.Add(objectToDrag);
        }
      }
      else
      {
        var e = new ExtendedMouseEventArgs(MouseButtons.Left, 0, point.X, point.Y, 0, keys);
        List<ISelectableObject> list = GetSelectableObjectsAtPosition(e);
        if (list != null && list.Count > 0)
        {
          found = true;
          // Only the first object of the list is tested; if it is absent, the whole list is added.
          if (!m_SelectionHandler.Contains(list[0]))
            m_SelectionHandler.AddRange(list);
        }
      }
      if (!found)
      {
        objectToDrag = m_BackgroundControls.GetTopControlAtLocation(point) as ISelectableObject;
        if (objectToDrag != null)
        {
          found = true;
          if (!m_SelectionHandler.Contains(objectToDrag))
          {
            m_SelectionHandler.Add(objectToDrag);
          }
        }
      }

      // If no drag could be started, the adapter runs an empty drag with no effect and its drag
      // operation is set to none.
      if (!StartDrag(point, keys))
      {
        m_BaseApp.DoDragDrop(null, DragDropEffects.None);
        m_BaseApp.SetDragOperation(CommonGlobals.DragOperation.None);
      }
      else
        m_DragStarted = true;
    }

    public void DoDragEnter(DragDropEffects allowedEffects, System.Windows.Forms.IDataObject dataObject)
    {
      // When the derived EnterDrag declines (the base always does), the adapter's drag operation
      // is set to none.
      if (!EnterDrag(allowedEffects, dataObject))
        m_BaseApp.SetDragOperation(CommonGlobals.DragOperation.None);
    }

    public void DoDragEnter(ExtendedDragEventArgs e)
    {
      BaseControl control = null;

      e.SetZoom(m_ZoomFactor);

      // Passes false for keepIfInvalid, where mouse presses pass true; if the input control stays
      // open, the drag enter is ignored.
      if (!CloseInputControl(true, false))
        return;

      // Images from an earlier drag are dropped; new ones exist only when the data carries the
      // drag-image format as a byte array, and setting Draging repaints when its state changes.
      m_DragImageRatio = 1.0f;
      if (m_DragImages != null)
      {
        m_DragImages.Dispose();
        m_DragImages = null;
      }

      object obj = e.Data.GetData(CommonGlobals.ClipboardFormatDragImages);
      if (obj is byte[])
      {
        m_DragImages = new DragImages((byte[])obj);
        Draging = true;
      }
      else
        Draging = false;

      // Capture and hover are reset because the drag replaces normal mouse handling.
      m_MouseDownControl = null;
      m_MouseMoveControl = null;

      control = m_ForegroundControls.GetTopControlAtLocation(e.Location);
      if (control == null)
        control = m_BackgroundControls.GetTopControlAtLocation(e.Location);

      // If the control under the cursor differs from the last drag target, the old target gets
      // DoDragLeave first.
      if (m_DragControl != null && control != m_DragControl)
        m_DragControl.DoDragLeave(e);

      m_DragControl = control;
      if (m_DragControl == null)
      {
        if (DragEnterInternal != null)
          DragEnterInternal(this, e);
        OnDragEnter(e);
      }
      else
      {
        // The control gets control-relative coordinates and its chosen effect is copied back to
        // the caller's args.
        ExtendedDragEventArgs args = (GetControlDragEventArgs(m_DragControl, e));
        m_DragControl.DoDragEnter(args);
        e.Effect = args.Effect;
      }

      // OnDragEnterEditor runs for every drag enter, whether or not a control took it.
      OnDragEnterEditor(e);
    }

    public void DoDragLeave()
    {
      // Leaving the editor: images are disposed, the drag target or else the editor surface gets
      // the leave, and Draging is cleared, which repaints if it was set.
      OnDragLeaveEditor();

      if (m_DragImages != null)
        m_DragImages.Dispose();

      m_DragImages = null;

      if (m_DragControl != null)
        m_DragControl.DoDragLeave(null);
      else
      {
        if (DragLeaveInternal != null)
          DragLeaveInternal(this, new EventArgs());
      }

      OnDragLeave();

      m_DragControl = null;
      Draging = false;
    }

    public void DoDragEnd()
    {
      // Marks the end of a drag this editor started; see m_DragStarted.
      m_DragStarted = false;
    }

    public void DoDragOver(ExtendedDragEventArgs e)
    {
      BaseControl control = null;

      e.SetZoom(m_ZoomFactor);

      if (!CloseInputControl(true, false))
        return;

      // The offset is the "x;y" string written by StartDragControl; a string without exactly one
      // ';' is ignored, and Convert.ToInt32 throws FormatException if a part is not an integer.
      string location = e.Data.GetData(CommonGlobals.ClipboardLocationOffset) as string;

      if (location != null)
      {
        string[] locations = location.Split(new char[] { ';' });
        if (locations.Length == 2)
        {
          int offsetX = Convert.ToInt32(locations[0]);
          int offsetY = Convert.ToInt32(locations[1]);

          // The offset is in raster units and converted to screen units: a cursor at (200, 150)
          // with an offset converting to (30, 20) gives an image offset of (170, 130).
          m_DragImageOffset = e.Location;
          m_DragImageOffset.X -= (int)Raster.RasterXToScreen(offsetX);
          m_DragImageOffset.Y -= (int)Raster.RasterYToScreen(offsetY);
          Refresh();
        }
      }

      m_DragCopy = true;

      // Unlike DoDragEnter, controls here receive the caller's args without conversion to
      // control-relative coordinates.
      control = m_ForegroundControls.GetTopControlAtLocation(e.Location);
      if (control == null)
        control = m_BackgroundControls.GetTopControlAtLocation(e.Location);

      if (control != null)
      {
        // Same target as before: it gets DoDragOver, and if it leaves the effect at None the
        // editor's OnDragOver gets a chance.
        if (m_DragControl == control)
        {
          m_DragControl.DoDragOver(e);
          if (e.Effect == DragDropEffects.None)
            OnDragOver(e);
        }
        else
        {
          // New target: coming from empty space the editor surface gets DragLeave, otherwise the
          // old control gets DoDragLeave; the new control then gets DoDragEnter.
          if (m_DragControl == null)
          {
            if (DragLeaveInternal != null)
              DragLeaveInternal(this, new EventArgs());
            OnDragLeave();
          }
          else
            m_DragControl.DoDragLeave(e);

          m_DragControl = control;
          m_DragControl.DoDragEnter(e);
          if (e.Effect == DragDropEffects.None)
            OnDragOver(e);
        }
      }
      else
      {
        // Left a control for empty space: the control gets DoDragLeave and the editor surface gets
        // DragEnter; staying over empty space, the editor surface gets DragOver.
        if (m_DragControl != null)
        {
          m_DragControl.DoDragLeave(e);

          if (DragEnterInternal != null)
            DragEnterInternal(this, e);
          OnDragEnter(e);

          m_DragControl = null;
        }
        else
        {
          if (DragOverInternal != null)
            DragOverInternal(this, e);
          OnDragOver(e);
        }
      }
      // Auto-scrolls when the cursor is near a view edge, so targets outside the visible area can
      // be reached.
      ScrollToMouse(e.X, e.Y);
    }

    public void DoDragDrop(ExtendedDragEventArgs e)
    {
      // A drop this editor did not start clears the selection first; StartDragInternal shows how
      // m_DragStarted is set around a drag.
      if (!m_DragStarted)
        m_SelectionHandler.ClearSelection();

      e.SetZoom(m_ZoomFactor);
      
      if (m_DragImages != null)
        m_DragImages.Dispose();

      m_DragImages = null;
      Draging      = false;

      m_DragControl = null;
      BaseControl control = m_ForegroundControls.GetTopControlAtLocation(e.Location);
      if (control == null)
        control = m_BackgroundControls.GetTopControlAtLocation(e.Location);

      // A hit control gets the drop with unconverted args; the editor's OnDragDrop follows only if
      // the control set an effect other than None.
      if (control != null)
      {
        control.DoDragDrop(e);
        if (e.Effect != DragDropEffects.None)
          OnDragDrop(e);
      }
      else
      {
        if (DragDropInternal != null)
          DragDropInternal(this, e);
        OnDragDrop(e);
      }
    }

    public void DoKeyDown(KeyEventArgs e)
    {
      // Key events go to the control focused by the last mouse up, then to the editor's own hook;
      // neither can stop the other.
      if (m_FocusedControl != null)
        m_FocusedControl.DoKeyDown(e);
      OnKeyDown(e);
    }

    public void DoKeyUp(KeyEventArgs e)
    {
      if (m_FocusedControl != null)
        m_FocusedControl.DoKeyUp(e);
      OnKeyUp(e);
    }

    public void DoKeyPress(KeyPressEventArgs e)
    {
      if (m_FocusedControl != null)
        m_FocusedControl.DoKeyPress(e);
      OnKeyPress(e);
    }

    public void SetCultureInfo(System.Globalization.CultureInfo culture)
    {
      // Sets a static culture, so it affects every MultiLanguageString, not only this editor.
      MultiLanguageString.Culture = culture;
    }

    public bool GetToolTipInfo(Point mousePosition, IESPTooltip tooltip)
    {
      // The view position is divided by the zoom: (300, 150) at zoom 1.5 becomes (200, 100). Only
      // foreground controls can supply a tooltip.
      mousePosition = new Point((int)(mousePosition.X / m_ZoomFactor),(int)(mousePosition.Y / m_ZoomFactor));
      BaseControl baseControl = ForegroundControls.GetTopControlAtLocation(mousePosition);
      if (baseControl == null)
      {
        return false;
      }
      return baseControl.RequestToolTipInfo(tooltip, mousePosition);
    }
    public void DisplayInputControl(IEsInputControl control, Rectangle rect)
    {
      Size editorSize = m_BaseApp.GetSize();
      rect            = Rectangle.Ceiling(new RectangleF(rect.X * m_ZoomFactor,
                                                         rect.Y * m_ZoomFactor,
                                                         rect.Width,
                                                         rect.Height));
      // Any open input control is closed without validation; if it stays open, the new one is not
      // shown.
      if (m_InputControl != null)
      {
        if (!CloseInputControl(false, false))
          return;
      }
      // The rectangle is pushed back inside the editor: editor width 500, X 450 and width 100 give
      // Right 550 and X 400; a rectangle wider than the editor ends at X 0.
      if (rect.Right > editorSize.Width)
        rect.X -= rect.Right - editorSize.Width;
      if (rect.Bottom > editorSize.Height)
        rect.Y -= rect.Bottom - editorSize.Height;

      if (rect.Left < 0)
        rect.X = 0;
      if (rect.Top < 0)
        rect.Y = 0;

      m_InputControl = control;

      // The scroll position is added to the view position before it is handed to the input
      // control.
      Point scrollPos    = GetScrollPosition();
      Point newInputPoint = new Point(rect.Location.X + scrollPos.X,rect.Location.Y + scrollPos.Y);
      m_InputControl.SetLocation(newInputPoint);
      m_InputControl.SetSize(rect.Size);
      m_InputControl.Init();
    }

    public Rectangle GetControlEditRectangle(IEL logObject, string attribute)
    {
      BaseControl control = FindControl(logObject);
      // Returns (-1, -1, 0, 0) when neither collection has a control for the object.
      if (control != null)
        return control.GetEditRectangle(attribute);

      return new Rectangle(-1, -1, 0, 0);
    }

    public void SetOnline(bool online)
    {
      m_Online = online;
    }

    public void ClearSelection()
    {
      SelectionHandler.ClearSelection();
    }

    /// <summary>
    /// Selects the objects inside the given rectangle as if a lasso had been released there.
    /// </summary>
    /// <param name="rect">desired coordinates</param>
    public void SetSelectionRectangle(Rectangle rect, Keys keys)
    {
      // A temporary lasso with the given rectangle lets LassoReleased select as on a real release;
      // it is cleared again so nothing draws or updates it afterwards.
      m_Lasso = new EsLasso(0, 0,keys) { Rectangle = rect };
      LassoReleased();
      m_Lasso = null;
    }

    public HelpItem GetHelpItem()
    {
      // Stays HelpItem.None when nothing is selected; otherwise only the first selected object is
      // asked.
      HelpItem helpItem = HelpItem.None;

      // Try to fetch the help item from the currently selected control.
      if (SelectionHandler.Count > 0)
        helpItem = SelectionHandler[0].GetHelpInfo();

      return helpItem;
    }

    public HelpItem GetHelpInfo()
    {
      return HelpItem.Overview;
    }

    public bool DrawPageNumber
    {
      get
      { return m_DrawPageNumbers; }

      set
      {
        // Repaints so page numbers appear or vanish at once.
        m_DrawPageNumbers = value;
        Invalidate();
      }
    }
    #region ITestObject and ITestFolder

    public virtual int    GetTestChildrenCount()        {
      // Counts resize handles, foreground and background controls, in the order GetTestChild
      // indexes them.
      return ResizeControls.Count + ForegroundControls.Count + BackgroundControls.Count;
    }

    public virtual ITestObject GetTestChild(int index ) {
      // Indexes run over resize handles, then foreground, then background controls; handles yield
      // null. With 2 handles, 3 foreground and 4 background controls, index 4 maps to foreground
      // 2, index 6 to background 1, and index 9 or above yields null.
      if (index < ResizeControls.Count)
        return null;

      index -= ResizeControls.Count;
      if (index < ForegroundControls.Count)
        return ForegroundControls[index].GetAccessibleObject();

      index -= ForegroundControls.Count;
      if (index < BackgroundControls.Count)
        return BackgroundControls[index].GetAccessibleObject();

      return null;
    }


  #endregion

  #region ISelectableObject Members

  /// <summary>
  /// These members describe the editor surface when it is itself the selected object: selectable
  /// and deletable, but not movable, draggable or connectable, with empty selection and hover
  /// rectangles.
  /// </summary>
  public virtual bool Selectable
    {
      get { return true; }
    }

    public virtual bool Connectable
    {
      get { return false; }
    }

    public virtual bool Deletable
    {
      get { return true; }
    }

    public virtual long MultiSelectionCombination
    {
      get { return 0; }
    }

    public virtual bool Movable
    {
      get { return false; }
    }

    public virtual bool CanDrag
    {
      get { return false; }
    }

    public virtual bool IsDraging
    {
      set { }
      get { return false; }
    }

    public bool Selected
    {
      get
      {
        return m_Selected;
      }

      set
      {
        m_Selected = value;
      }
    }

    public void Select(bool selected, Point mouseDown, Keys keys)
    {
      // Only records the state; mouseDown and keys are not used.
      m_Selected = selected;
    }

    public void RefreshObject()
    {
      Invalidate();
    }

    public virtual Rectangle SelectionRectangle
    {
      get 
      {
        return default(Rectangle);
      }
    }

    SelectionHandler.DragAction ISelectableObject.GetDragAction(Point point, Keys keys)
    {
      // The editor surface never starts a drag of its own.
      return SelectionHandler.DragAction.None;
    }

    string ISelectableObject.Type
    {
      // Fixed identifiers the selection logic sees for the editor surface.
      get { return "Editor";}
    }

    string ISelectableObject.CtrlId
    {
      get { return "EsContent"; }
    }

    public Color SelectedColor
    {
      get
      {
        return Color.Transparent;
      }
    }

    public Rectangle HoverRectangle 
    { 
      get
      {
        return default(Rectangle);
      }
    }
    #endregion

    #region IDrawable members
    object IDrawable.CustomObjects
    {
      get { return DrawableCustomsObject; }
    }

    Rectangle IDrawable.Bounds 
    { get
      {
        // Uses the unzoomed editor size.
        return new Rectangle(0, 0, m_Size.Width, m_Size.Height);
      }
    }
    #endregion

    public virtual void ShowContextMenu(Point location, IEL obj)
    {
      IList list = new List<object>();

      // With no object given, every selected object contributes its selection object, including
      // the editor itself when selected, whose BLObject is m_LogObject.
      if (obj == null)
      {
        foreach (ISelectableObject s in SelectionHandler)
          list.Add(s.BLObject.GetSelectionObject());
      }
      else
        list.Add(obj.GetSelectionObject());
      m_BaseApp.ShowContextMenu(location, list);
    }

    public virtual void ShowContextMenu(ExtendedMouseEventArgs e, IList list)
    {
      m_BaseApp.ShowContextMenu(e.Location, list);
    }

    public void SetCursor(EsCursors cursor)
    {
      m_BaseApp.SetCursor(cursor);
    }

    internal void DeleteObjects(List<IEL> objsToDelete)
    {
      m_BaseApp.DeleteObjects(objsToDelete);
    }

    public virtual void ResetCursor()
    {
      m_BaseApp.SetCursor(EsCursors.Arrow);
    }

    public virtual void Deleted()
    {
      // Disposes any open input control directly, without going through Close.
      if (m_InputControl != null)
      {
        m_InputControl.Dispose();
        m_InputControl = null;
      }
    }

    internal virtual IEsInputControl SetInputControl(ControlType type, string attribute, Rectangle rect, IReadOnlyList<IEL> logObjects,
                                             EsInputControlStyle style, string dropDownHeader)
    {
      Size editorSize = m_BaseApp.GetSize();

      // Closes any open input control without validation; if it stays open, null is returned and
      // nothing is created.
      if (m_InputControl != null)
      {
        if (!CloseInputControl(false, false))
          return null;
      }
      // Text too small at this zoom cannot be edited: font size 8 at zoom 0.5 is 4, which against
      // a minimum of 6 returns null.
      if (style.Font.Size * m_ZoomFactor < style.Font.MinSize)
        return null; // editing not possible in small zoom level

      // Only the position is multiplied by the zoom; the rectangle is then pushed back inside the
      // editor as in DisplayInputControl.
      rect.X = (int)(rect.X * m_ZoomFactor);
      rect.Y = (int)(rect.Y * m_ZoomFactor);
      rect.Width  = (int)(rect.Width);
      rect.Height = (int)(rect.Height);

      if (rect.Right > editorSize.Width)
        rect.X -= rect.Right - editorSize.Width;
      if (rect.Bottom > editorSize.Height)
        rect.Y -= rect.Bottom - editorSize.Height;

      if (rect.Left < 0)
        rect.X = 0;
      if (rect.Top < 0)
        rect.Y = 0;

      // A null from the adapter leaves m_InputControl null and is returned as is.
      m_InputControl = m_BaseApp.GetInputControl(type, attribute, logObjects, style, dropDownHeader);
      if (m_InputControl == null)
        return null;

      Point scrollPos    = GetScrollPosition();
      Point newInputPoint = new Point(rect.Location.X + scrollPos.X,rect.Location.Y + scrollPos.Y);
      m_InputControl.SetLocation(newInputPoint);
      m_InputControl.SetSize(rect.Size);
      m_InputControl.Init();

      return m_InputControl;
    }

    public bool CloseInputControl(bool validate, bool keepIfInvalid)
    {
      // Returns true when nothing is open or the control went away during Close. Since only
      // InputControlClosed and Deleted clear m_InputControl, Close must call back into one of them
      // for success to be reported; otherwise callers treat the control as still open and abort.
      bool closed = true;

      if (m_InputControl != null)
      {
        m_InputControl.Close(validate, keepIfInvalid);
        closed = m_InputControl == null;
      }

      return closed;
    }

    public void InputControlClosed()
    {
      m_InputControl = null;
    }

    public bool IsEditing(object obj)
    {
      if (m_InputControl == null)
        return false;

      // obj must not be null, since Equals is called on it.
      return obj.Equals(m_InputControl.EditObject);
    }

    public void SetZoom(float zoomFactor, bool fromMouseWheel)
    {
      bool    singleSelected = false;
      Point   scrollPos = new Point();
      float   mul;

      // The adapter may adjust the requested factor; when the ratio to the current zoom is 1
      // nothing happens, so fit mode and scroll position are kept.
      zoomFactor = m_BaseApp.CheckZoomFactor(zoomFactor);
      mul        = zoomFactor / m_ZoomFactor;
      if (mul == 1)
        return;

      // An explicit zoom leaves any fit mode; SetZoom(FitZoomMode) sets the mode again after
      // calling here.
      m_FitZoom = FitZoomMode.None;

      // Save information to restore the scroll bar position
      if (this.SelectionHandler.Count > 0 && SelectionHandler[0] != this)
        singleSelected = true;
      // The scroll position is made positive before the new one is computed from it.
      Point oldScrollPos = GetScrollPosition();
      oldScrollPos.X = Math.Abs(oldScrollPos.X);
      oldScrollPos.Y = Math.Abs(oldScrollPos.Y);
      // A wheel zoom keeps the point under the cursor: zoom 1 to 2 gives mul 2, and a cursor at x
      // 100 with scroll 300 gives 100 * 1 + 300 = 400. Otherwise the old position is divided by
      // mul (400 / 2 = 200) and later passed to ScrollTo, which multiplies by the new zoom and
      // centres.
      if (fromMouseWheel)
      {
        scrollPos.X = (int)(m_LastMouseMove.X * (mul-1)) + oldScrollPos.X;
        scrollPos.Y = (int)(m_LastMouseMove.Y * (mul-1)) + oldScrollPos.Y;
      }
      else
      {
        scrollPos.X = (int)((oldScrollPos.X) / mul);
        scrollPos.Y = (int)((oldScrollPos.Y) / mul);
      }

      // Resize handles sit at zoomed positions, so they are removed before the zoom changes and
      // rebuilt afterwards for a BaseControl owner.
      IResizeableObject resizeableObject = m_ResizeControlOwner;
      if (resizeableObject != null)
        ClearResizeControls(resizeableObject);

      if (!CloseInputControl(true, true))
        return;

      m_ZoomFactor = zoomFactor;

      // After the zoom changes the view is resized, controls learn the new visible area, tooltips
      // are rebuilt, and only then is the scroll position restored.
      SetAppSize();
      VisibilityRectChanged(false);
      UpdateToolTipRectangles();
      if (!fromMouseWheel)
      {
        // When something other than the editor is selected first, the view centres on the
        // selection instead of the previous position.
        if (singleSelected)
        {
          ScrollToSelection();
        }
        else
        {
          ScrollTo(scrollPos);
        }
      }
      else
        SetScrollPosition(scrollPos);

      if (resizeableObject is BaseControl)
        CreateResizeControls(resizeableObject as BaseControl);
    }

    public void SetZoom(FitZoomMode fit)
    {
      switch (fit)
      {
        case FitZoomMode.Screen:
        case FitZoomMode.Width:
        case FitZoomMode.Height:
          FitToParent(fit);
          break;
        case FitZoomMode.Selection:
          FitToSelection();
          break;
        case FitZoomMode.None:
          break;
      }

      // Set after the fit, because FitToParent and FitToSelection go through SetZoom(float, bool),
      // which resets the mode to None.
      m_FitZoom = fit;
      VisibilityRectChanged(false);
    }

    /// <summary>
    /// Sets the zoom factor to the maximum possible value to display the complete editor. 
    /// So that the remaining empty editor space is as small as possible.
    /// </summary>
    protected virtual void FitToParent(FitZoomMode fit)
    {
      // The parent size less 19 pixels each way is divided by the editor size: parent 819 x 619
      // gives 800 x 600, and an editor of 1600 x 900 gives factors 0.5 and about 0.67; Screen and
      // Width take 0.5, Height takes 0.67. Other modes leave the zoom alone.
      Size parentSize, mySize;
      float factorX, factorY;

      parentSize = m_BaseApp.GetParentSize();

      // consider the scroll bars
      parentSize.Width -= 19;
      parentSize.Height -= 19;

      mySize = GetSize();

      factorX = (float)parentSize.Width / (float)mySize.Width;
      factorY = (float)parentSize.Height / (float)mySize.Height;

      switch (fit)
      {
        case FitZoomMode.Screen:
          SetZoom(Math.Min(factorX, factorY), false);
          break;
        case FitZoomMode.Width:
          SetZoom(factorX, false);
          break;
        case FitZoomMode.Height:
          SetZoom(factorY, false);
          break;
      }
    }

    /// <summary>
    /// Sets the zoom factor to the maximum value to display the selected objects.
    /// </summary>
    protected virtual void FitToSelection()
    {
      // Needs at least two selected objects; with fewer the zoom is unchanged, though
      // SetZoom(FitZoomMode) still records the Selection mode.
      if (m_SelectionHandler.Count < 2)
        return;

      Size parentSize, mySize;
      float factorX, factorY;

      parentSize = m_BaseApp.GetParentSize();

      mySize = GetSize();

      // find the rectangle of the selected objects
      int minX = mySize.Width;
      int maxX = 0;
      int minY = mySize.Height;
      int maxY = 0;
      // The union of the selection rectangles is widened, near edges times 0.95 and far edges
      // times 1.05: a selection from x 100 to 300 becomes 95 to 315, 220 wide. The smaller of the
      // two parent-to-union ratios becomes the zoom.
      foreach (ISelectableObject selectableObject in m_SelectionHandler)
      {
        if (selectableObject.SelectionRectangle.Left < minX)
          minX = selectableObject.SelectionRectangle.Left;

        if (selectableObject.SelectionRectangle.Right > maxX)
          maxX = selectableObject.SelectionRectangle.Right;

        if (selectableObject.SelectionRectangle.Top < minY)
          minY = selectableObject.SelectionRectangle.Top;

        if (selectableObject.SelectionRectangle.Bottom > maxY)
          maxY = selectableObject.SelectionRectangle.Bottom;
      }

      // use a little area around the objects 
      minX = (int)(minX * 0.95);
      maxX = (int)(maxX * 1.05);
      minY = (int)(minY * 0.95);
      maxY = (int)(maxY * 1.05);

      // calculate the needed zoom to display the objects
      mySize = new Size(maxX - minX, maxY - minY);

      factorX = (float)parentSize.Width / (float)mySize.Width;
      factorY = (float)parentSize.Height / (float)mySize.Height;

      SetZoom(Math.Min(factorX, factorY), false);
    }

    /// <summary>
    /// Returns the size of the specified text for the given font
    /// </summary>
    /// <param name="text">the text to measure</param>
    /// <param name="fontInformation">the editor's font</param>
    /// <returns></returns>
    internal SizeF GetTextSize(string text, CommonGlobals.FontInformation fontInformation)
    {
      return m_BaseApp.GetTextSize(text, fontInformation);
    }

    /// <summary>
    /// Returns the current zoom factor
    /// </summary>
    /// <returns></returns>
    public float GetZoom()
    {
      return m_ZoomFactor;
    }

    public FitZoomMode GetZoomMode()
    {
      return m_FitZoom;
    }

    public void ClearResizeControls(IResizeableObject sender)
    {
      // Only the current owner may clear the handles; calls from any other object are ignored.
      // After disposing them, the adapter is asked to run ResizeReentranceCallback with null under
      // the Resize flag, which resets the owner when it runs.
      if (sender != m_ResizeControlOwner)
        return;

      foreach (IResizeControl control in m_ResizeControls)
        control.Dispose();

      m_ResizeControls.Clear();

      m_BaseApp.PreventReentrance(ReentranceFlag.Resize, ResizeReentranceCallback, null);
    }

    /// <summary>
    /// Sets connection resize controls (SekPoints)
    /// </summary>
    /// <param name="lines"></param>
    /// <param name="sender"></param>
    public virtual void SetResizeControls(Point[] lines, IResizeableObject sender)
    {
      // Builds one handle per line segment at its midpoint: points (0, 0), (0, 100), (50, 100)
      // give a CenterLeft handle at (0, 50) with index 0 for the vertical segment and a TopCenter
      // handle at (25, 100) with index 1. Fewer than two points create no handles.
      ClearResizeControls(m_ResizeControlOwner);

      m_ResizeControlOwner = sender;

      List<ResizeControlParams> list = new List<ResizeControlParams>();
      for (int i = 1; i < lines.Length; i++)
      {
        ResizeControlParams resizeControlParams = new ResizeControlParams();
        resizeControlParams.Location = new Point((lines[i - 1].X + lines[i].X) / 2, (lines[i - 1].Y + lines[i].Y) / 2);
        resizeControlParams.Index = i - 1;
        if (lines[i].X == lines[i - 1].X)
          resizeControlParams.Position = ResizePosition.CenterLeft;
        else
          resizeControlParams.Position = ResizePosition.TopCenter;
        list.Add(resizeControlParams);
      }
      if (list.Count > 0)
      {
        m_ResizeControls = m_BaseApp.GetResizeControls(this, sender, list) as List<IResizeControl>;
      }
    }

    /// <summary>
    /// Creates the resize controls for the selected resizeable object.
    /// </summary>
    /// <param name="sender"></param>
    public virtual void SetResizeControls(IResizeableObject sender)
    {
      // Clears the old owner's handles, then asks the adapter to run ResizeReentranceCallback
      // under the Resize flag with the new owner, which builds the handles when it runs.
      ClearResizeControls(m_ResizeControlOwner);

      m_ResizeControlOwner = sender;

      m_BaseApp.PreventReentrance(ReentranceFlag.Resize, ResizeReentranceCallback, sender);
    }

    private void ResizeReentranceCallback(object obj)
    {
      foreach (IResizeControl control in m_ResizeControls)
        control.Dispose();

      m_ResizeControls.Clear();

      // Handles are shown only for a single selection; with more than one selected object the
      // owner is cleared.
      if (SelectionHandler.Count > 1)
        obj = null;

      if (obj == null)
      {
        m_ResizeControlOwner = null;
      }
      else
      {
        // If the owner was cleared in the meantime, no handles are built.
        if (m_ResizeControlOwner == null)
          return;

        BaseControl resizeable = obj as BaseControl;

        CreateResizeControls(resizeable);
      }
    }

    /// <summary>
    /// Creates the resize controls.
    /// </summary>
    /// <param name="resizeable"></param>
    private void CreateResizeControls(BaseControl resizeable)
    {
      // Creates up to eight handles: an edge handle for each single flag, then a corner for each
      // pair of flags, numbered in that order. Positions come from the selection rectangle
      // multiplied by the zoom: rectangle (10, 20, 100, 40) with Up at zoom 2 places TopCenter at
      // (60, 20), scaled to (120, 40).
      Point tmp;
      Rectangle r;
      BaseControl.ResizeableFlags flag;
      List<ResizeControlParams> list;
      ResizeControlParams param;
      int index = 0;

      m_ResizeControlOwner = resizeable;

      // A null or unselected control still becomes the owner but gets no handles.
      if (resizeable == null || !resizeable.Selected)
        return;

      if (!resizeable.CanResize())
        return;

      m_ResizeControlOwner = resizeable;

      r = resizeable.SelectionRectangle;

      list = new List<ResizeControlParams>();

      flag = BaseControl.ResizeableFlags.Up;
      if ((resizeable.ResizeableFlag & flag) == flag)
      {
        tmp = new Point(r.Left + r.Width / 2, r.Top);
        tmp = new Point((int)(tmp.X * m_ZoomFactor), (int)(tmp.Y * m_ZoomFactor));
        param = new ResizeControlParams();
        param.Position = ResizePosition.TopCenter;
        param.Index = index++;
        param.Location = tmp;
        list.Add(param);
      }

      flag = BaseControl.ResizeableFlags.Down;
      if ((resizeable.ResizeableFlag & flag) == flag)
      {
        tmp = new Point(r.Left + r.Width / 2, r.Bottom);
        tmp = new Point((int)(tmp.X * m_ZoomFactor), (int)(tmp.Y * m_ZoomFactor));
        param = new ResizeControlParams();
        param.Position = ResizePosition.BottomCenter;
        param.Index = index++;
        param.Location = tmp;
        list.Add(param);
      }

      flag = BaseControl.ResizeableFlags.Left;
      if ((resizeable.ResizeableFlag & flag) == flag)
      {
        tmp = new Point(r.Left, r.Top + r.Height / 2);
        tmp = new Point((int)(tmp.X * m_ZoomFactor), (int)(tmp.Y * m_ZoomFactor));
        param = new ResizeControlParams();
        param.Position = ResizePosition.CenterLeft;
        param.Index = index++;
        param.Location = tmp;
        list.Add(param);
      }

      flag = BaseControl.ResizeableFlags.Right;
      if ((resizeable.ResizeableFlag & flag) == flag)
      {
        tmp = new Point(r.Right, r.Top + r.Height / 2);
        tmp = new Point((int)(tmp.X * m_ZoomFactor), (int)(tmp.Y * m_ZoomFactor));
        param = new ResizeControlParams();
        param.Position = ResizePosition.CenterRight;
        param.Index = index++;
        param.Location = tmp;
        list.Add(param);
      }

      flag = BaseControl.ResizeableFlags.Left | BaseControl.ResizeableFlags.Up;
      if ((resizeable.ResizeableFlag & flag) == flag)
      {
        tmp = new Point(r.Left, r.Top);
        tmp = new Point((int)(tmp.X * m_ZoomFactor), (int)(tmp.Y * m_ZoomFactor));
        param = new ResizeControlParams();
        param.Position = ResizePosition.TopLeft;
        param.Index = index++;
        param.Location = tmp;
        list.Add(param);
      }

      flag = BaseControl.ResizeableFlags.Left | BaseControl.ResizeableFlags.Down;
      if ((resizeable.ResizeableFlag & flag) == flag)
      {
        tmp = new Point(r.Left, r.Bottom);
        tmp = new Point((int)(tmp.X * m_ZoomFactor), (int)(tmp.Y * m_ZoomFactor));
        param = new ResizeControlParams();
        param.Position = ResizePosition.BottomLeft;
        param.Index = index++;
        param.Location = tmp;
        list.Add(param);
      }

      flag = BaseControl.ResizeableFlags.Right | BaseControl.ResizeableFlags.Up;
      if ((resizeable.ResizeableFlag & flag) == flag)
      {
        tmp = new Point(r.Right, r.Top);
        tmp = new Point((int)(tmp.X * m_ZoomFactor), (int)(tmp.Y * m_ZoomFactor));
        param = new ResizeControlParams();
        param.Position = ResizePosition.TopRight;
        param.Index = index++;
        param.Location = tmp;
        list.Add(param);
      }

      flag = BaseControl.ResizeableFlags.Right | BaseControl.ResizeableFlags.Down;
      if ((resizeable.ResizeableFlag & flag) == flag)
      {
        tmp = new Point(r.Right, r.Bottom);
        tmp = new Point((int)(tmp.X * m_ZoomFactor), (int)(tmp.Y * m_ZoomFactor));
        param = new ResizeControlParams();
        param.Position = ResizePosition.BottomRight;
        param.Index = index++;
        param.Location = tmp;
        list.Add(param);
      }

      if (list.Count > 0)
      {
        m_ResizeControls = m_BaseApp.GetResizeControls(this, resizeable, list) as List<IResizeControl>;
      }
    }

    internal virtual void RemoveControl(BaseControl baseControl)
    {
      baseControl.Dispose();
    }

    internal void DisposeControl(BaseControl baseControl, bool isDirectChild)
    {
      // Every reference the editor keeps to the control (focus, resize owner, capture, hover, drag
      // target, remembered background control) is cleared so later input never reaches a disposed
      // control. Only direct children are removed from a collection, chosen by
      // IsBackgroundControl.
      RemoveToolTipAreas(baseControl);

      if (m_FocusedControl == baseControl)
        m_FocusedControl = null;

      if (m_ResizeControlOwner == baseControl)
        ClearResizeControls(baseControl);

      if (m_FocusedControl == baseControl)
        m_FocusedControl = null;

      if (m_MouseDownControl == baseControl)
        m_MouseDownControl = null;

      if (m_MouseMoveControl == baseControl)
        m_MouseMoveControl = null;

      if (m_DragControl == baseControl)
        m_DragControl = null;

      if (m_SelectedBackgroundControl == baseControl)
        m_SelectedBackgroundControl = null;

      if (isDirectChild)
      {
        if (baseControl.IsBackgroundControl && m_BackgroundControls != null)
        {
          m_BackgroundControls.RemoveAutoplaceControl(baseControl);
          m_BackgroundControls.Remove(baseControl);
        }
        else
        {
          if (m_ForegroundControls != null)
          {
            m_ForegroundControls.RemoveAutoplaceControl(baseControl);
            m_ForegroundControls.Remove(baseControl);
          }
        }
      }
    }

    internal void SetChildIndex(BaseControl baseControl, int index)
    {
      // Reorders within the collection that holds the control; anything not in the foreground list
      // is assumed to be in the background list.
      if (m_ForegroundControls.Contains(baseControl))
        m_ForegroundControls.SetChildIndex(baseControl, index);
      else
        m_BackgroundControls.SetChildIndex(baseControl, index);
    }

    internal void AddAutoplaceControl(BaseControl baseControl, bool append)
    {
      // Chooses the collection by IsBackgroundControl, while SetChildIndex and
      // RemoveAutoplaceControl decide by membership of the foreground list.
      if (baseControl.IsBackgroundControl)
        m_BackgroundControls.AddAutoplaceControl(baseControl, append);
      else
        m_ForegroundControls.AddAutoplaceControl(baseControl, append);
    }

    internal void RemoveAutoplaceControl(BaseControl baseControl)
    {
      if (m_ForegroundControls.Contains(baseControl))
        m_ForegroundControls.RemoveAutoplaceControl(baseControl);
      else
        m_BackgroundControls.RemoveAutoplaceControl(baseControl);
    }

    internal void SetRefresh(bool refresh)
    {
      // Turning refresh off suppresses drawing and invalidation; turning it back on repaints
      // nothing by itself.
      m_Refresh = refresh;
    }

    internal void Invalidate()
    {
      if (m_Refresh)
        m_BaseApp.InvalidateView();
    }

    internal void Invalidate(Rectangle rect)
    {
      if (m_Refresh)
      {
        // Editor rectangles are zoomed and grown by 2 pixels on each side: (10, 10, 20, 20) at
        // zoom 1.5 becomes (15, 15, 30, 30), then (13, 13, 34, 34).
        rect = Rectangle.Ceiling(new RectangleF(rect.X * m_ZoomFactor,
                                                rect.Y * m_ZoomFactor,
                                                rect.Width * m_ZoomFactor,
                                                rect.Height * m_ZoomFactor));
        rect.Inflate(2, 2);
        m_BaseApp.InvalidateView(rect, true);
      }
    }

    internal void InvalidateControl(Rectangle rect, bool invalidateChildren)
    {
      if (m_Refresh)
      {
        rect = Rectangle.Ceiling(new RectangleF(rect.X * m_ZoomFactor,
                                                rect.Y * m_ZoomFactor,
                                                rect.Width * m_ZoomFactor,
                                                rect.Height * m_ZoomFactor));
        rect.Inflate(2, 2);
        // Same conversion as Invalidate(Rectangle), with the caller deciding the second argument
        // to InvalidateView.
        m_BaseApp.InvalidateView(rect, invalidateChildren);
      }
    }

    internal void Refresh()
    {
      if (m_Refresh)
        m_BaseApp.Refresh();
    }

    public virtual void VisibilityRectChanged(bool updateState)
    {
      // Hidden editors skip the update. When the adapter's view is not visible, every control is
      // marked invisible instead of being given the visible area.
      if ((m_Hidden))
        return;

      Rectangle visibleRect = GetVisibleRectangle();

      if (m_BaseApp.IsVisible())
      {
        foreach (BaseControl baseControl in m_BackgroundControls)
          baseControl.VisibleRectChanged(visibleRect, updateState);
        foreach (BaseControl baseControl in m_ForegroundControls)
          baseControl.VisibleRectChanged(visibleRect, updateState);
      }
      else
      {
        foreach (BaseControl baseControl in m_BackgroundControls)
        {
          baseControl.Visible = false;
          baseControl.VisibilityChanged(updateState);
        }
        foreach (BaseControl baseControl in m_ForegroundControls)
        {
          baseControl.Visible = false;
          baseControl.VisibilityChanged(updateState);
        }
      }
      Invalidate();
    }

    internal Rectangle GetVisibleRectangle()
    {
      // The view's visible rectangle in editor units: (300, 150, 600, 450) at zoom 1.5 gives (200,
      // 100, 400, 300), with each value rounded up.
      RectangleF visibleRectangle  = m_BaseApp.GetVisibleRect();
      visibleRectangle             = new RectangleF(visibleRectangle.X / m_ZoomFactor,
                                                    visibleRectangle.Y / m_ZoomFactor,
                                                    visibleRectangle.Width / m_ZoomFactor,
                                                    visibleRectangle.Height / m_ZoomFactor);
      return Rectangle.Ceiling(visibleRectangle);
    }

    internal virtual void SelectionChanged(bool updateLocalSelection)
    {
      // Both guards matter: the handler is null before Init, and Init calls this right after
      // creating it.
      if (m_BaseApp != null && m_SelectionHandler != null)
        m_BaseApp.SelectionChanged(m_SelectionHandler.GetSelection(), m_SelectionHandler.GetSelectedControlIds(), updateLocalSelection);
    }

    public virtual Size GetSize()
    {
      return m_Size;
    }

    internal void GotoConnectionTarget(object connector)
    {
      m_BaseApp.GotoConnectionTarget(connector);
    }

    internal void GotoObject(object obj)
    {
      m_BaseApp.Goto(obj);
    }

    internal void OpenObject(object obj)
    {
      m_BaseApp.Open(obj);
    }

    internal void OpenTarget(object obj)
    {
      m_BaseApp.OpenTarget(obj);
    }
   
    internal void LogException(EsException ex)
    {
      m_BaseApp.LogMessage(ex.Message, ex.ErrorLevel, ex.Editor);
    }

    internal object GetObject(string attribute)
    {
      return m_BaseApp.GetObject(attribute);
    }

    protected virtual IImageObject GetBackGroundImage(out float imageGamma)
    {
      // This base has no background image; the gamma output is 0 and only used when an image is
      // returned.
      imageGamma = 0;

      return null;
    }

    protected virtual void OnMouseWheel(ExtendedMouseEventArgs e)
    {
      if ((e.Keys & Keys.Control) != 0)
      {
        float zoomFactor;

        // With Ctrl held, the wheel delta sets the step: +120 multiplies the zoom by 1.2 and -120
        // by 100 / 120, about 0.83. The visible area is updated for every wheel event, Ctrl or
        // not.
        if (e.Delta > 0)
          zoomFactor = e.Delta / 100.0f;
        else
          zoomFactor = 100.0f / -e.Delta;

        SetZoom(m_ZoomFactor * zoomFactor, true);
        e.Handled = true;
      }
      VisibilityRectChanged(false);
    }

    protected virtual void OnMouseEnter(ExtendedMouseEventArgs e)
    {
    }

    protected virtual void OnMouseLeave(ExtendedMouseEventArgs e)
    {
    }

    protected virtual void OnMouseDown(ExtendedMouseEventArgs e)
    {
    }

    protected virtual void OnMouseMove(ExtendedMouseEventArgs e)
    {
    }

    protected virtual void OnMouseUp(ExtendedMouseEventArgs e)
    {
    }

    protected virtual void OnDoubleClick(ExtendedMouseEventArgs e)
    {
    }

    private ExtendedMouseEventArgs GetControlMouseEventArgs(BaseControl control, ExtendedMouseEventArgs e)
    {
      // Makes the position relative to the control: (120, 80) with the control at (100, 50) gives
      // (20, 30). The copy starts unhandled, so callers copy Handled back themselves.
      Point location = new Point(e.X - control.EditorLocation.X, e.Y - control.EditorLocation.Y);
      return new ExtendedMouseEventArgs(e.Button, e.Clicks, location.X, location.Y, e.Delta, e.Keys);
    }

    protected virtual void OnDragEnterEditor(ExtendedDragEventArgs e)
    {
    }

    protected virtual void OnDragLeaveEditor()
    {
    }

    protected virtual void OnDragEnter(ExtendedDragEventArgs e)
    {
    }

    protected virtual void OnDragLeave()
    {
    }

    protected virtual void OnDragOver(ExtendedDragEventArgs e)
    {
    }

    protected virtual void OnDragDrop(ExtendedDragEventArgs e)
    {
    }

    protected virtual void OnKeyDown(KeyEventArgs e)
    {
    }

    protected virtual void OnKeyUp(KeyEventArgs e)
    {
    }

    protected virtual void OnKeyPress(KeyPressEventArgs e)
    {
    }

    private ExtendedDragEventArgs GetControlDragEventArgs(BaseControl control, ExtendedDragEventArgs e)
    {
      // Same conversion for drag args; effect, data and key state are carried over.
      Point location = new Point(e.X - control.EditorLocation.X, e.Y - control.EditorLocation.Y);

      return new ExtendedDragEventArgs(location.X, location.Y, e.AllowedEffect, e.Data, e.Effect, e.KeyState, e.Keys);
    }

    internal virtual void OnPaint(IGraphics graphics, bool dragCopy)
    {
    }

    protected bool ScrollToMouse(int xMouse, int yMouse)
    {
      int     scrollX = 0;
      int     scrollY = 0;
      int     mul     = 5;

      // The editor point is zoomed and the scroll position added before the edge tests; the usable
      // size excludes the scroll bars plus 3 pixels.
      xMouse = (int)(xMouse * m_ZoomFactor);
      yMouse = (int)(yMouse * m_ZoomFactor);
      Size editorSize = m_BaseApp.GetParentSize();
      editorSize.Width  -= SystemInformation.VerticalScrollBarWidth + 3;
      editorSize.Height -= SystemInformation.HorizontalScrollBarHeight + 3;

      Point scrollPos = m_BaseApp.GetScrollPosition();
      xMouse += scrollPos.X;
      yMouse += scrollPos.Y;

      if (xMouse < 0)
        xMouse = 0;
      if (yMouse < 0)
        yMouse = 0;
      // Within 20 pixels of an edge the step is five times the depth into the band, capped at 8
      // either way: x 5 gives (5 - 20) * 5 = -75, clamped to -8. Returns true only when it
      // scrolled.
      if (xMouse < ScrollViewBounds)
      {
        scrollX = xMouse - ScrollViewBounds;
        scrollX *= mul;
      }
      else
      {
        scrollX = editorSize.Width - xMouse;
        if (scrollX < ScrollViewBounds)
        {
          scrollX = ScrollViewBounds - scrollX;
          scrollX *= mul;
        }
        else
          scrollX = 0;
      }

      if (yMouse < ScrollViewBounds)
      {
        scrollY = yMouse - ScrollViewBounds;
        scrollY *= mul;
      }
      else
      {
        scrollY = editorSize.Height - yMouse;
        if (scrollY < ScrollViewBounds)
        {
          scrollY = ScrollViewBounds - scrollY;
          scrollY *= mul;
        }
        else
          scrollY = 0;
      }

      if (scrollX != 0 || scrollY != 0)
      {
        if (scrollX > MaxAutoScroll) scrollX = MaxAutoScroll;
        if (scrollY > MaxAutoScroll) scrollY = MaxAutoScroll;
        if (scrollX < -MaxAutoScroll) scrollX = -MaxAutoScroll;
        if (scrollY < -MaxAutoScroll) scrollY = -MaxAutoScroll;

        // The current position is negated before the step is added.
        SetScrollPosition(new Point(-scrollPos.X + scrollX,
                                    -scrollPos.Y + scrollY));
        return true;
      }
      return false;
    }

    protected void ScrollTo(Point scrollPos)
    {
      // Centres the view on an editor point: (400, 300) at zoom 2 becomes (800, 600), and
      // subtracting half of a 1000 x 800 parent gives (300, 200).
      Size editorSize = m_BaseApp.GetParentSize();
      scrollPos = Point.Ceiling(new PointF(scrollPos.X * m_ZoomFactor,
                                        scrollPos.Y * m_ZoomFactor));
      scrollPos.X -= editorSize.Width  / 2;
      scrollPos.Y -= editorSize.Height / 2;

      SetScrollPosition(scrollPos);
    }

    public Point GetScrollPosition()
    {
      return m_BaseApp.GetScrollPosition();
    }

    public void SetScrollPosition(Point position)
    {
      m_BaseApp.SetScrollPosition(position);
    }

    public void ScrollToSelection()
    {
      BaseControl control;
      int minX = int.MaxValue;
      int maxX = int.MinValue;
      int minY = int.MaxValue;
      int maxY = int.MinValue;
      int x, y;
      Point scrollPos;

      // Collects the centres of selected controls and connections and scrolls to the middle of
      // their spread; if the editor itself is selected, the target is (0, 0). Other selectable
      // types are ignored.
      foreach (ISelectableObject selectableObject in m_SelectionHandler)
      {
        if (selectableObject is BaseEditor)
        {
          minX = 0;
          maxX = 0;
          minY = 0;
          maxY = 0;
          break;
        }
        else if (selectableObject is BaseControl)
        {
          control = selectableObject as BaseControl;
          x = control.EditorLocation.X + control.Width / 2;
          y = control.EditorLocation.Y + control.Height / 2;
          if (x < minX)
            minX = x;
          if (x > maxX)
            maxX = x;
          if (y < minY)
            minY = y;
          if (y > maxY)
            maxY = y;
        }
        else if (selectableObject is Connection)
        {
          scrollPos = (selectableObject as Connection).GetCenter();
          if (scrollPos.X < minX)
            minX = scrollPos.X;
          if (scrollPos.X > maxX)
            maxX = scrollPos.X;
          if (scrollPos.Y < minY)
            minY = scrollPos.Y;
          if (scrollPos.Y > maxY)
            maxY = scrollPos.Y;
        }
      }
      scrollPos = new Point(minX + (maxX - minX) / 2, minY + (maxY - minY) / 2);

      ScrollTo(scrollPos);
    }

    internal Image DrawToBitmap(Rectangle rectangle)
    {
      // The caller owns the returned bitmap. The graphics is shifted so the rectangle's corner
      // lands at (0, 0), filled with BackColor and drawn at zoom 1; if DoDraw declines, only the
      // fill remains.
      Bitmap       bitmap   = new Bitmap(rectangle.Width, rectangle.Height);
      IGraphics    graphics = new DotNetGraphics(Graphics.FromImage(bitmap), 1.0f);

      graphics.BeginObject("Editor", null, false);
      graphics.TranslateTransform(-rectangle.X, -rectangle.Y);
      IBrush backBrush = graphics.GetBrush(BackColor);
      graphics.FillRectangle(backBrush, rectangle);
      backBrush.Dispose();

      DrawImage(graphics);
      graphics.EndObject("Editor", null);

      graphics.Dispose();

      return bitmap;
    }

    protected void DrawImage(IGraphics graphics)
    {
      // Forces zoom 1 and draw-to-image mode for one DoDraw; the zoom is restored afterwards,
      // while the draw flags are reset to false rather than to their earlier values.
      float zoom = m_ZoomFactor;

      SetDrawFlags(true, false);
      m_ZoomFactor = 1.0f;
      DoDraw(graphics);
      m_ZoomFactor = zoom;
      SetDrawFlags(false, false);
    }

    protected virtual void DrawFinally(IGraphics graphics)
    {
    }

    protected void SetAppSize()
    {
      // The view size is the editor size times the zoom, rounded up: 800 x 600 at zoom 1.25 gives
      // 1000 x 750.
      SizeF editorSize = new SizeF(m_Size.Width * m_ZoomFactor, m_Size.Height * m_ZoomFactor);

      m_BaseApp.SetSize(Size.Ceiling(editorSize));
    }

    protected virtual bool LassoReleased()
    {
      // Returns false, meaning the release is not handled; overrides find the lasso in m_Lasso.
      return false;
    }

    internal virtual void UpdateToolTipRectangles()
    {
      // Rebuilds the adapter's tooltip areas from foreground controls only.
      IList<Rectangle> rectangles = new List<Rectangle>();

      m_BaseApp.ClearToolTipAreas();

      foreach (BaseControl baseControl in ForegroundControls)
        baseControl.AddTooltipRectangles(ref rectangles);

      m_BaseApp.AddRangeToToolTipAreas(rectangles);
    }

    protected void RemoveToolTipAreas(BaseControl baseControl)
    {
      // Removes each area the control reports, one adapter call per rectangle.
      IList<Rectangle> rectangles = new List<Rectangle>();

      baseControl.RemoveTooltipRectangles(ref rectangles);

      foreach (Rectangle rectangle in rectangles)
        m_BaseApp.RemoveToolTipArea(rectangle);

    }

    protected virtual BaseControl FindControl(IEL logObject)
    {
      BaseControl control = null;

      // Foreground controls win when both collections have a control for the object.
      control = ForegroundControls.FindControl(logObject);
      if (control != null)
        return control;

      return BackgroundControls.FindControl(logObject);
    }

    protected virtual Point TransformPoint(Point point)
    {
      return point;
    }

    protected virtual List<ISelectableObject> GetSelectableObjectsAtPosition(ExtendedMouseEventArgs e)
    {
      return null;
    }

    private RectangleF GetClipRectangle(RectangleF clipRect, Rectangle rectangle)
    {
      // Clips a control rectangle to the frame clip and grows it by one pixel: clip (10, 10, 100,
      // 100) and rectangle (0, 0, 50, 200) give X 10, Y 10, width 50, height 100, then (9, 9, 52,
      // 102). Moving X or Y keeps the width and height.
      RectangleF returnValue = rectangle;

      if (returnValue.X < clipRect.X)
        returnValue.X = clipRect.X;
      if (returnValue.Y < clipRect.Y)
        returnValue.Y = clipRect.Y;
      if (returnValue.Right > clipRect.Right)
        returnValue.Width = clipRect.Right - returnValue.X;
      if (returnValue.Bottom > clipRect.Bottom)
        returnValue.Height = clipRect.Bottom - returnValue.Y;

      returnValue.Inflate(1, 1);

      return returnValue;
    }

    internal void StartDragInternal(Point point, Keys keys)
    {
      // If there was an internal drag start, the point was in a connection or in 
      // whitespace and was not previously selected. If the drag start comes in now,
      // then the data must be created immediatly.
      if (m_InternalDragStart)
      {
        // m_DragStarted is true only while StartDrag runs, so a drop handled by DoDragDrop within
        // that call keeps the selection.
        m_DragStarted = true;
        StartDrag(point, keys);
        m_DragStarted = false;
      }
    }

    internal virtual bool StartDrag(Point point, Keys keys)
    {
      // Only a selection whose first object is a BaseControl can be dragged.
      if (this.SelectionHandler.Count < 1)
        return false;

      if (SelectionHandler[0] is BaseControl)
        return StartDragControl(point, keys);

      return false;
    }

    protected virtual bool StartDragControl(Point point, Keys keys)
    {
      int          minLeft    = int.MaxValue,
                   maxRight   = int.MinValue;
      int          minTop     = minLeft,
                   maxBottom  = maxRight;
      List<IEL>    selection  = new List<IEL>();

      Draging = true;

      // The drag bounds are the union of selected BaseControls whose object is not deleted, and
      // movable ones are flagged as dragging: controls at (10, 10) sized 50 x 30 and at (100, 40)
      // sized 20 x 20 give (10, 10, 110, 50).
      foreach (ISelectableObject control in this.SelectionHandler)
      {
        if (control.BLObject != null)
        {
          selection.Add(control.BLObject);

          BaseControl baseControl = control as BaseControl;
          if (baseControl != null && !control.BLObject.IsDeleted)
          {
            if(control.Movable)
              control.IsDraging = true;

            Point location    = baseControl.EditorLocation;
            if (location.X < minLeft)
              minLeft = location.X;
            if (location.X + baseControl.Size.Width > maxRight)
              maxRight = location.X + baseControl.Size.Width;
            if (location.Y < minTop)
              minTop = location.Y;
            if (location.Y + baseControl.Size.Height > maxBottom)
              maxBottom = location.Y + baseControl.Size.Height;
          }
        }
      }

      System.Windows.Forms.IDataObject dataObject;
      DragDropEffects dragDropEffect;
      // The adapter builds the data object and allowed effect; when it declines, no drag starts
      // and false is returned.
      if (m_BaseApp.GetClipboardObject(selection, out dataObject, out dragDropEffect, keys))
      {
        Point dragPoint = TransformPoint(point);

        Rectangle rect = new Rectangle(minLeft, minTop, maxRight - minLeft, maxBottom - minTop);

        if (m_DragImages != null)
        {
          m_DragImages.Dispose();
          m_DragImages = null;
        }

        // Drag images are built only when the data asks for them with a true bool, and are stored
        // back as bytes for DoDragEnter to decode.
        object data = dataObject.GetData(CommonGlobals.ClipboardFormatUseDragImages);
        if (data != null && data is bool && ((bool)data))
        {
          // Create the Drag Images
          m_DragImages = this.SelectionHandler.MakeDragImages(rect);
          dataObject.SetData(CommonGlobals.ClipboardFormatDragImages, m_DragImages.ToByte());
        }

        // Store the drag-point offset because otherwise it is lost during
        // data type conversion and copy/paste operations.
        string clipboardOffset = dragPoint.X.ToString() + ";" + dragPoint.Y.ToString();
        // The strings use ToString with the current culture; DoDragOver reads the location offset
        // back as "x;y". The mouse offset is relative to the drag bounds: point (30, 20) with
        // bounds at (10, 10) gives "20;10".
        dataObject.SetData(CommonGlobals.ClipboardLocationOffset, clipboardOffset);

        clipboardOffset = m_ZoomFactor.ToString();
        dataObject.SetData(CommonGlobals.ClipboardFormatZoomFactor, clipboardOffset);

        clipboardOffset = rect.Width.ToString() + ";" + rect.Height.ToString();
        dataObject.SetData(CommonGlobals.ClipboardFormatSize, clipboardOffset);

        clipboardOffset = (point.X - rect.X).ToString() + ";" + (point.Y - rect.Y).ToString();
        dataObject.SetData(CommonGlobals.ClipboardMouseOffsetToObject, clipboardOffset);

        // Invoke Drag&Drop
        m_BaseApp.DoDragDrop(dataObject, dragDropEffect);
        m_BaseApp.SetDragOperation(CommonGlobals.DragOperation.Control);

        // Dragging flags are cleared on every selected object once the adapter's DoDragDrop has
        // returned.
        foreach(ISelectableObject control in this.SelectionHandler)
          control.IsDraging =  false;

        return true;
      }
      return false;
    }

    public DragAction QueryContinueDrag(DragAction action)
    {
      if (action == DragAction.Drop)
        return DragAction.Continue;
      else if (action == DragAction.Continue)
        return DragAction.Drop;
      else
        return action;
    }

    protected virtual bool EnterDrag(DragDropEffects allowedEffects, System.Windows.Forms.IDataObject dataObject)
    {
      // Declines every drag that arrives through DoDragEnter(DragDropEffects, IDataObject).
      return false;
    }
  }
}
