/*
 * Disposable image holder that exposes its size and the underlying Image, and whose Resize returns
 * a bool.
 */
using System;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
   /// <summary>
   /// Summary description for IImageObject.
   /// </summary>
   public interface IImageObject : IDisposable
   {
      Size Size
      {
         get;
      }
      bool Resize(Size size);

      Image Image
      {
         get;
      }
   }
}
