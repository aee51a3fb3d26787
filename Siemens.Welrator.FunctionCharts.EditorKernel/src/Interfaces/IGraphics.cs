/*
 * Drawing surface used by the editor kernels. It mirrors the familiar GDI+ draw and fill calls,
 * but works with IPen, IBrush, IFont and IImageObject types, which this interface itself hands out
 * through GetPen, GetBrush and GetFont. The drawing of one object is bounded by BeginObject and
 * EndObject, which both take the object id and the IDrawable. Hover frames and drag bars can be
 * registered while drawing. GetScaleAndTranslateObject returns an opaque object whose type matches
 * the parameter of ResetScale and ResetTranslate.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
   /// <summary>
   /// Summary description for IGraphics.
   /// </summary>
   public interface IGraphics : IDisposable
   {
      void DrawLine(IPen pen, Point pt1, Point pt2);
      void DrawLine(IPen pen, PointF pt1, PointF pt2);
      void DrawLine(IPen pen, float x1, float y1, float x2, float y2);
      void DrawLine(IPen pen, int x1, int y1, int x2, int y2);
      void DrawLines(IPen pen, Point[] points);
      void DrawLines(IPen pen, PointF[] points);
      void DrawPolygon(IPen pen, Point[] points);
      void DrawPolygon(IPen pen, PointF[] points);
      void DrawEllipse(IPen pen, Rectangle rect);
      void DrawEllipse(IPen pen, RectangleF rect);
      void DrawEllipse(IPen pen, float x, float y, float width, float height);
      void DrawEllipse(IPen pen, int x, int y, int width, int height);
      void DrawRectangle(IPen pen, Rectangle rect);
      void DrawRectangle(IPen pen, float x, float y, float width, float height);
      void DrawRectangle(IPen pen, int x, int y, int width, int height);
      /// <summary>
      /// Round rectangles take only a pen or brush and bounds, and no parameter sets the corner
      /// shape.
      /// </summary>
      void DrawRoundRectangle(IPen pen, Rectangle rect);
      void DrawString(string s, IFont font, IBrush brush, RectangleF layoutRectangle);
      void DrawString(string s, IFont font, IBrush brush, RectangleF layoutRectangle, StringFormat format);
      void DrawImage(IImageObject image, Point point);
      void DrawImage(IImageObject image, Rectangle rect);
      /// <summary>
      /// Copies the source area given by x, y, width and height, measured in graphicsUnit, into
      /// rect. The next overload also applies ImageAttributes.
      /// </summary>
      void DrawImage(IImageObject image, Rectangle rect, int x, int y, int width, int height, GraphicsUnit graphicsUnit);
      void DrawImage(IImageObject image, Rectangle rect, int x, int y, int width, int height, GraphicsUnit graphicsUnit, ImageAttributes imageAttr);
      void FillEllipse(IBrush brush, Rectangle rect);
      void FillEllipse(IBrush brush, RectangleF rect);
      void FillEllipse(IBrush brush, float x, float y, float width, float height);
      void FillEllipse(IBrush brush, int x, int y, int width, int height);
      void FillPolygon(IBrush brush, Point[] points);
      void FillPolygon(IBrush brush, PointF[] points);
      void FillRectangle(IBrush brush, Rectangle rect);
      void FillRectangle(IBrush brush, RectangleF rect);
      void FillRectangle(IBrush brush, float x, float y, float width, float height);
      void FillRectangle(IBrush brush, int x, int y, int width, int height);
      void FillRoundRectangle(IBrush brush, Rectangle rect);
      /// <summary>
      /// A hover frame records whether it lies inside a group and whether it is connectable. A drag
      /// bar is keyed by an identifier string.
      /// </summary>
      void SetHoverFrame(Rectangle frame, bool inGroup, bool connectable);
      void SetDragBar(int x, int y, int width, int height, string identifier);

      void BeginObject(string objectId, IDrawable drawable, bool enableHover);
      void EndObject(string objectId, IDrawable drawable);

      object GetScaleAndTranslateObject();
      /// <summary>
      /// Unlike TranslateTransform, scaling also receives the IDrawable it applies to.
      /// </summary>
      void ScaleTransform(float sx, float sy, IDrawable drawable);
      void TranslateTransform(float dx, float dy);
      void ResetScale(object obj);
      void ResetTranslate(object obj);
      float GetZoom();

      /// <summary>
      /// Takes the font as a plain object rather than an IFont and returns an integer Size, so
      /// fractional extents cannot be returned. The second overload measures within an area and a
      /// StringFormat.
      /// </summary>
      Size MeasureString(string str, object font);
      Size MeasureString(string str, object font, SizeF area, StringFormat fmt);

      void SetClip(RectangleF clipRect);
      RectangleF GetClip();

      /// <summary>
      /// Pen overloads cover solid, dashed and custom dash-pattern lines, plus a two-colour form
      /// that takes start and end colours with the line's end points.
      /// </summary>
      IPen GetPen(Color color, float stroke);
      IPen GetPen(Color color, float stroke, DashStyle dashStyle);
      IPen GetPen(Color color, float stroke, DashStyle dashStyle, float[] dashPattern);
      IPen GetPen(Color colStart, Color colEnd, Point lineStart, Point lineEnd, float stroke);

      IBrush GetBrush(Color color);
      /// <summary>
      /// The two-colour overload adds a HatchStyle for a hatched fill.
      /// </summary>
      IBrush GetBrush(Color colorFirst, Color colorSecond, HatchStyle hatchStyle);

      /// <summary>
      /// The zoom is passed in explicitly instead of being read from GetZoom.
      /// </summary>
      IFont GetFont(CommonGlobals.FontInformation font, float zoom);
   }
}
