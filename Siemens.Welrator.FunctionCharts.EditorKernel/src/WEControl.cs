/*
 * Provides the common base for editor controls that are placed in raster units. It keeps a raster
 * location and size, converts them to screen coordinates through Interfaces.Raster, and builds an
 * editor-wide raster location by adding its own raster offset to that of its parent WEControl.
 * Select calls the base and then SelectionChanged, which brings the control to the front, shows or
 * clears resize handles in the parent editor, and repaints. Resizing turns a zoomed mouse offset
 * back into unzoomed pixels and clamps the moved edges to a minimum size. Flags for selecting,
 * moving, dragging and deleting are plain fields, written through setters or directly by
 * subclasses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
  internal abstract class WEControl : BaseControl
  {
    protected bool m_Selectable;
    /// <summary>
    /// Only readable from outside; this class never writes it.
    /// </summary>
    protected long m_MultiSelectionCombination;
    protected bool m_Movable;
    protected bool m_CanDrag;
    protected bool m_Deletable;
    /// <summary>
    /// Inset in screen pixels applied on every side by SetScreenLocationAndSize; the constructor
    /// sets it to 0, which leaves the converted raster rectangle as it is.
    /// </summary>
    private int m_Margin;

    protected Point m_RasterLocation;
    protected Size m_RasterSize;
    /// <summary>
    /// Raster position relative to the editor origin: this control's raster location plus that of
    /// every WEControl ancestor, recomputed by UpdateEditorLocation.
    /// </summary>
    protected Point m_EditorRasterLocation;
    public long MultiSelectionCombination
    {
      get { return m_MultiSelectionCombination; }
    }

    public bool Deletable
    {
      get { return m_Deletable; }
      set { m_Deletable = value; }
    }

    public override bool Selectable
    {
      get { return m_Selectable; }
    }

    public override void Select(bool selected, Point mouseDown, Keys keys)
    {
      // The base call runs first, so Selected already holds the new state when SelectionChanged
      // reads it.
      base.Select(selected, mouseDown, keys);
      SelectionChanged(mouseDown, keys);
    }

    public override bool Movable
    {
      get { return m_Movable; }
    }

    public bool CanDrag
    {
      get { return m_CanDrag; }
      set { m_CanDrag = value; }
    }

    public WiringEditor ParentEditor
    {
      // Yields null when the stored editor is not a WiringEditor.
      get { return m_ParentEditor as WiringEditor; }
      set { m_ParentEditor = value; }
    }

    public override Rectangle SelectionRectangle
    {
      get { return new Rectangle(EditorLocation, this.Size); }
    }

    public int RasterWidth
    {
      get { return m_RasterSize.Width; }
    }

    public int RasterHeight
    {
      get { return m_RasterSize.Height; }
    }

    public int RasterLeft
    {
      get { return m_RasterLocation.X; }
    }

    public int RasterTop
    {
      get { return m_RasterLocation.Y; }
    }

    public int RasterRight
    {
      // Exclusive right edge: a control at raster X 3 with width 4 gives 7.
      get { return RasterLeft + RasterWidth; }
    }

    public int RasterBottom
    {
      get { return RasterTop + RasterHeight; }
    }

    public Point RasterLocation
    {
      get { return m_RasterLocation; }
    }

    public Size RasterSize
    {
      get { return m_RasterSize; }
    }

    public Point EditorRasterLocation
    {
      get { return m_EditorRasterLocation; }
    }

    public WEControl(WiringEditor editor) : base(editor)
    {
      this.m_Margin = 0;
      this.Name = "EsControl";
    }
    public override void Dispose()
    {
      base.Dispose();
    }

    protected virtual void SetScreenLocationAndSize()
    {
      Point location = Interfaces.Raster.RasterToScreen(this.RasterLocation);
      Size size = Interfaces.Raster.RasterToScreen(this.RasterSize);
      // Example with margin 2: screen location (10,20) and size (50,30) become (12,22) and
      // (46,26), so each side shrinks by the margin.
      if (m_Margin > 0)
      {
        location = new Point(location.X + m_Margin, location.Y + m_Margin);
        size = new Size(size.Width - 2 * m_Margin, size.Height - 2 * m_Margin);
      }
      this.Location = location;
      this.Size = size;
    }
    protected override Size GetMinSize()
    {
      // One raster unit each way; GetResizeRectangle converts it to screen units before clamping.
      return new Size(1, 1);
    }
    protected override Size GetMaxSize()
    {
      // Zero width and height.
      return new Size();
    }

    public void SetMovable(bool movable)
    {
      m_Movable = movable;
    }

    public void SetSelectable(bool selectable)
    {
      m_Selectable = selectable;
    }

    public override Color SelectedColor
    {
      get { return this.BackColor; }
    }
    protected virtual void SelectionChanged(Point mouseDown, Keys keys)
    {

      if (Selected)
      {
        if (Parent != null)
        {
          // Child index 0 places the control in front of its siblings.
          Parent.ForegroundControls.SetChildIndex(this, 0);
        }
        else
        {
          ParentEditor.SetChildIndex(this, 0);
        }
        // Resize handles are set up only for controls that have resize flags.
        if (m_ResizeableFlags != ResizeableFlags.None)
        {
          m_ParentEditor.SetResizeControls(this);
        }
      }
      else
      {
        // Handles are cleared on deselection whether or not the control is resizable.
        m_ParentEditor.ClearResizeControls(this);
      }

      Rectangle rect = this.SelectionRectangle;
      // Invalidate works in client coordinates, so the rectangle is moved to the origin and only
      // its size is kept.
      rect.X = 0;
      rect.Y = 0;
      Invalidate(rect);
    }

    /// <summary>
    /// Returns the rectangle that results from dragging the handle at position by offset, in the
    /// same coordinates as SelectionRectangle.
    /// </summary>
    protected override Rectangle GetResizeRectangle(Size offset, Interfaces.ResizePosition position)
    {
      Point first, last;
      Size minSize;
      // get current rectangle
      Rectangle rectangle = this.SelectionRectangle;
      first = rectangle.Location;
      last = new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);

      // are there min and max restrictions
      minSize = Interfaces.Raster.RasterToScreen(GetMinSize());
      Size maxSize = Interfaces.Raster.RasterToScreen(GetMaxSize());

      // calculate new first/last position
      float zoom = m_ParentEditor.GetZoom();
      // Mouse offsets arrive in zoomed pixels and dividing by zoom gives unzoomed ones: offset 30
      // at zoom 2 becomes 15, and Math.Round rounds halves to even, so 2.5 becomes 2.
      int offsetWidth = Convert.ToInt32(Math.Round(offset.Width / zoom));
      int offsetHeight = Convert.ToInt32(Math.Round(offset.Height / zoom));
      // Each handle moves only the edges it touches, first for top and left, last for bottom and
      // right; a moved edge is pushed back to keep minSize, e.g. first.X 100, last.X 140, min
      // width 10 and CenterRight offset -80 give last.X 60, clamped to 110.
      switch (position)
      {
        case Interfaces.ResizePosition.TopLeft:
          first.X += offsetWidth;
          first.Y += offsetHeight;
          if (minSize.Width > 0 && first.X > last.X - minSize.Width) first.X = last.X - minSize.Width;
          if (minSize.Height > 0 && first.Y > last.Y - minSize.Height) first.Y = last.Y - minSize.Height;
          break;
        case Interfaces.ResizePosition.TopCenter:
          first.Y += offsetHeight;
          if (minSize.Height > 0 && first.Y > last.Y - minSize.Height) first.Y = last.Y - minSize.Height;
          break;
        case Interfaces.ResizePosition.TopRight:
          last.X += offsetWidth;
          first.Y += offsetHeight;
          if (minSize.Width > 0 && last.X < first.X + minSize.Width) last.X = first.X + minSize.Width;
          if (minSize.Height > 0 && first.Y > last.Y - minSize.Height) first.Y = last.Y - minSize.Height;
          break;
        case Interfaces.ResizePosition.CenterLeft:
          first.X += offsetWidth;
          if (minSize.Width > 0 && first.X > last.X - minSize.Width) first.X = last.X - minSize.Width;
          break;
        case Interfaces.ResizePosition.CenterRight:
          last.X += offsetWidth;
          if (minSize.Width > 0 && last.X < first.X + minSize.Width) last.X = first.X + minSize.Width;
          break;
        case Interfaces.ResizePosition.BottomLeft:
          first.X += offsetWidth;
          last.Y += offsetHeight;
          if (minSize.Width > 0 && first.X > last.X - minSize.Width) first.X = last.X - minSize.Width;
          if (minSize.Height > 0 && last.Y < first.Y + minSize.Height) last.Y = first.Y + minSize.Height;
          break;
        case Interfaces.ResizePosition.BottomCenter:
          last.Y += offsetHeight;
          if (minSize.Height > 0 && last.Y < first.Y + minSize.Height) last.Y = first.Y + minSize.Height;
          break;
        case Interfaces.ResizePosition.BottomRight:
          last.X += offsetWidth;
          last.Y += offsetHeight;
          if (minSize.Width > 0 && last.X < first.X + minSize.Width) last.X = first.X + minSize.Width;
          if (minSize.Height > 0 && last.Y < first.Y + minSize.Height) last.Y = first.Y + minSize.Height;
          break;
      }
      // A position with no case leaves the rectangle unchanged.
      return new Rectangle(first.X, first.Y, last.X - first.X, last.Y - first.Y);
    }
    protected override void UpdateEditorLocation()
    {
      // A control with no parent, or whose parent is not a WEControl, counts from the editor
      // origin.
      if (Parent == null)
      {
        m_EditorRasterLocation = new Point(0, 0);
      }
      else
      {
        WEControl control = Parent as WEControl;
        if (control != null)
        {
          m_EditorRasterLocation = control.m_EditorRasterLocation;
        }
        else
        {
          m_EditorRasterLocation = new Point(0, 0);
        }
      }
      // Example: parent editor raster location (5,5) and own raster location (2,3) give (7,8).
      m_EditorRasterLocation.Offset(m_RasterLocation);
      base.UpdateEditorLocation();
    }

    public override Rectangle GetAutoplaceBounds()
    {
      // Stays in raster units, not screen pixels.
      return new Rectangle(m_RasterLocation, m_RasterSize);
    }

    protected override Region GetControlTooltipRectangle(ref System.Collections.Generic.IList<Rectangle> rectangles)
    {
      // Converted from raster to screen units and then scaled by zoom with truncation toward zero,
      // e.g. X 15 at zoom 1.5 gives 22.
      Rectangle rctngl = Interfaces.Raster.RasterToScreen(new Rectangle(m_EditorRasterLocation, m_RasterSize));
      float zoom = m_ParentEditor.GetZoom();
      rctngl.X = (int)(rctngl.X * zoom);
      rctngl.Y = (int)(rctngl.Y * zoom);
      rctngl.Width = (int)(rctngl.Width * zoom);
      rctngl.Height = (int)(rctngl.Height * zoom);
      return new Region(rctngl);
    }

    protected IEsInputControl SetInputControl(LayoutInput layoutInput, IReadOnlyList<IEL> logObjects)
    {
      Rectangle rectangle = layoutInput.EditRectangle;
      // Clears the layout input's selection before the editor opens an input control over its
      // EditRectangle.
      layoutInput.Selected = false;
      return ParentEditor.SetInputControl(layoutInput.GetControlType(), layoutInput.Attribute, rectangle,
                                          logObjects, layoutInput.GetStyle(), layoutInput.DropDownHeader);
    }

    #region ITestWindow Member

    public override Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.ITestObject GetAccessibleObject()
    {
      // This base supplies neither an accessible object nor a logical object.
      return null;
    }

    public override Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.IEL GetBlObject()
    {
      return null;
    }

    #endregion
  }
}
