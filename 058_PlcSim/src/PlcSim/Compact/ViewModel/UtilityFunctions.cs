using System;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PlcSim.Compact.ViewModel
{
    public class UtilityFunctions
    {
        public UtilityFunctions(Singleton s)
        {
            s.Register(this);
        }
        /// <summary>
        /// The constructor only registers the instance; this method needs none.
        /// </summary>
        public static ImageSource CreateBitmapSource(Bitmap bitmap)
        {
            var imageSource = Imaging.CreateBitmapSourceFromHBitmap(
                bitmap.GetHbitmap(),
                IntPtr.Zero,
                System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            // Freezing makes the image immutable and usable from any thread.
            imageSource.Freeze();
            return imageSource;
        }
    }
}
