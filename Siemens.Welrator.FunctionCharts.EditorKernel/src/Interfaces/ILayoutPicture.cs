/*
 * Disposable picture with a settable location and size, read-only width and height, and an
 * IImageObject for its content, which its owner must dispose.
 */
using System;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
   /// <summary>
   /// Summary description for ILayoutPicture.
   /// </summary>
   public interface ILayoutPicture : IDisposable
   {
      Point Location
      {
         get;
         set;
      }
      Size Size
      {
         get;
         set;
      }
      int Width
      {
         get;
      }
      int Height
      {
         get;
      }

      IImageObject Image  
      {
         get;
      }
   }
}
