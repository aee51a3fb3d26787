/*
 * In-place edit control that the editor can move and size, and close with options to save it and
 * to keep it if it is invalid.
 */
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
   /// <summary>
   /// Summary description for IEditControl.
   /// </summary>
   public interface IEditControl
   {
      bool IsValid
      {
         get;
      }

      void SetLocation(Point loc);

      void SetSize(Size size);

      void Close(bool save, bool keepIfInvalid);
   }
}
