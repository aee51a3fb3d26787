/*
 * Splits a tag path into parts at dots outside double quotes; quoted text forms one part with its
 * dots kept, e.g. "My.DB".Speed gives My.DB and Speed.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.VariableService.Tags
{
   public class TagPathSplitter
   {
      public TagPathSplitter()
      {
         this.RegisterSingleton();
      }

      public List<string> Split(string tagPath)
      {
         return Parse(tagPath).ToList();
      }

      private IEnumerable<string> Parse(string tagPath)
      {
         var part = "";
         var inQuotes = false;
         foreach (var c in tagPath)
         {
            if (c == '\"')
            {
               if (inQuotes)
               {
                  inQuotes = false;
                  // A closing quote always ends a part, even an empty one, and text right after it
                  // starts a new part without needing a dot.
                  yield return part;
                  part = "";
               }
               else
               {
                  inQuotes = true;
               }
            }
            else if (c == '.')
            {
               if (inQuotes)
               {
                  part += c;
               }
               else
               {
                  if (part != "")
                  {
                     yield return part;
                     part = "";
                  }
               }
            }
            else
            {
               part += c;
            }
         }

         // An unclosed quote leaves its text to be returned here.
         if (part != "") yield return part;
      }
   }
}
