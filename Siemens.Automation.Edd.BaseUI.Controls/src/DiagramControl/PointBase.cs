using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// A base class for the Point object, which is needed to configure the points of
    /// the curve output
    /// </summary>
    [Serializable]
    internal class PointBase : IDisposable
    {
        #region Vars

        /// <summary>
        /// The color of the point
        /// </summary>
        private Brush m_brush = null;

        /// <summary>
        /// The color of the point
        /// </summary>
        private Color m_color;

        /// <summary>
        /// The line color of the point
        /// </summary>
        private Pen m_pen = null;

        /// <summary>
        /// The width of the point line
        /// </summary>
        private float m_lineWidth;

        /// <summary>
        /// The style of the point
        /// </summary>
        private PointStyle m_pointStyle;

        /// <summary>
        /// The size of the point
        /// </summary>
        private Size m_pointSize;

        /// <summary>
        /// The path of the point
        /// </summary>
        private GraphicsPath m_path;

        /// <summary>
        /// The position of the point
        /// </summary>
        private PointF m_location;

        #endregion
        #region Constructors / Destructore

        /// <summary>
        /// Every constructor uses a 6 x 6 marker. Only SetPoint can change the size.
        /// </summary>
        public PointBase()
        {
            SetPoint(Color.Black, PointStyle.None, new System.Drawing.Size(6, 6));
        }
        public PointBase(Color color)
        {
            SetPoint(color, PointStyle.None, new System.Drawing.Size(6, 6));
        }
        public PointBase(Color color, PointStyle pointStyle)
        {
            SetPoint(color, pointStyle, new System.Drawing.Size(6, 6));
        }

        /// <summary>
        /// Releases the pen and brush. Brush returns null afterwards.
        /// </summary>
        public void Dispose()
        {
            if (m_pen != null)
            {
                m_pen.Dispose();
                m_pen = null;
            }
            if (m_brush != null)
            {
                m_brush.Dispose();
                m_brush = null;
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Liefert die Größe des Punkts
        /// </summary>
        public Size Size
        {
            get
            {
                return m_pointSize;
            }
        }

        /// <summary>
        /// Der Stil des Punkts als Wert des Enums PointStyle
        /// </summary>
        public PointStyle Style
        {
            set
            {
                // Changes only the style. Size and colours stay as SetPoint left them.
                m_pointStyle = value;
                m_path = null;
            }
        }

        /// <summary>
        /// Brush of the point
        /// </summary>
        public Brush Brush
        {
            get
            {
                return m_brush;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Setzten der Punkteigenschaften
        /// </summary>
        /// <param name="color">Color of the point</param>
        /// <param name="pointStyle">Point-Style</param>
        /// <param name="size">Point-Size</param>
        public void SetPoint(Color color, PointStyle pointStyle, Size size)
        {
            // Line width is fixed at 0.5 for every point, whatever the caller passes.
            m_lineWidth = 0.5f;

            m_color = color;
            m_pointStyle = pointStyle;
            m_pointSize = size;
            m_path = null;
            
            m_pen = new Pen(m_color, m_lineWidth);
            m_brush = new SolidBrush(m_color);

        }

        /// <summary>
        /// Liefert den Pfad des aktuellen Points zurück und erzeugt diesen gegebenenfalls
        /// </summary>
        /// <param name="point">Punktkoordinaten</param>
        /// <returns>Graphicpath des Punkts</returns>
        public GraphicsPath GetPointPath(PointF point)
        {
            // To speed up performance
            if (point.X > 10000.0f || point.Y > 10000.0f)
            {
                // A point beyond 10000 on either axis gets no path, so callers must handle null.
                return null;
            }
            // A call with the same location and settings as the previous one returns the stored path object
            // instead of building a new one. Callers share that instance.
            if (m_path != null && point.Equals(m_location))
            {
                return m_path;
            }

            // Create new GraphicsPath for point
            GraphicsPath path = new GraphicsPath();
            // Size is integer, so the halves and quarters truncate: with the default 6 x 6, Width
            // / 2 = 3 and Width / 4 = 1. A style without a case leaves the path empty.
            switch (m_pointStyle)
            {
                case PointStyle.Circle: // Circle
                    // Full 360-degree arc in the Width x Height box centred on the point. Equal
                    // sides give a circle.
                    path.AddArc(new RectangleF(new PointF(point.X - (m_pointSize.Width / 2), point.Y - (m_pointSize.Height / 2)), m_pointSize), 0.0f, 360.0f);
                    break;
                case PointStyle.HorizontalLine: // Horizontaler Strich
                    path.AddRectangle(new RectangleF(new PointF(point.X - (m_pointSize.Width / 2), point.Y - (m_pointSize.Width / 4)),
                        new SizeF(m_pointSize.Width, m_pointSize.Height / 2)));
                    break;
                case PointStyle.Plus: // Plus
                    // Twelve corners trace a plus whose arms are half the size thick. For 6 x 6
                    // the horizontal bar spans x - 3 to x + 3 and y - 1 to y + 1.
                    path.AddPolygon(new PointF[] { new PointF(point.X - (m_pointSize.Width / 2), point.Y - (m_pointSize.Height / 4)),
                                                    new PointF(point.X - (m_pointSize.Width / 4), point.Y - (m_pointSize.Height / 4)),
                                                    new PointF(point.X - (m_pointSize.Width / 4), point.Y - (m_pointSize.Height / 2)),
                                                    new PointF(point.X + (m_pointSize.Width / 4), point.Y - (m_pointSize.Height / 2)),
                                                    new PointF(point.X + (m_pointSize.Width / 4), point.Y - (m_pointSize.Height / 4)),
                                                    new PointF(point.X + (m_pointSize.Width / 2), point.Y - (m_pointSize.Height / 4)),
                                                    new PointF(point.X + (m_pointSize.Width / 2), point.Y + (m_pointSize.Height / 4)),
                                                    new PointF(point.X + (m_pointSize.Width / 4), point.Y + (m_pointSize.Height / 4)),
                                                    new PointF(point.X + (m_pointSize.Width / 4), point.Y + (m_pointSize.Height / 2)),
                                                    new PointF(point.X - (m_pointSize.Width / 4), point.Y + (m_pointSize.Height / 2)),
                                                    new PointF(point.X - (m_pointSize.Width / 4), point.Y + (m_pointSize.Height / 4)),
                                                    new PointF(point.X - (m_pointSize.Width / 2), point.Y + (m_pointSize.Height / 4))
                    });
                    break;
                case PointStyle.Quatrat: // Quatrat
                    // The side is taken from Width only, so the marker stays square whatever
                    // Height is.
                    path.AddRectangle(new RectangleF(new PointF(point.X - (m_pointSize.Width / 2), point.Y - (m_pointSize.Width / 2)),
                        new SizeF(m_pointSize.Width, m_pointSize.Width)));
                    break;
                case PointStyle.Triangle: // Dreieck
                    // The apex points up at y - Height / 2, and the base lies along y + Height /
                    // 2.
                    path.AddPolygon(new PointF[] { new PointF(point.X, point.Y - (m_pointSize.Height / 2)),
                                                    new PointF(point.X - (m_pointSize.Width / 2), point.Y + (m_pointSize.Height / 2)), 
                                                    new PointF(point.X + (m_pointSize.Width / 2), point.Y + (m_pointSize.Height / 2)) 
                    });
                    break;
                case PointStyle.VerticalLine: // Vertikaler Strich
                    path.AddRectangle(new RectangleF(new PointF(point.X - (m_pointSize.Width / 4), point.Y - (m_pointSize.Width / 2)),
                        new SizeF(m_pointSize.Width / 2, m_pointSize.Height)));
                    break;
                case PointStyle.XSymbol: // Kreuz
                    // Twelve corners form a diagonal cross. The inner corners lie a quarter of the
                    // size from the centre.
                    path.AddPolygon(new PointF[] { new PointF(point.X - (m_pointSize.Width / 4), point.Y - (m_pointSize.Height / 2)),
                                                    new PointF(point.X, point.Y - (m_pointSize.Height / 4)),
                                                    new PointF(point.X + (m_pointSize.Width / 4), point.Y - (m_pointSize.Height / 2)),
                                                    new PointF(point.X + (m_pointSize.Width / 2), point.Y - (m_pointSize.Height / 4)),
                                                    new PointF(point.X + (m_pointSize.Width / 4), point.Y),
                                                    new PointF(point.X + (m_pointSize.Width / 2), point.Y + (m_pointSize.Height / 4)),
                                                    new PointF(point.X + (m_pointSize.Width / 4), point.Y + (m_pointSize.Height / 2)),
                                                    new PointF(point.X, point.Y + (m_pointSize.Height / 4)),
                                                    new PointF(point.X - (m_pointSize.Width / 4), point.Y + (m_pointSize.Height / 2)),
                                                    new PointF(point.X - (m_pointSize.Width / 2), point.Y + (m_pointSize.Height / 4)),
                                                    new PointF(point.X - (m_pointSize.Width / 4), point.Y),
                                                    new PointF(point.X - (m_pointSize.Width / 2), point.Y - (m_pointSize.Height / 4))
                    });
                    break;
                case PointStyle.None:
                    // A 0.01 rectangle at the point keeps the path non-empty, so it still marks
                    // the location while staying practically invisible.
                    path.AddRectangle(new RectangleF(point, new SizeF(0.01f, 0.01f)));
                    break;
            }
            // Stored for the next call with the same point.
            m_path = path;
            m_location = point;
            return path;
        }
        #endregion
    }
}
