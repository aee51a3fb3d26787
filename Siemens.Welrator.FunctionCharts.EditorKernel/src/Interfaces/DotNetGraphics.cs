#region Using directives

using Microsoft.Win32;
using System;
using System.Drawing;
using System.Drawing.Imaging;

using GR = System.Drawing.Drawing2D;
using CG = Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.CommonGlobals;

#endregion


namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  #region The DotNet-class

  /// <summary>
  /// The implementation of the IGraphic-interface for the Function-Chart-Editor, which is based on the Microsoft .NET Framework.
  /// </summary>
  public class DotNetGraphics : IDisposable, IGraphics
  {

    #region Members

    /// <summary>
    /// The .NET Graphics object
    /// </summary>
    private Graphics m_Graphics;

    /// <summary>
    /// The scale variable which influences the size of the utilized font at printing.
    /// </summary>
    private float m_PrintFontScale;

    #endregion


    #region Properties

    /// <summary>
    /// Get the used GDI+ graphics object
    /// </summary>
    public Graphics Graphics
    {
      // This is the wrapped object itself, so a transform or clip set through it also applies to
      // every later drawing call on this instance.
      get { return m_Graphics; }
    }

    #endregion


    #region Constructor, Destructor

    /// <summary>
    /// Creates a new DotNet instance
    /// </summary>
    public DotNetGraphics(Graphics graphics, float printFontScale)
    {
      // The graphics object is used as given. This class never disposes it, so it stays the
      // caller's to release.
      m_Graphics = graphics;
      // This value is only passed on to each DotNetFont made by GetFont, so all fonts from one
      // instance share the same print scale.
      m_PrintFontScale = printFontScale;
    }

    /// <summary>
    /// Performs necessary clean-up actions when the object is destroyed
    /// </summary>
    public void Dispose()
    {
      // Only finalization is suppressed. The wrapped Graphics stays open after this call.
      GC.SuppressFinalize(this);
    }

    #endregion


    #region Pens

    /// <summary>
    /// Draws a line from the given point to the other given point in the given color and width.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="pt1">The starting point</param>
    /// <param name="pt2">The ending point</param>
    public void DrawLine(IPen pen, System.Drawing.Point pt1, System.Drawing.Point pt2)
    {
      // The pen must be a DotNetPen. For any other IPen the 'as' cast yields null and the next
      // call throws NullReferenceException. Every pen, brush and font method below has the same
      // rule.
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawLine(dnPen.Pen, pt1, pt2);
    }

    /// <summary>
    /// Draws a line from the given point to the other given point in the given color and width.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="pt1">The starting point</param>
    /// <param name="pt2">The ending point</param>
    public void DrawLine(IPen pen, PointF pt1, PointF pt2)
    {
      DotNetPen dnPen = pen as DotNetPen;

      m_Graphics.DrawLine(dnPen.Pen, pt1, pt2);
    }

    /// <summary>
    /// Draws a line from the given point to the other given point in the given color and width.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="x1">The X-coordinate of the starting point</param>
    /// <param name="y1">The Y-coordinate of the starting point</param>
    /// <param name="x2">The X-coordinate of the ending point</param>
    /// <param name="y2">The Y-coordinate of the ending point</param>
    public void DrawLine(IPen pen, float x1, float y1, float x2, float y2)
    {
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawLine(dnPen.Pen, x1, y1, x2, y2);
    }

    /// <summary>
    /// Draws a line from the given point to the other given point in the given color and width.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="x1">The X-coordinate of the starting point</param>
    /// <param name="y1">The Y-coordinate of the starting point</param>
    /// <param name="x2">The X-coordinate of the ending point</param>
    /// <param name="y2">The Y-coordinate of the ending point</param>
    public void DrawLine(IPen pen, int x1, int y1, int x2, int y2)
    {
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawLine(dnPen.Pen, x1, y1, x2, y2);
    }

    /// <summary>
    /// Draws a series of points with given color and width. The starting point is not closed with the end point. The end of the series of points is not arrow-shaped.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="points">The <b>Point</b> array</param>
    public void DrawLines(IPen pen, Point[] points)
    {
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawLines(dnPen.Pen, points);
    }
    /// <summary>
    /// Draws a series of points with given color and width. The starting point is not closed with the end point. The end of the series of points is not arrow-shaped.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="points">The <b>PointF</b> array</param>
    public void DrawLines(IPen pen, PointF[] points)
    {
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawLines(dnPen.Pen, points);
    }

    /// <summary>
    /// Draws a closed polygon.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="points">The <b>Point</b> array</param>
    public void DrawPolygon(IPen pen, Point[] points)
    {
      DotNetPen dnPen = pen as DotNetPen;
      // GDI+ closes the outline by joining the last point back to the first.
      m_Graphics.DrawPolygon(dnPen.Pen, points);
    }
    /// <summary>
    /// Draws a closed polygon.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="points">The <b>PointF</b> array</param>
    public void DrawPolygon(IPen pen, PointF[] points)
    {
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawPolygon(dnPen.Pen, points);
    }

    /// <summary>
    /// Draws a rectangle.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="rect">The rectangle to be drawn</param>
    public void DrawRectangle(IPen pen, Rectangle rect)
    {
      DotNetPen dnPen = pen as DotNetPen;
      // GDI+ outlines reach x + width and y + height. With a one-pixel pen the frame covers width
      // + 1 by height + 1 pixels, while FillRectangle covers only width by height.
      m_Graphics.DrawRectangle(dnPen.Pen, rect);
    }

    /// <summary>
    /// Draws a rectangle.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="x">The X-coordinate the left corner</param>
    /// <param name="y">The Y-coordinate the left corner</param>
    /// <param name="width">The width of the rectangle</param>
    /// <param name="height">The height of the rectangle</param>
    public void DrawRectangle(IPen pen, float x, float y, float width, float height)
    {
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawRectangle(dnPen.Pen, x, y, width, height);
    }

    /// <summary>
    /// Draws a rectangle.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="x">The X-coordinate the left corner</param>
    /// <param name="y">The Y-coordinate the left corner</param>
    /// <param name="width">The width of the rectangle</param>
    /// <param name="height">The height of the rectangle</param>
    public void DrawRectangle(IPen pen, int x, int y, int width, int height)
    {
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawRectangle(dnPen.Pen, x, y, width, height);
    }

    /// <summary>
    /// Draws a round rectangle.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="rect">The rectangle to be drawn</param>
    public void DrawRoundRectangle(IPen pen, Rectangle rect)
    {
      int width;
      int height;
      DotNetPen dnPen = pen as DotNetPen;

      // Each corner radius is a quarter of its side, truncated by integer division and capped at
      // 10. For example, 100 x 20 gives radii 10 and 5, and 8 x 8 gives 2 and 2.
      width = (rect.Width / 4);
      if (width > 10.0)
      {
        width = 10;
      }
      height = (rect.Height / 4);
      if (height > 10.0)
      {
        height = 10;
      }

      // Corners are rounded only when one radius exceeds 2 and neither radius is 0. Otherwise the
      // plain rectangle below is drawn. For example, 8 x 8 (radii 2, 2) and 40 x 3 (radii 10, 0)
      // both come out square.
      if ((width > 2) || (height > 2))
      {
        if ((width != 0) && (height != 0))
        {
          // Each straight side runs between the corner insets. Each arc box is 2*width by
          // 2*height, so the arc joins the ends of two sides. Angles are in degrees, clockwise
          // from the positive x axis: 270 to 360 is the top right, 0 to 90 the bottom right, 90 to
          // 180 the bottom left and 180 to 270 the top left.
          m_Graphics.DrawLine(dnPen.Pen, rect.Left + width, rect.Top, rect.Right - width, rect.Top);
          m_Graphics.DrawArc(dnPen.Pen, rect.Right - (2 * width), rect.Top, (2 * width), (2 * height), 270, 90);

          m_Graphics.DrawLine(dnPen.Pen, rect.Right, rect.Top + height, rect.Right, rect.Bottom - height);
          m_Graphics.DrawArc(dnPen.Pen, rect.Right - (2 * width), rect.Bottom - (2 * height), (2 * width), (2 * height), 0, 90);

          m_Graphics.DrawLine(dnPen.Pen, rect.Right - width, rect.Bottom, rect.Left + width, rect.Bottom);
          m_Graphics.DrawArc(dnPen.Pen, rect.Left, rect.Bottom - (2 * height), (2 * width), (2 * height), 90, 90);

          m_Graphics.DrawLine(dnPen.Pen, rect.Left, rect.Bottom - height, rect.Left, rect.Top + height);
          m_Graphics.DrawArc(dnPen.Pen, rect.Left, rect.Top, (2 * width), (2 * height), 180, 90);
          return;
        }
      }

      // This is the fallback for rectangles too small or too flat to round.
      m_Graphics.DrawRectangle(dnPen.Pen, rect);
    }

    /// <summary>
    /// Draws an ellipse.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="rect">The rectangle to be drawn</param>
    public void DrawEllipse(IPen pen, Rectangle rect)
    {
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawEllipse(dnPen.Pen, rect);
    }

    /// <summary>
    /// Draws an ellipse.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="rect">The rectangle to be drawn</param>
    public void DrawEllipse(IPen pen, RectangleF rect)
    {
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawEllipse(dnPen.Pen, rect);
    }

    /// <summary>
    /// Draws an ellipse.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="x">The X-coordinate the left corner</param>
    /// <param name="y">The Y-coordinate the left corner</param>
    /// <param name="width">The width of the ellipse</param>
    /// <param name="height">The height of the ellipse</param>
    public void DrawEllipse(IPen pen, float x, float y, float width, float height)
    {
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawEllipse(dnPen.Pen, x, y, width, height);
    }

    /// <summary>
    /// Draws an ellipse.
    /// </summary>
    /// <param name="pen">The pen used for the drawing operation</param>
    /// <param name="x">The X-coordinate the left corner</param>
    /// <param name="y">The Y-coordinate the left corner</param>
    /// <param name="width">The width of the ellipse</param>
    /// <param name="height">The height of the ellipse</param>
    public void DrawEllipse(IPen pen, int x, int y, int width, int height)
    {
      DotNetPen dnPen = pen as DotNetPen;
      m_Graphics.DrawEllipse(dnPen.Pen, x, y, width, height);
    }
    #endregion


    #region Text

    /// <summary>
    /// Draws text.
    /// </summary>
    /// <param name="s">The string to be drawn</param>
    /// <param name="font">The font to be used</param>
    /// <param name="brush">The brush to be used</param>
    /// <param name="layoutRectangle">The layout rectangle</param>
    public void DrawString(string s, IFont font, IBrush brush, RectangleF layoutRectangle)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      DotNetFont dnFont = font as DotNetFont;

      m_Graphics.DrawString(s, dnFont.Font, dnBrush.Brush, layoutRectangle);
    }

    /// <summary>
    /// Draws text.
    /// </summary>
    /// <param name="s">The string to be drawn</param>
    /// <param name="font">The font to be used</param>
    /// <param name="brush">The brush to be used</param>
    /// <param name="layoutRectangle">The layout rectangle</param>
    /// <param name="format">The <see cref="StringFormat">stringformat</see> to be used</param>
    public void DrawString(string s, IFont font, IBrush brush, RectangleF layoutRectangle, StringFormat format)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      DotNetFont dnFont = font as DotNetFont;

      m_Graphics.DrawString(s, dnFont.Font, dnBrush.Brush, layoutRectangle, format);
    }

    #endregion


    #region Fill

    /// <summary>
    /// Fills the interior of an ellipse defined by a bounding rectangle.
    /// </summary>
    /// <param name="brush">The brush to be used</param>
    /// <param name="rect">The rectangle to be drawn</param>
    public void FillEllipse(IBrush brush, Rectangle rect)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      m_Graphics.FillEllipse(dnBrush.Brush, rect);
    }

    /// <summary>
    /// Fills the interior of an ellipse defined by a bounding rectangle.
    /// </summary>
    /// <param name="brush">The brush to be used</param>
    /// <param name="rect">The rectangle to be drawn</param>
    public void FillEllipse(IBrush brush, RectangleF rect)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      m_Graphics.FillEllipse(dnBrush.Brush, rect);
    }

    /// <summary>
    /// Fills the interior of an ellipse defined by a bounding rectangle.
    /// </summary>
    /// <param name="brush">The brush to be used</param>
    /// <param name="x">The X-coordinate the left corner</param>
    /// <param name="y">The Y-coordinate the left corner</param>
    /// <param name="width">The width of the ellipse</param>
    /// <param name="height">The height of the ellipse</param>
    public void FillEllipse(IBrush brush, float x, float y, float width, float height)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      m_Graphics.FillEllipse(dnBrush.Brush, x, y, width, height);
    }

    /// <summary>
    /// Fills the interior of an ellipse defined by a bounding rectangle.
    /// </summary>
    /// <param name="brush">The brush to be used</param>
    /// <param name="x">The X-coordinate the left corner</param>
    /// <param name="y">The Y-coordinate the left corner</param>
    /// <param name="width">The width of the ellipse</param>
    /// <param name="height">The height of the ellipse</param>
    public void FillEllipse(IBrush brush, int x, int y, int width, int height)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      m_Graphics.FillEllipse(dnBrush.Brush, x, y, width, height);
    }

    /// <summary>
    /// Fills the interior of a polygon defined by an array of points.
    /// </summary>
    /// <param name="brush">The brush to be used</param>
    /// <param name="points">The <b>Point</b> array</param>
    public void FillPolygon(IBrush brush, Point[] points)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      m_Graphics.FillPolygon(dnBrush.Brush, points);
    }
    /// <summary>
    /// Fills the interior of a polygon defined by an array of points.
    /// </summary>
    /// <param name="brush">The brush to be used</param>
    /// <param name="points">The <b>PointF</b> array</param>
    public void FillPolygon(IBrush brush, PointF[] points)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      m_Graphics.FillPolygon(dnBrush.Brush, points);
    }

    /// <summary>
    /// Fills the interior of a rectangle.
    /// </summary>
    /// <param name="brush">The brush to be used</param>
    /// <param name="rect">The rectangle to be filled</param>
    public void FillRectangle(IBrush brush, Rectangle rect)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      m_Graphics.FillRectangle(dnBrush.Brush, rect);
    }

    /// <summary>
    /// Fills the interior of a rectangle.
    /// </summary>
    /// <param name="brush">The brush to be used</param>
    /// <param name="rect">The rectangle to be filled</param>
    public void FillRectangle(IBrush brush, RectangleF rect)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      m_Graphics.FillRectangle(dnBrush.Brush, rect);
    }

    /// <summary>
    /// Fills the interior of a rectangle.
    /// </summary>
    /// <param name="brush">The brush to be used</param>
    /// <param name="x">The X-coordinate the left corner</param>
    /// <param name="y">The Y-coordinate the left corner</param>
    /// <param name="width">The width of the rectangle</param>
    /// <param name="height">The height of the rectangle</param>
    public void FillRectangle(IBrush brush, float x, float y, float width, float height)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      m_Graphics.FillRectangle(dnBrush.Brush, x, y, width, height);
    }

    /// <summary>
    /// Fills the interior of a rectangle.
    /// </summary>
    /// <param name="brush">The brush to be used</param>
    /// <param name="x">The X-coordinate the left corner</param>
    /// <param name="y">The Y-coordinate the left corner</param>
    /// <param name="width">The width of the rectangle</param>
    /// <param name="height">The height of the rectangle</param>
    public void FillRectangle(IBrush brush, int x, int y, int width, int height)
    {
      DotNetBrush dnBrush = brush as DotNetBrush;
      m_Graphics.FillRectangle(dnBrush.Brush, x, y, width, height);
    }

    /// <summary>
    /// Fills the interior of a round rectangle.
    /// </summary>
    /// <param name="brush">The brush to be used</param>
    /// <param name="rect">The rectangle to be filled</param>
    public void FillRoundRectangle(IBrush brush, Rectangle rect)
    {
      int width;
      int height;
      DotNetBrush dnBrush = brush as DotNetBrush;

      // The radius rule is the same as in DrawRoundRectangle, so a fill and an outline of one
      // rectangle round alike.
      width = (rect.Width / 4);
      if (width > 10.0)
      {
        width = 10;
      }
      height = (rect.Height / 4);
      if (height > 10.0)
      {
        height = 10;
      }

      if ((width > 2) || (height > 2))
      {
        if ((width != 0) && (height != 0))
        {
          // A full-height centre band and two side bands cover everything except the four corners,
          // which the pies fill. For example, at (0,0) with size 100 x 20 and radii 10 and 5, the
          // centre band is 80 x 20 at x 10, and the side bands are 10 x 10 at x 0 and x 90,
          // starting at y 5.
          m_Graphics.FillRectangle(dnBrush.Brush, rect.Left + width, rect.Top, rect.Width - (2 * width), rect.Height);
          m_Graphics.FillRectangle(dnBrush.Brush, rect.Left, rect.Top + height, width, rect.Height - (2 * height));
          m_Graphics.FillRectangle(dnBrush.Brush, rect.Right - width, rect.Top + height, width, rect.Height - (2 * height));
          m_Graphics.FillPie(dnBrush.Brush, rect.Right - (2 * width), rect.Top, (2 * width), (2 * height), 270, 90);
          m_Graphics.FillPie(dnBrush.Brush, rect.Right - (2 * width), rect.Bottom - (2 * height), (2 * width), (2 * height), 0, 90);
          m_Graphics.FillPie(dnBrush.Brush, rect.Left, rect.Bottom - (2 * height), (2 * width), (2 * height), 90, 90);
          m_Graphics.FillPie(dnBrush.Brush, rect.Left, rect.Top, (2 * width), (2 * height), 180, 90);
          return;
        }
      }

      m_Graphics.FillRectangle(dnBrush.Brush, rect);
    }
    #endregion


    #region Images

    /// <summary>
    /// Draws an image at the defined location.
    /// </summary>
    /// <param name="image">The image to be drawn</param>
    /// <param name="point">The location to draw the image</param>
    public void DrawImage(IImageObject image, Point point)
    {
      // An image whose PixelFormat is Undefined (0) is skipped, and nothing is drawn.
      if (image.Image.PixelFormat != 0)
      {
        m_Graphics.DrawImage(image.Image, point);
      }
    }

    /// <summary>
    /// Draws an image at the defined location.
    /// </summary>
    /// <param name="image">The image to be drawn</param>
    /// <param name="rect">The bounding rectangle</param>
    /// <remarks>The image is stretched to fit into the resting rectangle. This could influence the aspect ratio of the image.</remarks>
    public void DrawImage(IImageObject image, Rectangle rect)
    {
      if (image.Image.PixelFormat != 0)
      {
        m_Graphics.DrawImage(image.Image, rect);
      }
    }

    /// <summary>
    /// Draws the specified portion of the specified IImageObject at the specified location and with the specified size.  
    /// </summary>
    /// <param name="image">The image to be drawn</param>
    /// <param name="rect">The bounding rectangle</param>
    /// <param name="x">Value that specifies the x-coordinate of the upper-left corner of the portion of the image object to be drawn</param>
    /// <param name="y">Value that specifies the y-coordinate of the upper-left corner of the portion of the image object to be drawn</param>
    /// <param name="width">Value that specifies the width of the portion of the image object to be drawn</param>
    /// <param name="height">Value that specifies the height of the portion of the image object to be drawn.</param>
    /// <param name="graphicsUnit">Member of the GraphicsUnit enumeration that specifies the units of measure used by the source rectangle</param>
    /// <param name="imageAttr">An ImageAttribute object that specifies recoloring and gamma information for the image object </param>
    public void DrawImage(IImageObject image, Rectangle rect, int x, int y, int width, int height, GraphicsUnit graphicsUnit, ImageAttributes imageAttr)
    {
      // The source portion x, y, width, height is measured in graphicsUnit and stretched to fill
      // rect. imageAttr can recolour the pixels as they are drawn.
      m_Graphics.DrawImage(image.Image, rect, x, y, width, height, graphicsUnit, imageAttr);
    }

    /// <summary>
    /// Draws the specified portion of the specified image at the specified location and with the specified size.
    /// </summary>
    /// <param name="image">The image to be drawn</param>
    /// <param name="rect">The bounding rectangle</param>
    /// <param name="x">Value that specifies the x-coordinate of the upper-left corner of the portion of the image object to be drawn</param>
    /// <param name="y">Value that specifies the y-coordinate of the upper-left corner of the portion of the image object to be drawn</param>
    /// <param name="width">Value that specifies the width of the portion of the image object to be drawn</param>
    /// <param name="height">Value that specifies the height of the portion of the image object to be drawn.</param>
    /// <param name="graphicsUnit">Member of the GraphicsUnit enumeration that specifies the units of measure used by the source rectangle</param>
    public void DrawImage(IImageObject image, Rectangle rect, int x, int y, int width, int height, GraphicsUnit graphicsUnit)
    {
      m_Graphics.DrawImage(image.Image, rect, x, y, width, height, graphicsUnit);
    }

    #endregion


    #region DragBar, GraphicsMap

    /// <summary>
    /// Sets the hover frame for the (multiple) selected <seealso cref="Shape">shapes</seealso> or <seealso cref="Connection">connections</seealso>.
    /// </summary>
    /// <param name="frame">The hover frame</param>
    /// <param name="inGroup">If true, not the entire frame instance gets the new mouse cursor, but the connection point(s) within the frame</param>
    /// <param name="connectable">Indicates if the connection under the mouse is connectable</param>
    public void SetHoverFrame(Rectangle frame, bool inGroup, bool connectable)
    {
      //do nothing
    }

    /// <summary>
    /// Set the drag bars on the selected edge.
    /// </summary>
    /// <param name="x">Horizontal coordinate for drag bar hover cursor</param>
    /// <param name="y">Vertical coordinate for drag bar hover cursor</param>
    /// <param name="width">Drag bar hover width</param>
    /// <param name="height">Drag bar hover height</param>
    /// <param name="identifier">drag bar identifier</param>
    public void SetDragBar(int x, int y, int width, int height, string identifier)
    {
      //do nothing
    }

    /// <summary>
    /// Start Object Id for GraphicsMap HTML OBJECT tag
    /// </summary>
    /// <param name="objectId">ObjectId</param>
    /// <param name="drawable">Drawable Object</param>
    /// <param name="enableHover">Enable/disable Hovering flag</param>
    public void BeginObject(String objectId, IDrawable drawable, bool enableHover)
    {
      //do nothing
    }

    /// <summary>
    /// End Object Id for GraphicsMap HTML OBJECT tag
    /// </summary>
    /// <param name="objectId">ObjectId</param>
    /// <param name="drawable">Drawable Object</param>
    public void EndObject(String objectId, IDrawable drawable)
    {
      //do nothing
    }

    #endregion


    #region Zoom and Move

    /// <summary>
    /// This function returns the scale and translate matrix
    /// </summary>
    /// <returns>The scale and translate matrix</returns>
    public Object GetScaleAndTranslateObject()
    {
      // Graphics.Transform hands out a snapshot matrix. Later scaling or moving does not change
      // it, and ResetScale or ResetTranslate can restore it.
      return m_Graphics.Transform;
    }

    /// <summary>
    /// Performs for the current graphic context a scaling transformation.
    /// </summary>
    /// <param name="sx">The scale-factor in x-direction</param>
    /// <param name="sy">The scale-factor in y-direction</param>
    public void ScaleTransform(float sx, float sy, IDrawable drawable)
    {
      // The scale is multiplied onto the current transform rather than replacing it. Scaling by 2
      // twice gives 4.
      m_Graphics.ScaleTransform(sx, sy);
    }

    /// <summary>
    /// Moves the coordinate system of the graphic context based on the matrix entries dx and dy.
    /// </summary>
    /// <param name="dx">The move shift in x-direction</param>
    /// <param name="dy">The move shift in y-direction</param>
    public void TranslateTransform(float dx, float dy)
    {
      // GDI+ prepends the move, so dx and dy are in current scaled units. At zoom 2, a move of 10
      // shifts the output by 20 device pixels.
      m_Graphics.TranslateTransform(dx, dy);
    }

    /// <summary>
    /// Reset the scale matrix to the given scale matrix.
    /// </summary>
    /// <param name="obj">The given scale matrix.</param>
    public void ResetScale(Object obj)
    {
      // The whole transform is replaced, translation included. The argument must be a Matrix, such
      // as one from GetScaleAndTranslateObject.
      m_Graphics.Transform = obj as System.Drawing.Drawing2D.Matrix;
    }

    /// <summary>
    /// Reset the translate matrix to the given translate matrix.
    /// </summary>
    /// <param name="obj">The given translate matrix.</param>
    public void ResetTranslate(Object obj)
    {
      // This does the same as ResetScale, so scale and translation are always restored together.
      m_Graphics.Transform = obj as System.Drawing.Drawing2D.Matrix;
    }

    /// <summary>
    /// Return the zoom value
    /// </summary>
    /// <returns>The current zoom.</returns>
    public float GetZoom()
    {
      // Elements[0] is the x scale (M11). It equals the zoom only while the transform has no
      // rotation or shear. For example, identity followed by ScaleTransform(1.5, 1.5) returns 1.5.
      return m_Graphics.Transform.Elements[0];
    }

    #endregion


    #region Region

    /// <summary>
    /// Set the drawn area to clipRect; not supported by this implementation
    /// </summary>
    /// <param name="clipRect">the clip rectangle</param>
    public void SetClip(RectangleF clipRect)
    {
      //do nothing
    }

    /// <summary>
    /// Reads the drawn area
    /// </summary>
    /// <returns> the drawn area </returns>
    public RectangleF GetClip()
    {
      // The bounds are in current world coordinates, so they shrink as the zoom grows. A
      // 400-pixel-wide clip at zoom 2 reports a width of 200.
      return m_Graphics.ClipBounds;
    }
    #endregion


    #region Get Objects

    /// <summary>
    /// Creates a new <see cref="IPen"/> instance
    /// </summary>
    /// <param name="color">The color of the pen</param>
    /// <param name="stroke">The stroke of the pen</param>
    /// <returns>A new initialized <see cref="IPen"/> instance</returns>
    public IPen GetPen(Color color, float stroke)
    {
      // Each call builds a new pen. Nothing is cached here.
      return new DotNetPen(color, stroke);
    }

    /// <summary>
    /// Creates a new <see cref="IPen"/> instance
    /// </summary>
    /// <param name="colStart">The starting color of the pen</param>
    /// <param name="colEnd">The ending color of the pen</param>
    /// <param name="lineStart">The starting point of the gradient</param>
    /// <param name="lineEnd">The endingpoint of the gradient</param>
    /// <param name="stroke">The stroke of the pen</param>
    /// <returns>A new initialized <see cref="IPen"/> instance</returns>
    public IPen GetPen(Color colStart, Color colEnd, Point lineStart, Point lineEnd, float stroke)
    {
      // Colours blend along the line from lineStart to lineEnd. Beyond those points the gradient
      // repeats.
      return new DotNetPen(new GR.LinearGradientBrush(lineStart, lineEnd, colStart, colEnd), stroke);
    }

    /// <summary>
    /// Creates a new <see cref="IPen"/> instance
    /// </summary>
    /// <param name="color">The color of the pen</param>
    /// <param name="stroke">The stroke of the pen</param>
    /// <param name="dashStyle">the dashstyle of the pen<see cref=" System.Drawing.Drawing2D.DashStyle"/></param>
    /// <returns>A new initialized <see cref="IPen"/> instance</returns>
    public IPen GetPen(Color color, float stroke, GR.DashStyle dashStyle)
    {
      return new DotNetPen(color, stroke, dashStyle);
    }

    /// <summary>
    /// Creates a new <see cref="IPen"/> instance
    /// </summary>
    /// <param name="color">The color of the pen</param>
    /// <param name="stroke">The stroke of the pen</param>
    /// <param name="dashStyle">the dashstyle of the pen<see cref=" System.Drawing.Drawing2D.DashStyle"/></param>
    /// <param name="dashPattern">the dashpattern of the pen see<see cref="System.Drawing.Pen.DashPattern"/></param>
    /// <returns>A new initialized <see cref="IPen"/> instance</returns>
    public IPen GetPen(Color color, float stroke, GR.DashStyle dashStyle, float[] dashPattern)
    {
      // Dash pattern entries are multiples of the stroke width. For example, {3, 1} at stroke 2
      // gives 6-unit dashes and 2-unit gaps.
      return new DotNetPen(color, stroke, dashStyle, dashPattern);
    }

    /// <summary>
    /// Creates a new <see cref="IBrush"/> instance
    /// </summary>
    /// <param name="color">The color of the brush</param>
    /// <returns>A new initialized <see cref="IBrush"/> instance</returns>
    public IBrush GetBrush(Color color)
    {
      return new DotNetBrush(color);
    }

    /// <summary>
    /// Creates a new hatch <see cref="IBrush"/> instance
    /// </summary>
    /// <param name="colorFirst">The first hatch-color of the brush</param>
    /// <param name="colorSecond">The second hatch-color of the brush</param>
    /// <param name="hatchStyle">The hatch style</param>
    /// <returns>A new initialized <see cref="IBrush"/> instance</returns>
    public IBrush GetBrush(Color colorFirst, Color colorSecond, GR.HatchStyle hatchStyle)
    {
      return new DotNetBrush(colorFirst, colorSecond, hatchStyle);
    }

    /// <summary>
    /// Returns a new <see cref="IFont"/> instance
    /// </summary>
    /// <param name="font">The <see cref="CG.FontInformation"/> object containing the font informations</param>
    /// <param name="zoom">The zoomfactor of the editor</param>
    /// <returns>A new initialized <see cref="IFont"/> instance</returns>
    public IFont GetFont(CG.FontInformation font, float zoom)
    {
      // Callers get null, not an object without a font, when no Font could be created, so every
      // caller must check for null.
      DotNetFont returnFont = new DotNetFont(font, zoom, m_PrintFontScale);
      if (returnFont.Font == null)
      {
        return null;
      }

      return returnFont;
    }
    #endregion;


    #region Measure

    /// <summary>
    /// This function returns the size which is needed to draw the given string (str) using the given font (font).
    /// </summary>
    /// <param name="str">The string which should be drawn</param>
    /// <param name="font">The used font</param>
    /// <returns>The needed size in LP1</returns>
    public Size MeasureString(string str, object font)
    {
      // The explicit cast throws InvalidCastException for anything other than a DotNetFont.
      DotNetFont dnFont = (DotNetFont)font;
      // Size.Ceiling rounds each side up, so 12.2 x 15.01 becomes 13 x 16 and the text is never
      // clipped by rounding.
      return Size.Ceiling(m_Graphics.MeasureString(str, dnFont.Font));
    }

    /// <summary>
    /// This function returns the size which is needed to draw the given string (str) using the given font (font).
    /// </summary>
    /// <param name="str">The string which should be drawn</param>
    /// <param name="font">The used font</param>
    /// <param name="area">The max. width and height bounding rectangle used as area for the text</param>
    /// <param name="fmt">Provides information about formatting and layout</param>
    /// <returns>The needed size in LP1</returns>
    public Size MeasureString(string str, object font, SizeF area, StringFormat fmt)
    {
      DotNetFont dnFont = (DotNetFont)font;
      // area limits the layout, and text wider than area.Width wraps, which increases the height
      // returned.
      return Size.Ceiling(m_Graphics.MeasureString(str, dnFont.Font, area, fmt));
    }

    #endregion
  }

  #endregion
}
