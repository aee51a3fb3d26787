/*
 * Copies the alpha, red, green and blue bytes of a WPF color into a System.Drawing color
 * unchanged.
 */
using System.Drawing;
using Colors = System.Windows.Media.Colors;

namespace Siemens.Welrator.PlcSim.Common.Util
{
    public static class ColorExtension
    {
        public static Color AsDrawingColor(this System.Windows.Media.Color c)
        {
            return Color.FromArgb(c.A, c.R, c.G, c.B);
        }
    }
}
