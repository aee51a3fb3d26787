/*
 * Extension methods that convert a System.Drawing Icon or Bitmap into a WPF ImageSource.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Siemens.Welrator.PlcSim.Compact.MessageBox {
 internal static class ImageSourceConversionExtensions {
  public static System.Windows.Media.ImageSource ToImageSource(this Icon icon) {
   return Imaging.CreateBitmapSourceFromHIcon(
    icon.Handle,
    Int32Rect.Empty,
    BitmapSizeOptions.FromEmptyOptions());
  }

  public static System.Windows.Media.ImageSource ToImageSource(this Bitmap bmp) {
   // GetHbitmap creates a new GDI bitmap handle that the caller owns. The finally block frees it
   // with DeleteObject even when the conversion throws, so the handle is not leaked.
   System.IntPtr hBitmap = bmp.GetHbitmap();
   try {
    return Imaging.CreateBitmapSourceFromHBitmap(
     hBitmap,
     System.IntPtr.Zero,
     Int32Rect.Empty,
     BitmapSizeOptions.FromWidthAndHeight(bmp.Width, bmp.Height));
   } finally {
    DeleteObject(hBitmap);
   }
  }

  [DllImport("gdi32.dll")]
  [return: MarshalAs(UnmanagedType.Bool)]
  private static extern bool DeleteObject(System.IntPtr hObject);
 }
}
