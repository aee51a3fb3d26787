/*
 * The view model for the ERROR LED: it reads its state from the provider's Error value and uses
 * its own color set.
 */
using System.Windows.Media;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.Common.UI
{
    /// <summary>
    /// ERROR LED. It repaints when Error or IsPowerOn changes.
    /// </summary>
    public class ErrorLed : LedViewModel
    {
        /// <summary>
        /// The base receives the LED label, the name of the provider property whose change
        /// notifications concern this LED, the provider and the colors.
        /// </summary>
        public ErrorLed(ILedStateProvider ledStateProvider, SolidColorBrush neutralColor)
            : base("ERROR", nameof(ILedStateProvider.Error), ledStateProvider, GetColors(neutralColor))
        {
        }

        protected override LedState CurrentLedState => LedStateProvider.Error;

        /// <summary>
        /// Red and a fixed RGB brush come first, and the neutral brush fills the remaining three
        /// positions of LedColors.
        /// </summary>
        private static LedColors GetColors(SolidColorBrush neutralColor)
        {
            return new LedColors(Brushes.Red, new SolidColorBrush(Color.FromRgb(255, 215, 0)), neutralColor,
                neutralColor, neutralColor);
        }
    }
}
