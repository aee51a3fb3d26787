using System.Windows.Media;
using Siemens.Welrator.PlcSim.Compact.View.Style.Resources;

namespace PlcSim.Compact.ViewModel
{
    /// <summary>
    /// Each image is created once when the type is first used and is shared by every view.
    /// </summary>
    public static class Icons
    {
        public static readonly ImageSource OnTop    = Resources.ICO_PLCSIM_AlwaysOnTopOn.ToBitmap().CreateBitmapSource();
        public static readonly ImageSource NotOnTop = Resources.ICO_PLCSIM_AlwaysOnTopOff.ToBitmap().CreateBitmapSource();

        public static readonly ImageSource Unpowered = Resources.Standby_Power_Off.CreateBitmapSource();
        public static readonly ImageSource Powered   = Resources.Standby_Power_On_Png.CreateBitmapSource();
    }
}
