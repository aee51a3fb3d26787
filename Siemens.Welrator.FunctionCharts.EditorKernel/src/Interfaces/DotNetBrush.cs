using System.Drawing;
using System.Drawing.Drawing2D;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
    /// <summary>
	/// This helper class provides the Brush methods provided in .NET framework
    /// </summary>
    /// <remarks> It must not be used in CommonGlobals</remarks>
    public class DotNetBrush : IBrush
    {
        /// <summary>
        /// The brush is the .NET Brush instance
        /// </summary>
        private Brush m_Brush;
        
        /// <summary>
        /// It exposes the Brush property
        /// </summary>
		public Brush Brush { get { return m_Brush; }}
        
        /// <summary>
        /// DotNetBrush(Color color) constructor, pass brush color to init the brush instance
        /// </summary>
        /// <param name="color"> color value </param>
        public DotNetBrush(Color color)
        {
            m_Brush = new SolidBrush(color);
        }

        /// <summary>
        /// DotNetBrush(Color colorFirst, Color colorSecond, HatchStyle hatchStyle) , use hatch brush instead of solid brush
        /// </summary>
        /// <param name="colorFirst"> color value </param>
        /// <param name="colorSecond"> color value </param>
        /// <param name="hatchStyle"> hatch type, it fill region with color i pattern</param>
        public DotNetBrush(Color colorFirst, Color colorSecond, HatchStyle hatchStyle)
        {
            // HatchBrush takes the style first; colorFirst becomes the hatch line color and
            // colorSecond the background.
            m_Brush = new HatchBrush(hatchStyle, colorFirst, colorSecond);
        }

        /// <summary>
        /// this it will clean up the resources
        /// </summary>
        public void Dispose()
        {
            // m_Brush is not cleared, so Brush still returns the disposed instance.
            if (m_Brush != null)
            {
                m_Brush.Dispose();
            }
        }
    }
}
