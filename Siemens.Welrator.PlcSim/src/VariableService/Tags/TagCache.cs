/*
 * Caches tag instances by normalized, upper-cased full name, so lookups ignore case, leading
 * whitespace and :P markers. TagService fills it after successful tree searches and clears it when
 * the tag tree changes.
 */
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;

namespace Siemens.Welrator.PlcSim.VariableService.Tags
{
   public class TagCache
   {
      private readonly Dictionary<string, TagInstance> Cache = new Dictionary<string, TagInstance>();
      private readonly TagNameNormalizer Normalizer;

      public TagCache(TagNameNormalizer normalizer)
      {
         Normalizer = normalizer;
         this.RegisterSingleton();
      }

      public TagInstance TryGet(string searchKey)
      {
         var result = TryGet_(searchKey);
         // A miss is retried with the key wrapped in quotes, e.g. Motor is looked up as MOTOR and
         // then as "MOTOR".
         return result ?? TryGet_("\"" + searchKey + "\"");
      }

      private TagInstance TryGet_(string searchKey)
      {
         searchKey = NormalizeKey(searchKey);
         if (Cache.TryGetValue(searchKey, out var tagInstance)) return tagInstance;
         return null;
      }

      public void Add(TagInstance tag)
      {
         var tagFullName = NormalizeKey(tag.GetFullName());
         // On a duplicate key the first instance stays.
         if (Cache.ContainsKey(tagFullName)) return;
         Cache.Add(tagFullName, tag);
      }

      private string NormalizeKey(string searchKey)
      {
         return Normalizer.Normalize(searchKey).ToUpperInvariant();
      }

      public void Clear()
      {
         Cache.Clear();
      }
   }
}
