/*
 * LED for the MAINT state. It watches the provider's Maint property and builds its colors from an
 * RGB 255,215,0 brush, red, and the given neutral brush for the remaining three slots.
 */
using System.Windows.Media;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.Common.UI
{
    public class MaintLed : LedViewModel
    {
        public MaintLed(ILedStateProvider ledStateProvider, SolidColorBrush neutralColor)
            : base("MAINT", nameof(ILedStateProvider.Maint), ledStateProvider, GetColors(neutralColor))
        {
        }

    protected override LedState CurrentLedState => LedStateProvider.Maint;

        private static LedColors GetColors(SolidColorBrush neutralColor)
        {
            return new LedColors(new SolidColorBrush(Color.FromRgb(255, 215, 0)), Brushes.Red, neutralColor,
                neutralColor, neutralColor);
        }
    }
}
