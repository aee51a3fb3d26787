namespace Siemens.Welrator.FunctionCharts.EditorKernel
{

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Drawing2D = System.Drawing.Drawing2D;

/// <summary>
/// Base class of the controls shown by a <see cref="BaseEditor" />
/// </summary>
abstract internal class BaseControl : IDisposable, IResizeableObject, IDrawable
{
    #region resizeable flags enum

    /// <summary>
    /// Combine values to say which edges of the control may be dragged; None means it cannot be
    /// resized from any side.
    /// </summary>
    [FlagsAttribute]
    public enum ResizeableFlags
    {
        None   = 0x00,
        Left   = 0x01,
        Right  = 0x02,
        Up     = 0x04,
        Down   = 0x08,
        Horizontal = Left  | Right,
        Vertical   = Up    | Down,
        All        = Left  | Right | Up | Down
    }

    #endregion

    #region abstract methods

    /// <summary>
    /// Gets the autoplace bounds for place at grid and optimize FC.
    /// </summary>
    /// <returns>Bounding rectangle that contains all elements.</returns>
    public abstract Rectangle GetAutoplaceBounds();

    /// <summary>
    /// Supplies the tooltip with info for this control.
    /// </summary>
    /// <param name="tooltip">Tooltip to display the information at.</param>
    /// <param name="location">Current mouse location.</param>
    /// <returns>True when the information is complete and ready to be displayed.</returns>
    public abstract bool RequestToolTipInfo(IESPTooltip tooltip, Point location);

    /// <summary>
    /// Gets the test system object of this control.
    /// </summary>
    /// <returns>The test system object.</returns>
    public abstract ITestObject GetAccessibleObject();

    /// <summary>
    /// Gets the tooltip rectangles. Only recursively called for controls that return false for <see cref="IsBackgroundControl"/>
    /// if drawing to an image.
    /// </summary>
    /// <param name="rectangles">Currently flagged rectangles.</param>
    /// <returns>rectangle of this control considering its children.</returns>
    protected abstract System.Drawing.Region GetControlTooltipRectangle(ref IList<Rectangle> rectangles);


    /// <summary>
    /// Gets the color of the selected.
    /// </summary>
    /// <value>The color of the selected.</value>
    public abstract Color SelectedColor
    {
        get;
    }

    /// <summary>
    /// Gets a value indicating whether this control is movable.
    /// </summary>
    /// <value>
    ///   <c>true</c> if movable; otherwise, <c>false</c>.
    /// </value>
    public abstract bool Movable
    {
        get;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is selectable.
    /// </summary>
    /// <value>
    ///   <c>true</c> if selectable; otherwise, <c>false</c>.
    /// </value>
    public abstract bool Selectable
    {
        get;
    }

    /// <summary>
    /// Gets the CustomObject for IDrawable.CustomObjects.
    /// </summary>
    /// <value>The object for IDrawable.CustomObjects.</value>
    /// <remarks>Implementers may return null</remarks>
    protected abstract object DrawableCustomsObject
    {
        get;
    }

    #endregion

    #region getter/setter encapsulation

    /// <summary>
    /// Gets the logic layer object that is represented by this control.
    /// </summary>
    /// <returns></returns>
    public abstract IEL GetBlObject();

    #endregion //getter/setter encapsulation

    #region members

    /// <summary>
    /// Children are kept in two lists. A child sits in exactly one of them, chosen by its own
    /// m_Background flag, and every add and remove must use that same flag.
    /// </summary>
    protected BaseControlCollection m_ForegroundControls;
    protected BaseControlCollection m_BackgroundControls;
    private BaseControl m_Parent;

    protected BaseEditor m_ParentEditor;
    private Point m_Location;
    private Size m_Size;
    /// <summary>
    /// Top left of this control in editor coordinates, which is its own Location plus the Locations
    /// of all parents. UpdateEditorLocation keeps it current.
    /// </summary>
    protected Point m_EditorLocation;
    private string m_Name;
    private Color m_BackColor;
    private object m_Tag;
    private bool m_LayoutSuspended;
    private int m_Level;
    private bool m_Visible;
    protected bool m_Background;
    private bool m_IsDraging;

    protected ResizeableFlags m_ResizeableFlags;

    protected bool m_Selected;

    private int m_Id;

    /// <summary>
    /// Shared counter for m_Id. Equals, GetHashCode, CtrlId and the object names passed to
    /// BeginObject and EndObject all rely on each instance getting its own value here.
    /// </summary>
    private static int s_NextId;

    #endregion

    #region public properties

    internal int Id { get => m_Id; }

    /// <summary>
    /// Gets a value indicating whether this instance is selected.
    /// </summary>
    /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
    public virtual bool Selected
    {
        get
        {
            return m_Selected;
        }
    }

    /// <summary>
    /// The base only stores the flag; mouseDown and keys are left for overrides.
    /// </summary>
    public virtual void Select(bool selected, Point mouseDown, Keys keys)
    {
        m_Selected = selected;
    }

    public virtual bool IsDraging
    {
        get
        {
            return m_IsDraging;
        }
        set
        {
            m_IsDraging = value;
        }
    }

    public bool IsBackgroundControl
    {
        get
        {
            return m_Background;
        }
    }

    public bool Visible
    {
        get
        {
            return m_Visible;
        }
        set
        {
            // Setting the flag already pushes the new value to all children, with updateState
            // false.
            m_Visible = value;
            VisibilityChanged(false);
        }
    }

    public Point EditorLocation
    {
        get
        {
            return m_EditorLocation;
        }
    }

    /// <summary>
    /// Gets or sets the location.
    /// </summary>
    /// <value>The location.</value>
    public Point Location
    {
        get
        {
            return m_Location;
        }
        set
        {
            // Moving a control also updates the editor location of every descendant.
            // SetLocationWithoutUpdate skips that walk.
            m_Location = value;
            UpdateEditorLocation();
        }
    }

    public Size Size
    {
        get
        {
            return m_Size;
        }
        set
        {
            // Changing the size neither invalidates nor touches the children.
            m_Size = value;
        }
    }

    public int X
    {
        get
        {
            return m_Location.X;
        }
    }

    public int Y
    {
        get
        {
            return m_Location.Y;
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

    public Rectangle Bounds
    {
        get
        {
            return new Rectangle(Location, Size);
        }
        set
        {
            Location = value.Location;
            Size = value.Size;
        }
    }

    public ResizeableFlags ResizeableFlag
    {
        get
        {
            return m_ResizeableFlags;
        }
        set
        {
            m_ResizeableFlags = value;
        }
    }


    public string Name
    {
        get
        {
            return m_Name;
        }
        set
        {
            m_Name = value;
        }
    }


    public BaseControl Parent
    {
        get
        {
            return m_Parent;
        }
        set
        {
            // Assigning the current parent again does nothing, so the child keeps its place in the
            // parent's list.
            if (m_Parent == value)
                return;

            // Removal must happen while m_Parent still points to the old parent, and
            // AddToParentControls reads m_Parent, so the assignment has to sit between the two
            // steps.
            if (m_Parent != null)
            {
                if (m_Background)
                {
                    m_Parent.BackgroundControls.Remove(this);
                }
                else
                {
                    m_Parent.ForegroundControls.Remove(this);
                }
            }

            m_Parent = value;

            if (m_Parent != null)
            {
                AddToParentControls(!m_Background);
                // The editor location depends on the parent chain, so it is refreshed once the new
                // parent is known. Setting null leaves the old editor location in place.
                UpdateEditorLocation();
            }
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

    public object Tag
    {
        get
        {
            return m_Tag;
        }
        set
        {
            m_Tag = value;
        }
    }

    /// <summary>
    /// Gets or sets the parent editor.
    /// </summary>
    /// <value>The parent editor.</value>
    public BaseEditor ParentEditor
    {
        get
        {
            return m_ParentEditor;
        }
        set
        {
            m_ParentEditor = value;
        }
    }

    /// <summary>
    /// Gets or sets the level.
    /// </summary>
    /// <value>The level.</value>
    protected int Level
    {
        get
        {
            return m_Level;
        }
        set
        {
            m_Level = value;
        }
    }

    public virtual Rectangle SelectionRectangle
    {
        get
        {
            return new Rectangle();
        }
    }

    public virtual Rectangle HoverRectangle
    {
        get
        {
            return new Rectangle();
        }
    }

    /// <summary>
    /// This is the same string used as the object name in DoDraw.
    /// </summary>
    public string CtrlId { get => m_Id.ToString(); }

    #endregion

    #region public events

    public event EventHandler<ExtendedMouseEventArgs> MouseDown;
    public event EventHandler<ExtendedMouseEventArgs> MouseMove;
    public event EventHandler<ExtendedMouseEventArgs> MouseUp;
    public event EventHandler<ExtendedMouseEventArgs> DoubleClick;
    public event EventHandler<ExtendedMouseEventArgs> MouseEnter;
    public event EventHandler<ExtendedMouseEventArgs> MouseLeave;
    public event EventHandler<ExtendedMouseEventArgs> MouseHover;

    public event EventHandler<ExtendedDragEventArgs> DragOver;
    public event EventHandler<ExtendedDragEventArgs> DragDrop;
    public event EventHandler<ExtendedDragEventArgs> DragEnter;
    public event EventHandler DragLeave;

    #endregion

    #region construction / destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseControl"/> class.
    /// </summary>
    /// <param name="editor">The editor.</param>
    public BaseControl(BaseEditor editor)
    {
        SuspendLayout();

        m_Background = false;
        m_Id = s_NextId++;
        m_ParentEditor = editor;
        m_LayoutSuspended = false;
        m_Visible = false;
        m_IsDraging = false;
        m_Level = 0;
        m_Selected = false;

        m_ForegroundControls = new BaseControlCollection(this);
        m_BackgroundControls = new BaseControlCollection(this);
    }

    public virtual void PostCreate()
    {
        // Only clears the suspended flag. Unlike ResumeLayout(), it requests no repaint.
        ResumeLayout(false);
    }

    /// <summary>
    /// Releases all resources used by this <see cref="BaseControl"/>.
    /// </summary>
    public virtual void Dispose()
    {
        // Detach first so the parent no longer lists or draws this control. Parent is not cleared
        // afterwards, so the editor's second argument is true only for a control that never had a
        // parent.
        if (Parent != null)
        {
            if (m_Background)
            {
                Parent.BackgroundControls.Remove(this);
            }
            else
            {
                Parent.ForegroundControls.Remove(this);
            }
        }

        if (m_ParentEditor != null)
        {
            m_ParentEditor.DisposeControl(this, Parent == null);
        }
        // Children are disposed last, after the editor has dropped this control.
        m_BackgroundControls.Dispose();
        m_ForegroundControls.Dispose();
    }

    #endregion

    #region public invalidate members

    public void Invalidate()
    {
        // While layout is suspended or no editor is set, invalidation requests are dropped, not
        // queued.
        if (!m_LayoutSuspended)
        {
            if (m_ParentEditor != null)
            {
                m_ParentEditor.InvalidateControl(new Rectangle(GetEditorTopLeft(), m_Size), false);
            }
        }
    }

    public void Invalidate(bool invalidateChildren)
    {
        if (!m_LayoutSuspended)
        {
            if (m_ParentEditor != null)
            {
                m_ParentEditor.InvalidateControl(new Rectangle(GetEditorTopLeft(), m_Size), invalidateChildren);
            }
        }
    }

    public void Invalidate(Rectangle rc)
    {
        if (!m_LayoutSuspended)
        {
            if (m_ParentEditor != null)
            {
                Rectangle c2 = rc;
                // rc is local to this control, and offsetting it by the editor top left turns it
                // into editor coordinates. Example: rc (2,3,10,10) with top left (100,50) becomes
                // (102,53,10,10).
                c2.Offset(GetEditorTopLeft());
                m_ParentEditor.InvalidateControl(c2, false);
            }
        }
    }

    public void Invalidate(Rectangle rc, bool invalidateChildren)
    {
        if (!m_LayoutSuspended)
        {
            if (m_ParentEditor != null)
            {
                Rectangle c2 = rc;
                c2.Offset(GetEditorTopLeft());
                m_ParentEditor.InvalidateControl(c2, invalidateChildren);
            }
        }
    }

    #endregion

    #region public methods

    public virtual void Refresh()
    {
        Invalidate(true);
    }

    /// <summary>
    /// Suspends the layout.
    /// </summary>
    public void SuspendLayout()
    {
        m_LayoutSuspended = true;
    }

    public void ResumeLayout()
    {
        ResumeLayout(true);
    }

    /// <summary>
    /// Resumes the layout.
    /// </summary>
    public void ResumeLayout(bool performLayout)
    {
        m_LayoutSuspended = false;
        if (performLayout)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Adds the tooltip rectangles.
    /// </summary>
    /// <param name="rectangles">The rectangles.</param>
    internal void AddTooltipRectangles(ref IList<Rectangle> rectangles)
    {
        // A fresh list is used so that the exclusion step in GetTooltipRectangles only cuts out
        // rectangles of this subtree, not entries already in the caller's list.
        IList<Rectangle> controlRectangles = new List<Rectangle>();
        GetTooltipRectangles(ref controlRectangles);

        foreach (Rectangle r in controlRectangles)
        {
            rectangles.Add(r);
        }
    }

    /// <summary>
    /// Removes the tooltip rectangles.
    /// </summary>
    /// <param name="rectangles">The rectangles.</param>
    internal void RemoveTooltipRectangles(ref IList<Rectangle> rectangles)
    {
        // Removal is by value, so it only matches while the control and its children keep the
        // geometry they had when the rectangles were added. Call this before moving or resizing.
        // Each Remove drops only the first equal entry.
        IList<Rectangle> controlRectangles = new List<Rectangle>();
        GetTooltipRectangles(ref controlRectangles);

        foreach (Rectangle r in controlRectangles)
        {
            rectangles.Remove(r);
        }
    }

    /// <summary>
    /// Gets the tooltip rectangles. Only recursively called for controls that return false for <see cref="IsBackgroundControl"/>.
    /// </summary>
    /// <param name="rectangles">Currently flagged rectangles.</param>
    protected virtual void GetTooltipRectangles(ref IList<Rectangle> rectangles)
    {
        // The order is own region, then children, then the exclusion. Children must be collected
        // before excluding, or the control's area would overlap theirs.
        Region controlRegion = GetControlTooltipRectangle(ref rectangles);

        // With the identity matrix, the scans come back in the region's own coordinates.
        Drawing2D.Matrix matrix = new Drawing2D.Matrix();
        foreach (BaseControl control in ForegroundControls)
        {
            control.GetTooltipRectangles(ref rectangles);
        }

        // remove child rectangles from the surrounding rectangle to avoid
        // multiple matches during the hit test
        foreach (Rectangle childRect in rectangles)
        {
            // This cuts out every rectangle in the list, including any the caller put there before
            // this call.
            controlRegion.Exclude(childRect);
        }

        // Excluding all child rectangles splits the control rect
        // into multiple rectangles, so we need to get all rectangles
        // that make up the region that includes all of this controls surface.
        foreach (RectangleF rectangle in controlRegion.GetRegionScans(matrix))
        {
            rectangles.Add(Rectangle.Round(rectangle));
        }
    }

    /// <summary>
    /// Intersectses the with.
    /// </summary>
    /// <param name="testRect">The test rect.</param>
    /// <param name="ignoreInvisible">if set to <c>true</c> [ignore invisible].</param>
    /// <returns>True if rectangles intersect</returns>
    public virtual bool IntersectsWith(RectangleF testRect, bool ignoreInvisible)
    {
        // Edges that only touch count as intersecting. testRect must be in the same coordinates as
        // Location, that is, the parent's.
        if (Location.X > testRect.Right) return false;

        if (Location.X + Size.Width < testRect.Left) return false;

        if (Location.Y > testRect.Bottom) return false;

        if (Location.Y + Size.Height < testRect.Top) return false;

        return true;
    }

    public virtual bool HitTest(System.Drawing.Point location)
    {
        return Contains(location);
    }

    /// <summary>
    /// Determines whether the specified location contains.
    /// </summary>
    /// <param name="location">The location.</param>
    /// <returns>
    ///   <c>true</c> if the specified location is contained within this control; otherwise, <c>false</c>.
    /// </returns>
    private bool Contains(Point location)
    {
        // Left, top, right and bottom edges all count as inside. With Location (10,10) and Size
        // (5,5), the point (15,15) is contained.
        if (Location.X > location.X) return false;

        if (Location.X + m_Size.Width < location.X) return false;

        if (Location.Y > location.Y) return false;

        if (Location.Y + m_Size.Height < location.Y) return false;

        return true;
    }

    /// <summary>
    /// Visibles the rect changed.
    /// </summary>
    /// <param name="rect">The rect.</param>
    /// <param name="updateState">True if state variables should be updated.</param>
    public void VisibleRectChanged(Rectangle rect, bool updateState)
    {
        // The rectangle is compared against Location, so it must be in the parent's coordinates.
        if (IntersectsWith(rect, false))
        {
            if (!Visible)
            {
                // The setter has already propagated the change with updateState false; this call
                // repeats the walk with the caller's updateState.
                Visible = true;
                VisibilityChanged(updateState);
            }
        }
        else 
        {
            if (Visible)
            {
                Visible = false;
                VisibilityChanged(updateState);
            }
        }
    }

    /// <summary>
    /// Only children whose flag differs are changed. Their setter and the call below carry the
    /// value further down.
    /// </summary>
    public virtual void VisibilityChanged(bool updateState)
    {
        foreach (BaseControl control in m_BackgroundControls)
        {
            if (control.Visible != this.Visible)
            {
                control.Visible = this.Visible;
                control.VisibilityChanged(updateState);
            }
        }

        foreach (BaseControl control in m_ForegroundControls)
        {
            if (control.Visible != this.Visible)
            {
                control.Visible = this.Visible;
                control.VisibilityChanged(updateState);
            }
        }
    }

    /// <summary>
    /// location is in the parent's coordinates. Foreground children are asked before background
    /// children, and this control itself is returned only when no child claims the point.
    /// </summary>
    public virtual BaseControl GetControlAtLocation(System.Drawing.Point location)
    {
        BaseControl control = null;
        if (Contains(location))
        {
            Point lc = GetOriginLocation();
            // Children use coordinates relative to the origin. Example: location (30,40) with
            // origin (10,10) becomes (20,30) for the children.
            lc = new Point(location.X - lc.X, location.Y - lc.Y);
            control = m_ForegroundControls.GetTopControlAtLocation(lc);

            if (control == null)
            {
                control = m_BackgroundControls.GetTopControlAtLocation(lc);
            }

            // Children can be found even when this control is invisible. Only the control itself
            // needs Visible and a non-zero width and height.
            if ((control == null) && (Visible == true))
            {
                if (Size.Width > 0)
                {
                    if (Size.Height > 0)
                    {
                        if (HitTest(location))
                        {
                            control = this;
                        }
                    }
                }
            }
        }

        return control;
    }

    internal BaseControl GetSelectableControlAtLocation(Point location)
    {
        BaseControl control = null;
        if (Contains(location))
        {
            Point lc = GetOriginLocation();
            lc = new Point(location.X - lc.X, location.Y - lc.Y);
            control = m_ForegroundControls.GetTopSelectableControl(lc);

            if (control == null)
            {
                control = m_BackgroundControls.GetTopSelectableControl(lc);
            }

            if ((control == null) && (Visible == true))
            {
                if (Size.Width > 0)
                {
                    if (Size.Height > 0)
                    {
                        // The base SelectionRectangle is empty, so a control without an override
                        // is never returned itself, only its children.
                        if (SelectionRectangle.Contains(location))
                        {
                            control = this;
                        }
                    }
                }
            }
        }

        return control;
    }

    /// <summary>
    /// Gets the child at point.
    /// </summary>
    /// <param name="location">The location.</param>
    /// <param name="foreground">if set to <c>true</c> [foreground].</param>
    /// <returns>The BaseControl at the specified Point</returns>
    public BaseControl GetChildAtPoint(Point location, bool foreground)
    {
        if (foreground)
        {
            return m_ForegroundControls.GetControlAtLocation(location);
        }
        else
        {
            return m_BackgroundControls.GetControlAtLocation(location);
        }
    }

    #endregion

    #region protected methods

    /// <summary>
    /// The parent's editor location must be current before this runs; the recursion then updates
    /// the whole subtree top-down. Example: parent at (100,50) with Location (10,20) gives
    /// (110,70).
    /// </summary>
    protected virtual void UpdateEditorLocation()
    {
        if (Parent == null)
        {
            m_EditorLocation = new Point(0, 0);
        }
        else
        {
            m_EditorLocation = Parent.EditorLocation;
        }

        m_EditorLocation.Offset(Location);

        foreach (BaseControl control in m_ForegroundControls)
        {
            control.UpdateEditorLocation();
        }

        foreach (BaseControl control in m_BackgroundControls)
        {
            control.UpdateEditorLocation();
        }
    }

    protected void SetLocationWithoutUpdate(Point location)
    {
        m_Location = location;
    }

    /// <summary>
    /// Overrides shift where children and painting start relative to Location. Hit testing of the
    /// control's own bounds still uses Location.
    /// </summary>
    protected virtual Point GetOriginLocation()
    {
        return Location;
    }

    internal virtual Point GetEditorTopLeft()
    {
        return m_EditorLocation;
    }

    /// <summary>
    /// Gets the size of the min.
    /// </summary>
    /// <value>The size of the min.</value>
    public Size MinSize
    {
        get
        {
            return Raster.RasterToScreen(this.GetMinSize());
        }
    }

    /// <summary>
    /// Gets the size of the max.
    /// </summary>
    /// <value>The size of the max.</value>
    public Size MaxSize
    {
        get
        {
            return Raster.RasterToScreen(this.GetMaxSize());
        }
    }
    #endregion //accessor methods

    #region protected methods

    /// <summary>
    /// Gets the edit rectangle.
    /// </summary>
    /// <param name="attribute">The attribute.</param>
    /// <returns>
    /// The rectangle that defines the edit field.
    /// </returns>
    internal virtual Rectangle GetEditRectangle(string attribute)
    {
        // Default edit field, 100 by 14, at the control's editor top left. The attribute is
        // ignored here.
        return new Rectangle(EditorLocation, new Size(100, 14));
    }

    #endregion //protected methods

    #region IResizeableObject interface implementation

    #region methods

    /// <summary>
    /// Base controls refuse resizing. Subclasses that return true also need to override Resize,
    /// which does nothing here.
    /// </summary>
    public virtual bool CanResize()
    {
        return false;
    }

    /// <override></override>
    /// <param name="position">The position.</param>
    /// <param name="index">The index.</param>
    public virtual void ResizeStart(ResizePosition position, int index)
    {
        Rectangle rc = this.SelectionRectangle;

        // The lasso is only set up when the editor started the drag itself. ResizeMove does
        // nothing without one.
        if (m_ParentEditor.InternalDragStart)
        {
            m_ParentEditor.Lasso = new EsLasso(rc.X, rc.Y, System.Windows.Forms.Keys.None);
            m_ParentEditor.Lasso.SetCorner(rc.Right, rc.Bottom);
        }
    }

    /// <override></override>
    /// <param name="size">The offset visual reference point.</param>
    /// <param name="position">The position.</param>
    /// <param name="index">The index.</param>
    public virtual void ResizeMove(Size size, ResizePosition position, int index)
    {
        if (m_ParentEditor.Lasso != null)
        {
            m_ParentEditor.Lasso.Rectangle = GetResizeRectangle(size, position);
            m_ParentEditor.Invalidate();
        }
    }

    /// <override></override>
    /// <param name="size">The offset visual reference point.</param>
    /// <param name="position">The position.</param>
    /// <param name="index">The index.</param>
    public virtual void ResizeEnd(Size size, ResizePosition position, int index)
    {
        m_ParentEditor.Lasso = null;
        // The old area is invalidated before Resize changes the bounds, so the lasso and the old
        // frame get repainted.
        m_ParentEditor.Invalidate(new Rectangle(this.EditorLocation, this.Size));
        Resize(GetResizeRectangle(size, position));
    }

    /// <override></override>
    public virtual void ResizeCancel()
    {
        m_ParentEditor.Lasso = null;
        m_ParentEditor.Invalidate(new Rectangle(this.EditorLocation, this.Size));
    }

    public void SetResizeRectangle(Rectangle rect)
    {
        // Goes straight to Resize, without the minimum size clamp of GetResizeRectangle.
        Resize(rect);
    }

    public virtual Rectangle GetSelectionFrame()
    {
        return new System.Drawing.Rectangle(this.Location, this.Size);
    }

    #endregion

    #endregion

    #region IDrawable interface implementation

    /// <summary>
    /// Gets the custom objects.
    /// </summary>
    /// <value>The custom objects.</value>
    /// <remarks>Implementers may return null</remarks>
    object IDrawable.CustomObjects
    {
        get
        {
            return this.DrawableCustomsObject;
        }
    }

    /// <summary>
    /// Does the draw.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    /// <param name="draging">if set to <c>true</c> [draging].</param>
    /// <param name="dragCopy">if set to <c>true</c> [drag copy].</param>
    /// <param name="drawToImage">if set to <c>true</c> [draw to image].</param>
    public virtual void DoDraw(IGraphics graphics, bool draging, bool dragCopy, bool drawToImage)
    {
        // Invisible controls are still drawn when rendering into an image.
        if (!Visible && !drawToImage)
            return;

        // Saved so every exit path can restore the transform. BeginObject and EndObject must stay
        // paired as well, including on the early return below.
        object oldObject = graphics.GetScaleAndTranslateObject();

        Point loc = GetOriginLocation();

        graphics.BeginObject(m_Id.ToString(), this, false);

        graphics.TranslateTransform(loc.X, loc.Y);

        // Skipped when the ARGB value is 0, which covers the default Color.
        if (m_BackColor.ToArgb() != 0)
        {
            IBrush brush = graphics.GetBrush(m_BackColor);
            graphics.FillRectangle(brush, 0, 0, m_Size.Width, m_Size.Height);
            brush.Dispose();
        }

        // While this control is being dragged rather than copied, only its background is drawn in
        // place; content and children are left out.
        if ((IsDraging == true) && (!dragCopy))
        {
            graphics.ResetTranslate(oldObject);
            graphics.EndObject(m_Id.ToString(), this);
            return;
        }


        if (draging)
        {
            OnPaintDraging(graphics);
        }
        else
        {
            OnPaint(graphics);
        }

        // Background children go first and foreground children after, so foreground ends up on
        // top. OnPaintFinally then paints over all children.
        DrawChildControls(BackgroundControls, graphics, draging, dragCopy, drawToImage);
        DrawChildControls(ForegroundControls, graphics, draging, dragCopy, drawToImage);

        OnPaintFinally(graphics);
        graphics.ResetTranslate(oldObject);
        graphics.EndObject(m_Id.ToString(), this);
    }

    private void DrawChildControls(BaseControlCollection controls, IGraphics graphics, bool draging, bool dragCopy, bool drawToImage)
    {
        // Walks from the last index down to 0, so the child at draw order index 0 is painted last
        // and ends up on top.
        for (int i = controls.Count - 1; i > -1; i--)
        {
            BaseControl control = controls.GetDrawOrderControlAt(i);
            if (control != null)
            {
                Rectangle bounds = new Rectangle(control.EditorLocation, control.Size);
                bounds.Inflate(1, 1); // otherwise empty boundaries would not draw
                // The clip is in editor coordinates. Example: a 0 by 0 child at (100,50) gets the
                // clip (99,49,2,2).
                graphics.SetClip(bounds);
                control.DoDraw(graphics, draging, dragCopy, drawToImage);
            }
        }
    }
    #endregion

    #region event firing methods

    internal void DoKeyDown(KeyEventArgs e)
    {
        this.OnKeyDown(e);
    }

    internal void DoKeyUp(KeyEventArgs e)
    {
        this.OnKeyUp(e);
    }

    internal void DoKeyPress(KeyPressEventArgs e)
    {
        this.OnKeyPress(e);
    }

    internal void DoMouseDown(ExtendedMouseEventArgs e)
    {
        // Subscribers are notified before the virtual OnMouseDown. Every Do method below keeps the
        // same order.
        if (this.MouseDown != null)
        {
            this.MouseDown(this, e);
        }
        this.OnMouseDown(e);
    }

    internal void DoMouseMove(ExtendedMouseEventArgs e)
    {
        if (this.MouseMove != null)
        {
            this.MouseMove(this, e);
        }
        this.OnMouseMove(e);
    }

    internal void DoMouseUp(ExtendedMouseEventArgs e)
    {
        if (this.MouseUp != null)
        {
            this.MouseUp(this, e);
        }
        this.OnMouseUp(e);
    }

    internal void DoDoubleClick(ExtendedMouseEventArgs e)
    {
        if (this.DoubleClick != null)
        {
            this.DoubleClick(this, e);
        }
        this.OnDoubleClick(e);
    }

    internal void DoMouseEnter(ExtendedMouseEventArgs e)
    {
        if (this.MouseEnter != null)
        {
            this.MouseEnter(this, e);
        }
        this.OnMouseEnter(e);
    }

    internal void DoMouseLeave(ExtendedMouseEventArgs e)
    {
        if (this.MouseLeave != null)
        {
            this.MouseLeave(this, e);
        }
        this.OnMouseLeave(e);
    }

    internal void DoMouseHover(ExtendedMouseEventArgs e)
    {
        if (this.MouseHover != null)
        {
            this.MouseHover(this, e);
        }
        this.OnMouseHover(e);
    }

    internal void DoDragOver(ExtendedDragEventArgs e)
    {
        if (this.DragOver != null)
        {
            this.DragOver(this, e);
        }
        this.OnDragOver(e);
    }

    internal void DoDragDrop(ExtendedDragEventArgs e)
    {
        if (this.DragDrop != null)
        {
            this.DragDrop(this, e);
        }
        this.OnDragDrop(e);
    }

    internal void DoDragEnter(ExtendedDragEventArgs e)
    {
        if (this.DragEnter != null)
        {
            this.DragEnter(this, e);
        }
        this.OnDragEnter(e);
    }

    internal void DoDragLeave(System.EventArgs e)
    {
        if (this.DragLeave != null)
        {
            this.DragLeave(this, e);
        }
        this.OnDragLeave(e);
    }

    #endregion

    #region protected event firing methods

    /// <summary>
    /// Called when [mouse down].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    protected virtual void OnMouseDown(ExtendedMouseEventArgs e)
    {
    }

    /// <summary>
    /// Called when [mouse move].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    protected virtual void OnMouseMove(ExtendedMouseEventArgs e)
    {
    }

    /// <summary>
    /// Called when [mouse up].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    protected virtual void OnMouseUp(ExtendedMouseEventArgs e)
    {
    }

    /// <summary>
    /// Called when [double click].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    protected virtual void OnDoubleClick(ExtendedMouseEventArgs e)
    {
    }

    /// <summary>
    /// Called when [mouse enter].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    protected virtual void OnMouseEnter(ExtendedMouseEventArgs e)
    {
    }

    /// <summary>
    /// Called when [mouse leave].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    protected virtual void OnMouseLeave(ExtendedMouseEventArgs e)
    {
    }

    /// <summary>
    /// Called when [mouse hover].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    protected virtual void OnMouseHover(ExtendedMouseEventArgs e)
    {
    }

    /// <summary>
    /// Called when [drag over].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    protected virtual void OnDragOver(ExtendedDragEventArgs e)
    {
    }

    /// <summary>
    /// Called when [drag drop].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    protected virtual void OnDragDrop(ExtendedDragEventArgs e)
    {
    }

    /// <summary>
    /// Called when [drag enter].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    protected virtual void OnDragEnter(ExtendedDragEventArgs e)
    {
    }

    /// <summary>
    /// Called when [drag leave].
    /// </summary>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected virtual void OnDragLeave(System.EventArgs e)
    {
    }

    /// <summary>
    /// Called when [key down].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
    protected virtual void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
    {
    }

    /// <summary>
    /// Called when [key up].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
    protected virtual void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
    {
    }

    /// <summary>
    /// Called when [enter key hit].
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
    protected virtual void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
    {
    }

    /// <summary>
    /// Called when [paint].
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    protected virtual void OnPaint(IGraphics graphics)
    {
    }

    /// <summary>
    /// Called when [paint finaly].
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    protected virtual void OnPaintFinally(IGraphics graphics)
    {
    }

    /// <summary>
    /// Called when [paint draging].
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    protected virtual void OnPaintDraging(IGraphics graphics)
    {
    }

    #endregion

    #region protected methods

    /// <summary>
    /// Sets the parent without update.
    /// </summary>
    /// <param name="parent">The parent.</param>
    protected void SetParentWithoutUpdate(BaseControl parent)
    {
        // Only the reference is set. The control is not added to the parent's lists, and its
        // editor location is not updated.
        m_Parent = parent;
    }

    /// <summary>
    /// Adds to parent controls.
    /// </summary>
    /// <param name="foreground">The foreground.</param>
    protected virtual void AddToParentControls(bool foreground)
    {
        if (foreground)
        {
            m_Parent.ForegroundControls.AddElement(this, true);
        }
        else
        {
            m_Parent.BackgroundControls.AddElement(this, true);
        }
    }

    #endregion

    #region overridden methods

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="object"/>.
    /// </summary>
    /// <param name="obj">The <see cref="BaseControl"/> to compare with the current <see cref="BaseControl"/>.</param>
    /// <returns>
    /// <c>true</c> if the specified <see cref="BaseControl"/> is equal to the current
    /// <see cref="BaseControl"/>; otherwise, <c>false</c>.
    /// </returns>
    /// <remarks>Only the control m_Ids are compared</remarks>
    public override bool Equals(object obj)
    {
        BaseControl bc;
        bool res = false;

        // Identity rests on the Id alone. Since each instance gets its own Id, this acts like
        // reference equality, and the hash stays stable when the control moves or resizes.
        bc = (obj as BaseControl);
        if (bc != null)
            res = (bc.m_Id == m_Id);

        return res;
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="BaseControl"/>.
    /// </returns>
    /// <remarks>Depends on the control m_Id</remarks>
    public override int GetHashCode()
    {
        return m_Id;
    }

    #endregion

    #region public methods

    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <returns>The image.</returns>
    public Image GetImage()
    {
        // Size.IsEmpty is true only when width and height are both 0, so a 0 by 10 control still
        // goes on to draw.
        if (this.Size.IsEmpty == true)
        {
            return null;
        }

        bool wasDraging = this.IsDraging;

        // Dragged controls draw only their background (see DoDraw), so the flag is cleared for the
        // capture and restored afterwards.
        this.IsDraging = false;
        this.ParentEditor.DrawDragImage = this;
        // Bounds is in the parent's coordinates.
        Image image = this.ParentEditor.DrawToBitmap(this.Bounds);
        this.ParentEditor.DrawDragImage = null;
        this.IsDraging = wasDraging;

        return image;
    }

    #endregion

    #region internal methods

    internal virtual BaseControl FindControl(IEL logObject)
    {
        BaseControl c = null;
        // Foreground children are searched first, and the first match wins.
        c = this.ForegroundControls.FindControl(logObject);
        if (c != null)
        {
            return c;
        }
        return this.BackgroundControls.FindControl(logObject);
    }

    /// <summary>
    /// Gets the size of the min.
    /// </summary>
    /// <returns>Min size</returns>
    protected virtual System.Drawing.Size GetMinSize()
    {
        // With 1 by 1, GetResizeRectangle never lets a control shrink below one unit in either
        // direction.
        return new Size(1, 1);
    }

    /// <summary>
    /// Gets the size of the max.
    /// </summary>
    /// <returns>Max size</returns>
    protected virtual System.Drawing.Size GetMaxSize()
    {
        return new System.Drawing.Size();
    }

    /// <summary>
    /// Gets the resize rectangle.
    /// </summary>
    /// <param name="offset">The offset.</param>
    /// <param name="position">The resize position.</param>
    /// <returns>New destianatio Rectangle</returns>
    protected virtual Rectangle GetResizeRectangle(Size offset, ResizePosition position)
    {
        // pl is the top left and pr the bottom right corner of the selection rectangle. Each
        // position moves only the edges it names.
        Point pl, pr; //location of the left / right border
        Size sizeMin, sizeMax;
        Rectangle rcSel = this.SelectionRectangle;
        pl = rcSel.Location;
        pr = new Point(rcSel.X + rcSel.Width, rcSel.Y + rcSel.Height);
        sizeMin = this.GetMinSize();
        sizeMax = this.GetMaxSize();
        switch (position)
        {
            case ResizePosition.TopLeft:
                pl.X += offset.Width;
                pl.Y += offset.Height;
                // A minimum of 0 or less turns the clamp off for that direction.
                if ((sizeMin.Width > 0) && (pl.X > pr.X - sizeMin.Width))
                    pl.X = pr.X - sizeMin.Width;
                if ((sizeMin.Height > 0) && (pl.Y > pr.Y - sizeMin.Height))
                    pl.Y = pr.Y - sizeMin.Height;
                break;
            case ResizePosition.TopCenter:
                pl.Y += offset.Height;
                if ((sizeMin.Height > 0) && (pl.Y > pr.Y - sizeMin.Height))
                    pl.Y = pr.Y - sizeMin.Height;
                break;
            case ResizePosition.TopRight:
                pr.X += offset.Width;
                pl.Y += offset.Height;
                if ((sizeMin.Width > 0) && (pr.X < pl.X + sizeMin.Width))
                    pr.X = pl.X + sizeMin.Width;
                if ((sizeMin.Height > 0) && (pl.Y > pr.Y - sizeMin.Height))
                    pl.Y = pr.Y - sizeMin.Height;
                break;
            case ResizePosition.CenterLeft:
                pl.X += offset.Width;
                // Example: selection (10,10,50,30), minimum width 20, offset width 40. pl.X would
                // become 50, but pr.X is 60, so it stops at 40 and the width is 20.
                if ((sizeMin.Width > 0) && (pl.X > pr.X - sizeMin.Width))
                    pl.X = pr.X - sizeMin.Width;
                break;
            case ResizePosition.CenterRight:
                pr.X += offset.Width;
                if ((sizeMin.Width > 0) && (pr.X < pl.X + sizeMin.Width))
                    pr.X = pl.X + sizeMin.Width;
                break;
            case ResizePosition.BottomLeft:
                pl.X += offset.Width;
                pr.Y += offset.Height;
                if ((sizeMin.Width > 0) && (pl.X > pr.X - sizeMin.Width))
                    pl.X = pr.X - sizeMin.Width;
                if ((sizeMin.Height > 0) && (pr.Y < pl.Y + sizeMin.Height))
                    pr.Y = pl.Y + sizeMin.Height;
                break;
            case ResizePosition.BottomCenter:
                pr.Y += offset.Height;
                if ((sizeMin.Height > 0) && (pr.Y < pl.Y + sizeMin.Height))
                    pr.Y = pl.Y + sizeMin.Height;
                break;
            case ResizePosition.BottomRight:
                pr.X += offset.Width;
                pr.Y += offset.Height;
                if ((sizeMin.Width > 0) && (pr.X < pl.X + sizeMin.Width))
                    pr.X = pl.X + sizeMin.Width;
                if ((sizeMin.Height > 0) && (pr.Y < pl.Y + sizeMin.Height))
                    pr.Y = pl.Y + sizeMin.Height;
                break;
        }
        // Positions not listed in the switch return the selection rectangle unchanged.
        return new Rectangle(pl.X, 
                             pl.Y, 
                             pr.X - pl.X, 
                             pr.Y - pl.Y);
    }

    /// <summary>
    /// Resizes this control.
    /// </summary>
    /// <param name="rect">Rect containing the controls final dimensions.</param>
    protected virtual void Resize(Rectangle rect) {}

    #endregion
}
}
