/*
 * Builds four image sources from embedded resources once, on first use of the class: an on/off
 * pair for the always-on-top toggle and a pair for the power indicator. The always-on-top pair
 * goes through ToBitmap first.
 */
using System.Windows.Media;
using Siemens.Welrator.PlcSim.Compact.View.Style.Resources;

namespace PlcSim.Compact.ViewModel
{
    public static class Icons
    {
        public static readonly ImageSource OnTop    = UtilityFunctions.CreateBitmapSource(Resources.ICO_PLCSIM_AlwaysOnTopOn.ToBitmap());
        public static readonly ImageSource NotOnTop = UtilityFunctions.CreateBitmapSource(Resources.ICO_PLCSIM_AlwaysOnTopOff.ToBitmap());

        public static readonly ImageSource Unpowered = UtilityFunctions.CreateBitmapSource(Resources.Standby_Power_Off);
        public static readonly ImageSource Powered   = UtilityFunctions.CreateBitmapSource(Resources.Standby_Power_On_Png);
    }
}
