using System.Drawing;
using System.Drawing.Drawing2D;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
    /// <summary>
    /// This helper class provides the Pen methods provided in .NET framework
    /// </summary>
    /// <remarks> It must not be used in CommonGlobals</remarks>
    public class DotNetPen : IPen
    {		
        /// <summary>
        /// The pen is the .NET Pen instance
        /// </summary>
        private Pen m_Pen;
        
        /// <summary>
        /// It exposes the Pen object
        /// </summary>
		public Pen Pen { get { return m_Pen; }}
        
        /// <summary>
        /// DotNetPen(Brush brush, float stroke) constructor, pass brush and stroke style initialize the pen
        /// </summary>
        /// <param name="brush"> brush instance</param>
        /// <param name="stroke"> Stroke line builds the shape of one brush</param>
        public DotNetPen(Brush brush, float stroke)
        {
            // The wrapper owns the pen; the brush passed in is left to the caller.
            m_Pen = new Pen(brush, stroke);
        }

        /// <summary>
        /// DotNetPen(Color color, float stroke) constructor, pass color and stroke style initialize the pen
        /// </summary>
        /// <param name="color"> color value </param>
        /// <param name="stroke"> stroke style</param>
        public DotNetPen(Color color, float stroke)
        {
            // stroke is the pen width.
            m_Pen = new Pen(color, stroke);
        }

        /// <summary>
        ///  DotNetPen(Color color, float stroke, DashStyle style) constructor, pass color, stroke style and dashstyle to init the pen
        /// </summary>
        /// <param name="color"> color value </param>
        /// <param name="stroke"> stroke style</param>
        /// <param name="dashStyle">dash style value</param>
        public DotNetPen(Color color, float stroke, DashStyle dashStyle)
        {
            m_Pen = new Pen(color, stroke)
                        {
                            DashStyle = dashStyle
                        };
        }

        /// <summary>
        /// DotNetPen(Color color, float stroke, DashStyle dashStyle, float[] dashPattern) constructor, pass color, stroke style and dashstyle and dash pattern to init the pen
        /// </summary>
        /// <param name="color"> color value </param>
        /// <param name="stroke"> stroke style</param>
        /// <param name="dashStyle">dash style value</param>
        /// <param name="dashPattern">how wide </param>
        public DotNetPen(Color color, float stroke, DashStyle dashStyle, float[] dashPattern)
        {
            // In GDI+ a non-null dash pattern sets DashStyle to Custom, so the dashStyle argument
            // is overridden when a pattern is given.
            m_Pen = new Pen(color, stroke)
                        {
                            DashStyle = dashStyle,
                            DashPattern = dashPattern
                        };
        }

        /// <summary>
        /// It will cleanup all the resources
        /// </summary>
        public void Dispose()
        {
            // m_Pen is not cleared, so the Pen property still returns the disposed instance
            // afterwards.
            if (m_Pen != null)
            {
                m_Pen.Dispose();
            }
        }
    }
}
