using System.Windows.Media;

namespace Siemens.Welrator.PlcSim.Common.UI
{
    /// <summary>
    /// The brushes of one LED: its two lit colors, the dark phase of a flash, the color of an LED
    /// that is off, and the color while the CPU is powered off.
    /// </summary>
    public class LedColors
    {
        public LedColors(SolidColorBrush primaryColor, SolidColorBrush secondaryColor, SolidColorBrush neutralColor,
            SolidColorBrush cpuPoweredOffColor, SolidColorBrush ledOffColor)
        {
            PrimaryColor = primaryColor;
            SecondaryColor = secondaryColor;
            NeutralColor = neutralColor;
            CpuPoweredOffColor = cpuPoweredOffColor;
            LedOffColor = ledOffColor;
        }

        public SolidColorBrush PrimaryColor { get; }

        public SolidColorBrush SecondaryColor { get; }

        public SolidColorBrush NeutralColor { get; }

        public SolidColorBrush CpuPoweredOffColor { get; }

        public SolidColorBrush LedOffColor { get; }
    }
}
