/*
 * Converts GDI+ bitmaps into frozen WPF image sources and releases the native GDI handle that the
 * conversion needs.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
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
        public static ImageSource CreateBitmapSource(Bitmap bitmap)
        {
            // Each call to GetHbitmap allocates a native GDI bitmap handle, which has to be
            // released with DeleteObject once the image source is built.
            var hBitmap = bitmap.GetHbitmap();
            // Int32Rect.Empty selects the whole bitmap, and IntPtr.Zero means no palette is
            // passed.
            var imageSource = Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,
                IntPtr.Zero,
                System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hBitmap);

            // A frozen image can no longer change and can be used from threads other than the one
            // that created it.
            imageSource.Freeze();
            return imageSource;
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
    }
}
