/*
 * Strips leading whitespace and every :P or :p anywhere in a tag name, e.g. " Tag:P" becomes Tag.
 */
using System;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.VariableService.Tags
{
   public class TagNameNormalizer
   {
      public TagNameNormalizer()
      {
         this.RegisterSingleton();
      }

      public string Normalize(string tagName)
      {
         return tagName.TrimStart(Array.Empty<char>()).Replace(":P", "").Replace(":p", "");
      }
   }
}
