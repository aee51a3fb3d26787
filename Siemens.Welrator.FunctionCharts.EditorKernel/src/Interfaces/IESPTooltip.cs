/*
 * Holds a tooltip's content: its text, a cascaded text and image streams keyed by name. AddLines
 * adds content built from a list of adapter data parts for an object and a path.
 */
using System.Collections.Generic;
using System.IO;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
   /// <summary>
   /// Summary description for IESPTooltip.
   /// </summary>
   public interface IESPTooltip
   {
      string TooltipText
      {
         get;
         set;
      }

      string CascadedText
      {
         get;
         set;
      }

      Dictionary<string, Stream> ImageStreams
      {
         get;
         set;
      }

      void AddLines(List<TooltipAdapterData> parts, IELObject obj, string path);
   }
}
