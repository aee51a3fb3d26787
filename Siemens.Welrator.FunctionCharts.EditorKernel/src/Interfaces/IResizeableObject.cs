/*
 * Objects that are resized by dragging a handle. After CanResize, a resize is started, moved, and
 * then ended or cancelled, and each of these calls names the ResizePosition and an index. MinSize
 * and MaxSize give the size limits.
 */
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
   /// <summary>
   /// Summary description for IResizeableObject.
   /// </summary>
   public interface IResizeableObject
   {
      #region Interface methods

      bool CanResize();
      void ResizeStart(ResizePosition position, int index);
      void ResizeMove(Size size, ResizePosition position, int index);
      void ResizeEnd(Size size, ResizePosition position, int index);
      void ResizeCancel();
      Rectangle GetSelectionFrame();
      void SetResizeRectangle(Rectangle rect);

      Size MinSize
      {
         get;
      }

      Size MaxSize
      {
         get;
      }

      #endregion
   }

   /// <summary>
   /// Summary description for ResizePosition.
   /// </summary>
   public enum ResizePosition
   {
      /// <summary>
      /// No handle, followed by the eight frame positions: four corners and four edge midpoints.
      /// </summary>
      None,
      TopLeft,
      TopCenter,
      TopRight,
      CenterLeft,
      CenterRight,
      BottomLeft,
      BottomCenter,
      BottomRight
   }
}
