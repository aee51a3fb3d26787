using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// Raster factor
  /// </summary>
  class Raster
  {
    #region Private methods

    /// <summary> Convert values from screen x values to raster width </summary>
    protected static int GetRasterX(int screenX)
    {
      // Rounds half away from zero. The cast truncates toward zero, so the correction takes the
      // sign of the value. With RasterX 10: 14 gives 1, 15 gives 2, -15 gives -2 and -14 gives -1.
      double correction = screenX < 0 ? -0.5 : 0.5;
      return (int)((double)screenX / CfcGlobals.RasterX + correction);
    }

    /// <summary> Convert values from screen y values to raster height </summary>
    protected static int GetRasterY(int screenY)
    {
      // Same rounding with RasterY; at 14, screen 21 gives 2 and -21 gives -2.
      double correction = screenY < 0 ? -0.5 : 0.5;
      return (int)((double)screenY / CfcGlobals.RasterY + correction);
    }
    #endregion Private methods

    #region Public methods

    /// <summary> Conversion of raster model values to screen </summary>
    public static Rectangle RasterToScreen(Rectangle rect)
    {
      return new Rectangle(
        rect.X * CfcGlobals.RasterX,
        rect.Y * CfcGlobals.RasterY,
         rect.Size.Width * CfcGlobals.RasterX,
         rect.Size.Height * CfcGlobals.RasterY);
    }

    /// <summary> Conversion of raster model values to screen </summary>
    public static RectangleF RasterToScreen(RectangleF rect)
    {
      return new RectangleF(
        rect.X * CfcGlobals.RasterX,
        rect.Y * CfcGlobals.RasterY,
         rect.Size.Width * CfcGlobals.RasterX,
         rect.Size.Height * CfcGlobals.RasterY);
    }

    /// <summary> Conversion of raster model values to screen </summary>
    public static Point RasterToScreen(Point point)
    {
      return new Point(point.X * CfcGlobals.RasterX,
                       point.Y * CfcGlobals.RasterY);
    }

    /// <summary> Conversion of raster model values to screen </summary>
    public static Point RasterToScreen(Point point, float xOffset, float yOffset)
    {
      // The offsets are in raster units and are added before scaling, and the result is truncated
      // toward zero. With RasterX 10, X 3 and offset 0.25 give 32, not 33.
      return new Point((int)((xOffset + point.X) * CfcGlobals.RasterX),
                       (int)((yOffset + point.Y) * CfcGlobals.RasterY));
    }

    /// <summary> Convert raster to screen coordinates </summary>
    public static PointF RasterToScreen(PointF point)
    {
      return new PointF(point.X * CfcGlobals.RasterX,
                        point.Y * CfcGlobals.RasterY);
    }

    /// <summary> Conversion of raster model values to screen </summary>
    public static Size RasterToScreen(Size size)
    {
      return new Size(size.Width * CfcGlobals.RasterX,
                      size.Height * CfcGlobals.RasterY);
    }

    /// <summary> Conversion of model values to screen </summary>
    public static SizeF RasterToScreen(SizeF size)
    {
      return new SizeF(size.Width * CfcGlobals.RasterX,
                       size.Height * CfcGlobals.RasterY);
    }

    /// <summary> Conversion of raster model values to screen</summary>
    public static float RasterXToScreen(float xValue)
    {
      return xValue * CfcGlobals.RasterX;
    }

    /// <summary> Convert a value (height) from raster to screen absolute </summary>
    public static float RasterYToScreen(float yValue)
    {
      return yValue * CfcGlobals.RasterY;
    }

    /// <summary>
    /// Conversion of relative screen values to raster values relative to the origin.
    /// </summary>
    public static Rectangle ScreenToRaster(Rectangle rect)
    {
      // The corners are rounded separately and the size is their difference, not the rounded size.
      // With RasterX 10, X 14 and Width 12 give left 1, right 3 and width 2, whereas rounding 12
      // alone would give 1.
      Point topLeft = new Point(rect.Left, rect.Top);
      topLeft = ScreenToRaster(topLeft);

      Point bottomRight = new Point(rect.Right, rect.Bottom);
      bottomRight = ScreenToRaster(bottomRight);

      return new Rectangle(topLeft.X, topLeft.Y,
                           bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
    }

    /// <summary>
    /// Conversion of relative screen values to raster values relative to the origin.
    /// </summary>
    public static RectangleF ScreenToRaster(RectangleF rect)
    {
      // The float overloads divide exactly and keep fractions; only the integer overloads round.
      RectangleF retRectangle = new RectangleF(rect.X / CfcGlobals.RasterX,
                                       rect.Y / CfcGlobals.RasterY,
                                       rect.Size.Width / CfcGlobals.RasterX,
                                       rect.Size.Height / CfcGlobals.RasterY);

      return retRectangle;
    }

    /// <summary> Conversion of screen values to raster values: point </summary>
    public static Point ScreenToRaster(Point point)
    {
      return new Point(GetRasterX(point.X), GetRasterY(point.Y));
    }

    /// <summary> Conversion of screen values to raster values: point </summary>
    public static PointF ScreenToRaster(PointF point)
    {
      PointF retPoint = new PointF(point.X / CfcGlobals.RasterX,
                                   point.Y / CfcGlobals.RasterY);
      return retPoint;
    }

    /// <summary> Conversion of screen values to raster values: size </summary>
    public static Size ScreenToRaster(Size size)
    {
      // Each dimension is rounded on its own, unlike the corner-based Rectangle overload.
      Size retPoint = new Size(GetRasterX(size.Width),
                               GetRasterY(size.Height));
      return retPoint;
    }

    /// <summary> Conversion of screen values to raster values: size </summary>
    public static SizeF ScreenToRaster(SizeF size)
    {
      SizeF retPoint = new SizeF(size.Width / CfcGlobals.RasterX,
                                 size.Height / CfcGlobals.RasterY);
      return retPoint;
    }

    /// <summary> Convert a value (width) from screen to raster: </summary>
    public static float ScreenXToRaster(float xValue)
    {
      return xValue / CfcGlobals.RasterX;
    }

    /// <summary> Convert a value (height) from screen to raster: </summary>
    public static float ScreenYToRaster(float yValue)
    {
      return yValue / CfcGlobals.RasterY;
    }

    #endregion Public methods
  }
}
