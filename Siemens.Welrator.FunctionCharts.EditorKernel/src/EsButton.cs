/*
 * Provides the wiring editor's on-canvas helpers: an abstract rectangular button base, a
 * rubber-band lasso tracker, arrow-shaped navigation buttons and a point-in-polygon test. EsButton
 * keeps its raster bounds from construction, calls SetScreenLocationAndSize once PostCreate has
 * run, and paints by handing subclasses a rectangle in local coordinates. EsNavigateButton builds
 * one seven-point arrow polygon from its bounds and uses it both to paint and, through
 * HelperFunctions.PointInPolygon, to decide hits, so only the arrow itself reacts to the mouse.
 * EsLasso keeps a fixed origin, rebuilds a normalized frame as the pointer moves, and returns a
 * region grown from the previous frame toward the new one.
 */
using System;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Test;
using static Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.EditorErrorIds;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
  internal abstract class EsButton : WEControl
  {
    public enum Shape
    {
      Rectangle,
      Ellipse
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="editor">the editor this button belongs to</param>
    /// <param name="shape">the buttons shape</param>
    /// <param name="rect">the buttons size</param>
    public EsButton(WiringEditor editor, Shape shape, Rectangle rect)
      : base(editor)
    {
      m_Shape = shape;
      // Ellipse is rejected here with an exception, so only the Rectangle shape gets past
      // construction.
      if (m_Shape == Shape.Ellipse)
      {
        throw new EsNotSupportedException(Ids.OptionNotSupported, ErrorLevel.Error, true, 
                                          Editor.Cfc,"EsButton", "EsButton", "1", "Ellipse");
      }
      // Bounds are stored as raster values in inherited fields; the screen placement is set
      // separately by SetScreenLocationAndSize in PostCreate.
      m_RasterLocation = rect.Location;
      m_RasterSize = rect.Size;
    }

    public override void PostCreate()
    {
      base.PostCreate();
      SetScreenLocationAndSize();
    }

    #region  drawing Functions
    protected abstract void DrawButton(IGraphics graphics, Rectangle rect);

    protected override void OnPaint(IGraphics graphics)
    {
      // The rectangle starts at 0,0, so DrawButton implementations draw in the control's own
      // coordinates, not the editor's.
      Rectangle rect = new Rectangle(0, 0, Size.Width, Size.Height);
      DrawButton(graphics, rect);
    }
    #endregion

    public override bool HitTest(Point location)
    {
      bool hit = false;
      // A Rectangle shape uses the base bounds test; an Ellipse shape never reports a hit.
      switch (m_Shape)
      {
        case Shape.Rectangle:
          hit = base.HitTest(location);
          break;
        case Shape.Ellipse:
          hit = false;
          break;

      }
      return hit;
    }

    /// <param name="updateState">whether to update the state of the object</param>
    public override void VisibilityChanged(bool updateState)
    {
    }

    protected Shape m_Shape;
  }

  /// <summary>
  /// Tracks a drag-selection frame anchored at the point where the drag began, together with the
  /// modifier keys held at that moment.
  /// </summary>
  internal class EsLasso
  {
    public Point Location
    {
      get 
      {
        return m_Rect.Location;
      }
    }

    public Size Size
    {
      get
      {
        return m_Rect.Size;
      }
    }

    public Rectangle Rectangle
    {
      get
      {
        return m_Rect;
      }
      set
      {
        m_Rect = value;
      }
    }

    public System.Windows.Forms.Keys ModifierKeys
    {
      get
      {
        return m_ModifierKeys;
      }
    }

    /// <param name="originX">The x-coordinate of the startpoint</param>
    /// <param name="originY">The y-coordinate of the startpoint</param>
    /// <param name="keys">The current state of the modifer keys</param>
    public EsLasso(int originX, int originY, System.Windows.Forms.Keys keys)
    {
      // The origin stays the anchor for every later SetCorner call; the frame starts empty at that
      // point.
      m_Origin = new Point(originX, originY);
      m_Rect = new Rectangle(originX, originY, 0, 0);
      m_ModifierKeys = keys;
    }

    public void ScrollX(int value)
    {
      // Only the anchor moves, not m_Rect, so a scroll shows up in the frame at the next SetCorner
      // call.
      m_Origin.X += value;
    }
    
    public void ScrollY(int value)
    {
      m_Origin.Y += value;
    }

    /// <summary>
    /// This function computes and returns an updated lasso frame.
    /// </summary>
    /// <param name="newX">The x-coordinate of the current position</param>
    /// <param name="newY">The y-coordinate of the current position</param>
    /// <returns>The updated lasso rectangle</returns>
    public Rectangle SetCorner(int newX, int newY)
    {
      //calculate new location and size
      int x, y, w, h;
      // Normalizes so width and height are never negative whichever way the pointer moves from the
      // origin, e.g. origin (10,10) and pointer (4,20) give x=4, w=6, y=10, h=10.
      if (m_Origin.X < newX)
      {
        x = m_Origin.X;
        w = newX - m_Origin.X;
      }
      else
      {
        x = newX;
        w = m_Origin.X - newX;
      }
      if (m_Origin.Y < newY)
      {
        y = m_Origin.Y;
        h = newY - m_Origin.Y;
      }
      else
      {
        y = newY;
        h = m_Origin.Y - newY;
      }

      // The new frame is stored, but the returned rectangle is the old frame adjusted toward it:
      // its left and top edges move out to the new ones, and its right and bottom edges reach the
      // new ones only where the new frame extends further.
      Rectangle oldRect = m_Rect;
      m_Rect = new Rectangle(x, y, w, h);

      /*compare lasso old and lasso new
       * Microsoft VS6:
       * if bottom line gets showed it is drawn 
       * from old rectangle bottom to new rectangle bottom
       * but if the mouse moved slowly ( left and top are correct) the lineStyle in which the bottom line should be drawn
       * was set inconsistently
       * e.g is dashed -> is solid counting VSs drawing algorithm positions 
       * gets solid
       * -> such glitches are avoided by growing the rectangle in positions heading to its origin*/

      if (oldRect.X > m_Rect.X) { oldRect.X = m_Rect.X; }
      if (oldRect.Y > m_Rect.Y) { oldRect.Y = m_Rect.Y; }
      if (oldRect.Right < m_Rect.Right)
      {
        // Width is measured from the possibly shifted X, so the right edge lands on m_Rect.Right,
        // e.g. old (10,10,5,5) and new (10,10,8,3) give width 10-10+8=8 while the height stays 5,
        // returning (10,10,8,5).
        oldRect.Width = m_Rect.X - oldRect.X + m_Rect.Width;
      }
      if (oldRect.Bottom < m_Rect.Bottom)
      {
        oldRect.Height = m_Rect.Y - oldRect.Y + m_Rect.Height;
      }

      return oldRect;
    }

    #region Attributes
    /// <summary>
    /// The x-ordinate of the lasso
    /// </summary>
    public int X
    {
      get
      {
        return m_Rect.X;
      }
    }

    /// <summary>
    /// The y-ordinate of the lasso
    /// </summary>
    public int Y
    {
      get
      {
        return m_Rect.Y;
      }
    }
    #endregion

    private Point m_Origin;
    private Rectangle m_Rect; //the lassos frame
    private System.Windows.Forms.Keys m_ModifierKeys;
  }


  /// <summary>
  /// A rectangular button drawn as an arrow that raises Click when pressed; its look depends on
  /// hover state and on graphics attributes keyed by the parent margin.
  /// </summary>
  internal class EsNavigateButton : EsButton
  {
    public enum Direction
    {
      Up,
      Down,
      Left,
      Right
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="editor">The editor the margin belongs to</param>
    /// <param name="rect">The margins bounds</param>
    /// <param name="direction">The margins direction</param>
    /// <param name="color">The color the margin is painted gray filled</param>
    public EsNavigateButton(WiringEditor editor, Rectangle rect, Direction direction, Color color)
      : base(editor, Shape.Rectangle, rect)
    {
      m_Direction = direction;
      m_Color = color;
      m_MouseHover = false;
      Visible = true;
    }

    public override void Dispose()
    {
      base.Dispose();
      Visible = false;
    }

    #region Mouse functions
    protected override void OnMouseDown(ExtendedMouseEventArgs e)
    {
      base.OnMouseDown(e);
      // Click is raised on mouse down rather than on release, after the base handling.
      Click(this, new System.EventArgs());

    }

    protected override void OnMouseEnter(ExtendedMouseEventArgs e)
    {
      // The hover flag selects the full or the translucent fill in DrawButton; Refresh repaints so
      // the change is visible at once.
      m_MouseHover = true;
      Refresh();
      base.OnMouseEnter (e);
    }

    protected override void OnMouseLeave(ExtendedMouseEventArgs e)
    {
      m_MouseHover = false;
      Refresh();
      base.OnMouseLeave (e);
    }
    #endregion
    #region Automatic tests
    public override ITestObject GetAccessibleObject()
    {
      return new TestNavigateButton(this, Parent);
    }
    #endregion

    #region drawing functions
    protected override Object DrawableCustomsObject
    {
      get
      {
        // Parent must be a Margin; the key has the form "NavigateButton-<direction>-<page>-L" or
        // "-R", depending on the margin's side.
        Margin margin = Parent as Margin;
        System.String itemName = NavigateDirection.ToString();
        itemName = itemName + "-" + margin.Page.ToString() + "-";

        if (margin.Position == CfcGlobals.MarginPosition.Left)
        {
          itemName = itemName + "L";
        }
        else
        {
          itemName = itemName + "R";
        }

        return ParentEditor.LogObject.GetGraphicsAttributes ("NavigateButton-" + itemName);
      }
    }


    public override bool HitTest(Point location)
    {
      // The cheap bounds test runs first; the arrow is then built on the bounds offset by Location
      // so it lies in the same coordinates as the tested point.
      if (!base.HitTest (location)) {return false;}

      Rectangle rect = new Rectangle(0, 0, Size.Width, Size.Height);
      rect.Offset(Location);
      Point[] arrow;
      GetArrow(rect, out arrow);
      return HelperFunctions.PointInPolygon(location, arrow);
    }

    protected override void DrawButton(IGraphics graphics, Rectangle rect)
    {
      // Buttons 10 pixels or smaller in either dimension draw nothing at all.
      if (rect.Width > 10 && rect.Height > 10)
      {
        IBrush brush;

        IPen pen = graphics.GetPen(Color.Gray, 1F);
        if (m_MouseHover)
        {
          brush = graphics.GetBrush(m_Color);
        }
        else
        {
          // Alpha 90 out of 255 makes the arrow translucent when the pointer is not over it.
          Color brush_color = Color.FromArgb(90, m_Color);
          brush = graphics.GetBrush(brush_color);
        }

        Point[] arrow;
        GetArrow(rect, out arrow);

        graphics.FillPolygon(brush, arrow);
        graphics.DrawPolygon(pen, arrow);

        // Brush and pen are created per paint and released here.
        brush.Dispose();
        pen.Dispose();
      }
    }

    public void GetArrow(Rectangle rect, out Point[] arrow)
    {
      // For a 20x20 rectangle at 0,0 pointing Up, the center is (10,10) and the points are
      // (0,10),(5,10),(5,20),(15,20),(15,10),(20,10),(10,0): the head spans the full width, the
      // shaft half of it, and the tip sits on the top edge.
      int x = rect.Left + rect.Width / 2;
      int y = rect.Top + rect.Height / 2;
      arrow = new Point[7];

      switch (m_Direction)
      {
        case Direction.Up: 
          arrow[0] = new Point(rect.Left, y);
          arrow[1] = new Point(x - rect.Width / 4, y);
          arrow[2] = new Point(x - rect.Width / 4, rect.Bottom);
          arrow[3] = new Point(x + rect.Width / 4, rect.Bottom);
          arrow[4] = new Point(x + rect.Width / 4, y);
          arrow[5] = new Point(rect.Right, y);
          arrow[6] = new Point(x, rect.Top);
          break;

        case Direction.Down: 
          arrow[0] = new Point(rect.Left, y);
          arrow[1] = new Point(x - rect.Width / 4, y);
          arrow[2] = new Point(x - rect.Width / 4, rect.Top);
          arrow[3] = new Point(x + rect.Width / 4, rect.Top);
          arrow[4] = new Point(x + rect.Width / 4, y);
          arrow[5] = new Point(rect.Right, y);
          arrow[6] = new Point(x, rect.Bottom);
          break;

        // Left and Right mirror Up and Down on the other axis, with the shaft half the height and
        // the tip on the left or right edge.
        case Direction.Left: 
          arrow[0] = new Point(x, rect.Top);
          arrow[1] = new Point(x, y - rect.Height / 4);
          arrow[2] = new Point(rect.Right, y - rect.Height / 4);
          arrow[3] = new Point(rect.Right, y + rect.Height / 4);
          arrow[4] = new Point(x, y + rect.Height / 4);
          arrow[5] = new Point(x, rect.Bottom);
          arrow[6] = new Point(rect.Left, y);
          break;

        case Direction.Right: 
          arrow[0] = new Point(x, rect.Top);
          arrow[1] = new Point(x, y - rect.Height / 4);
          arrow[2] = new Point(rect.Left, y - rect.Height / 4);
          arrow[3] = new Point(rect.Left, y + rect.Height / 4);
          arrow[4] = new Point(x, y + rect.Height / 4);
          arrow[5] = new Point(x, rect.Bottom);
          arrow[6] = new Point(rect.Right, y);
          break;
      }
    }

    #endregion
    #region Events
    public event System.EventHandler Click;
    #endregion

    #region Attributes
    public Direction NavigateDirection
    {
      get
      {
        return m_Direction;
      }
    }
    #endregion


    #region ESP-Helper
    /// <summary>
    /// Returning false means these buttons offer no tooltip.
    /// </summary>
    public override bool RequestToolTipInfo(IESPTooltip tooltip, System.Drawing.Point location)
    {
      return false;
    }
    #endregion

    /// <summary>
    /// Nothing is painted in the final or dragging passes; the button appears only through OnPaint.
    /// </summary>
    protected override void OnPaintFinally(IGraphics graphics)
    {
    }

    protected override void OnPaintDraging(IGraphics graphics)
    {
    }

    #region variables
    protected Direction m_Direction;
    protected Color m_Color;
    bool m_MouseHover;
    #endregion
  }

  internal class HelperFunctions
  {
    /// <summary>
    /// Counts polygon edges that cross the vertical line through the test point's X with a Y
    /// greater than the test point's Y; an odd count means inside.
    /// </summary>
    public static bool PointInPolygon(Point test, Point[] polygon)
    {
      int counter = 0;
      // Fewer than three vertices enclose no area, so the result is false.
      if (polygon.Length < 3) {return false;}

      // The closing edge from the last vertex back to the first is counted here; the loop covers
      // the remaining edges.
      if (PointUnderPolyLine(test, polygon[0], polygon[polygon.Length -1])) { counter++; }
      for (int i = 1; i < polygon.Length; i++)
      {
        if (PointUnderPolyLine(test, polygon[i-1],polygon[i])) { counter++; }
      }
      return ((counter %2) != 0);
    }

    private static bool PointUnderPolyLine(Point ptTest, Point ptLine1, Point ptLine2)
    {
      // One side uses >= and the other <, so a vertex shared by two edges counts once, and an edge
      // with equal X at both ends never matches, which keeps the slope division below from
      // dividing by zero.
      if ((ptLine1.X >= ptTest.X && ptLine2.X < ptTest.X) 
         || (ptLine1.X < ptTest.X && ptLine2.X >= ptTest.X))
      { 
        // When both endpoints have a greater Y, the edge at test X is greater as well, so the
        // slope is not needed.
        if (ptLine1.Y > ptTest.Y && ptLine2.Y > ptTest.Y) { return true; } //test above polyline
        // Evaluates the edge's line y = m*x + b at the test X and compares it with the test Y.
        double m = (double)(ptLine2.Y - ptLine1.Y)/(double)(ptLine2.X - ptLine1.X);
        double b = ptLine1.Y - m * ptLine1.X;
        return  ((ptTest.X * m + b) > ptTest.Y); 
      }
      return false;
    }

  }
}
