/*
 * LED for the RUN / STOP state, driven by the provider's RunStop property.
 */
using System.Windows.Media;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.Common.UI
{
    public class RunStopLed : LedViewModel
    {
        public RunStopLed(ILedStateProvider ledStateProvider, SolidColorBrush neutralColor)
            : base("RUN / STOP", nameof(ILedStateProvider.RunStop), ledStateProvider, GetColors(neutralColor))
        {
        }
        
        protected override LedState CurrentLedState => LedStateProvider.RunStop;

        private static LedColors GetColors(SolidColorBrush neutralColor)
        {
            // The colors are passed in LedColors constructor order: RGB 0,200,0, RGB 255,215,0,
            // the supplied neutral brush, RGB 85,85,85, and RGB 255,215,0 again.
            return new LedColors(
                new SolidColorBrush(Color.FromRgb(0, 200, 0)), 
                new SolidColorBrush(Color.FromRgb(255, 215, 0)), 
                neutralColor,
                new SolidColorBrush(Color.FromRgb(85, 85, 85)), 
                new SolidColorBrush(Color.FromRgb(255, 215, 0)));
        }
    }
}
