/*
 * Builds the active and inactive title bar images once, when the type is first used, from bitmap
 * resources.
 */
using System.Windows.Media;

namespace PlcSim.Compact.ViewModel
{
    public static class TitleBarImage
    {
        /// <summary>
        /// The images are frozen by CreateBitmapSource, so these shared static instances can be
        /// read from any thread.
        /// </summary>
        public static readonly ImageSource Active = UtilityFunctions.CreateBitmapSource(
            Siemens.Welrator.PlcSim.Compact.View.Style.Resources.Resources.titleBarTile);

        public static readonly ImageSource Inactive = UtilityFunctions.CreateBitmapSource(
            Siemens.Welrator.PlcSim.Compact.View.Style.Resources.Resources.titleBarTileInactive);
    }
}
