/*
 * Resolves tag names and controller addresses to TagInstance objects in the tag tree. FindTag
 * checks TagCache first, then searches the tree with the name split into path parts, then with the
 * whole name quoted, caching any tree hit. After Activate, each TagsChanged from the tree clears
 * the cache and raises TagsUpdated.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.BL.VariableService.Tags;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;
using Action = System.Action;

namespace Siemens.Welrator.PlcSim.VariableService.Tags
{
   public class TagService
   {
      public const string DisplayWhenAddressHasNoTag = "- - - -";
      private readonly TagAutoComplete _AutoComplete;
      private readonly TagNameNormalizer Normalizer;
      private readonly TagCache TagCache;
      private readonly TagPathSplitter TagSplitter;
      private readonly TagTree TagTree;

      /// <summary>
      /// Starts with an empty handler, so UpdateTags can raise it with no null check.
      /// </summary>
      public event Action TagsUpdated = () => { };

      public TagService(TagTree tagTree, TagAutoComplete autoComplete, TagNameNormalizer normalizer, TagPathSplitter tagSplitter, 
         TagCache tagCache)
      {
         this.RegisterSingleton();
         TagTree = tagTree;
         _AutoComplete = autoComplete;
         Normalizer = normalizer;
         TagSplitter = tagSplitter;
         TagCache = tagCache;
      }

      public IAutoCompletionSolutionProvider AutoComplete { get { return _AutoComplete; } }

      private void UpdateTags()
      {
         TagCache.Clear();
         TagsUpdated();
      }

      public TagInstance FindTagByAddress(ControllerArea controllerArea, long offset, long width)
      {
         // Tables are matched by area; SingleOrDefault gives null when none matches and throws if
         // more than one does.
         var tagTable = TagTree.Root.Children.SingleOrDefault(c => controllerArea == c.Address.Area);
         return tagTable?.Find(offset, width);
      }

      public TagInstance FindMemberTag(string tagName)
      {
         var result = FindTag(tagName);
         // Only leaf tags count as members; a found non-leaf gives null.
         if (result != null && result.IsLeaf) return result;

         return null;
      }

      public TagInstance FindTag(string tagName)
      {
         var tag = Normalizer.Normalize(tagName);
         if (string.IsNullOrEmpty(tag)) return null;

         // Try cache
         var result = TagCache.TryGet(tagName);
         if (result != null) return result;

         // Try tag without quotes
         var searchPath = TagSplitter.Split(tag);
         result = SearchForTagByPath(searchPath);
         if (result != null) return result;

         // Try tag with quotes
         searchPath = TagSplitter.Split('\"' + tag + '\"');
         result = SearchForTagByPath(searchPath);
         return result;
      }

      private TagInstance SearchForTagByPath(System.Collections.Generic.IEnumerable<string> searchPath)
      {
         using (var searchEnumerator = searchPath.GetEnumerator())
         {
            var result = TagTree.Root.FindExact(searchEnumerator);
            if (result == null) return null;

            TagCache.Add(result);
            return result;
         }
      }

      public TagInstance GetLeaf(TagInstance originLeaf, int distance)
      {
         var result = originLeaf;
         // Positive distance steps forward through next leaves, negative steps back through last
         // leaves, zero returns the origin.
         for (;distance > 0; distance--)
         {
            result = result.GetNextLeaf();
         }
         for (;distance < 0; distance++)
         {
            result = result.GetLastLeaf();
         }
         return result;
      }

      public void Activate()
      {
         // Until this runs, tree changes do not clear the cache; each call adds one more handler.
         TagTree.TagsChanged += OnTagTreeChanged;
      }

      private void OnTagTreeChanged()
      {
         UpdateTags();
      }
   }
}
