/*
 * Supplies autocomplete solutions for tag names typed by the user. SetFilter normalizes the filter
 * text, splits it into path segments, matches the first segment against the top-level tags of the
 * tag tree, and lets each matching tag resolve the remaining segments. The resulting solutions are
 * stored and announced through SolutionsAvailable, after which Count and the indexer read them.
 * Display columns and the preselected index come from helper objects exposed through GetService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;
using Siemens.Welrator.PlcSim.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tags
{
    public class TagAutoComplete : IAutoCompletionSolutionProvider, IServiceProvider
    {
        private readonly TagAutoCompleteDisplayInfo AutoCompleteDisplayInfo = new TagAutoCompleteDisplayInfo();
        private readonly TagAutoCompleteIndexSelector PreselectSolution = new TagAutoCompleteIndexSelector();
        private readonly TagNameNormalizer NameNormalizer;
        private readonly TagTree TagTree;
        private readonly TagPathSplitter TagSplitter;
        private AutoCompletionFilterInfo Filter;
        /// <summary>
        /// Null until SetFilter has run, so Count and the indexer must not be used before it.
        /// </summary>
        private List<TagAutoCompleteSolution> Solutions;

        public TagAutoComplete(TagTree tagTree, TagNameNormalizer nameNormalizer, TagPathSplitter tagSplitter)
        {
            TagTree = tagTree;
            NameNormalizer = nameNormalizer;
            TagSplitter = tagSplitter;
        }

        public event EventHandler SolutionsAvailable = (sender, args) => { };

        /// <summary>
        ///     <see cref="IAutoCompletionSolutionProvider" />
        /// </summary>
        public void FreeResources()
        {
            // not important for this implementation
        }

        /// <summary>
        ///     <see cref="IAutoCompletionSolutionProvider" />
        /// </summary>
        public void SetFilter(AutoCompletionFilterInfo filterInfo)
        {
            Filter = filterInfo;
            Solutions = FindMatches(Filter.FilterText);
            // Raised only after Solutions has been replaced, so handlers read the new list.
            SolutionsAvailable(this, new EventArgs());
        }

        /// <summary>
        ///     <see cref="IAutoCompletionSolutionProvider" />
        /// </summary>
        public int Count => Solutions.Count;

        /// <summary>
        ///     <see cref="IAutoCompletionSolutionProvider" />
        /// </summary>
        public bool CanContainIntermediateSolution => true;

        /// <summary>
        ///     <see cref="IAutoCompletionSolutionProvider" />
        /// </summary>
        public IAutoCompleteSolution this[int index] => Solutions[index];

        /// <summary>
        ///     <see cref="IServiceProvider" />
        /// </summary>
        public object GetService(Type serviceType)
        {
            // Any other service type returns null.
            if (serviceType == typeof(IAutoCompletionDisplayInfo))
                return AutoCompleteDisplayInfo;
            if (serviceType == typeof(IPreselectAutoCompletionSolution))
                return PreselectSolution;
            return null;
        }

        /// <summary>
        ///     Find items fuzzy: e.g. 'DBDBW' matches most likely 'DB1.DBD6.DBW8'; however '1.8.' should result in an empty list
        /// </summary>
        private List<TagAutoCompleteSolution> FindMatches(string searchKey)
        {
            // This exact placeholder text is treated like an empty filter.
            if (searchKey == "- - - -")
                searchKey = "";
            searchKey = NameNormalizer.Normalize(searchKey);
            // An empty filter lists all name-based roots, so the user sees the whole first level.
            if (searchKey == "")
                return GetNameBasedSearchRoots().Select(t => new TagAutoCompleteSolution(t)).ToList();

            var keys = TagSplitter.Split(searchKey);
            // A trailing dot adds an empty segment, so "DB1." asks for every child of DB1,
            // matching the trailing dot that TagAutoCompleteSolution appends to intermediate tags.
            if (searchKey.EndsWith("."))
                keys.Add("");
            var instances = new List<TagInstance>();
            using (var enumerator = keys.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                    return new List<TagAutoCompleteSolution>();
                // The root segment is a case-insensitive substring, so "db" matches "MyDB"; the
                // remaining segments are consumed from the same enumerator by FindFuzzy.
                var rootKey = enumerator.Current?.ToUpperInvariant();
                // AddRange forces the lazy query here, inside the using block, so the shared
                // enumerator is still undisposed while FindFuzzy reads it.
                instances.AddRange(GetNameBasedSearchRoots()
                    .Where(r => r.Name.ToUpperInvariant().Contains(rootKey))
                    .SelectMany(r => r.FindFuzzy(enumerator)));
            }
            return instances.Select(t => new TagAutoCompleteSolution(t)).ToList();
        }

        private IEnumerable<TagInstance> GetNameBasedSearchRoots()
        {
            // Unnamed children are replaced by their own children, so the roots offered for
            // matching always carry a name.
            return TagTree.Root.Children.SelectMany(f => string.IsNullOrEmpty(f.Name) ? f.Children : new List<TagInstance> { f });
        }
    }

    /// <summary>
    /// Always preselects the first solution; IndexChanged is not raised in this code.
    /// </summary>
    internal class TagAutoCompleteIndexSelector : IPreselectAutoCompletionSolution
    {
        public event EventHandler IndexChanged = (sender, args) => { };

        public int Index => 0;
    }
}
