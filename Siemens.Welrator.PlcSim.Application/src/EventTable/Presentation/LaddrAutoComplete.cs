/*
 * Supplies auto-complete suggestions for logical address input from a module registry. SetFilter
 * replaces the current list with registry matches for the filter text, sorted by address, and
 * raises SolutionsAvailable. Count and the indexer then read that list. CreateSolution turns a
 * typed number into a single solution, marking values above the 16-bit range invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    internal class LaddrAutoComplete : IAutoCompletionSolutionProvider
    {
        private readonly HardwareObjects ModuleRegistry;
        private readonly IAutoCompletionDisplayInfo DisplayInfo = new LaddrAutoCompleteDisplayInfo();
        /// <summary>
        /// Starts empty, so Count is 0 until the first SetFilter.
        /// </summary>
        private IList<LaddrAutoCompleteSolution> Solutions = new List<LaddrAutoCompleteSolution>();


        public LaddrAutoComplete(HardwareObjects moduleRegistry)
        {
            ModuleRegistry = moduleRegistry;
        }


        public void FreeResources() { }


        public void SetFilter(AutoCompletionFilterInfo filterInfo)
        {
            Solutions = FindMatches(filterInfo.FilterText);
            SolutionsAvailable?.Invoke(this, new EventArgs());
        }


        public int Count => Solutions.Count;


        public bool CanContainIntermediateSolution => false;


        /// <summary>
        /// An index outside 0 to Count-1 throws from the underlying list.
        /// </summary>
        public IAutoCompleteSolution this[int index] => Solutions[index];


        public event EventHandler SolutionsAvailable;


        /// <summary>
        /// Only the display info is offered; every other service type gives null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IAutoCompletionDisplayInfo)) return DisplayInfo;
            return null;
        }


        private IList<LaddrAutoCompleteSolution> FindMatches(string filterText)
        {
            return ModuleRegistry.Match(filterText)
                .OrderBy(m => m.Laddr)
                .Select(d => new LaddrAutoCompleteSolution(d.Laddr, d.Name))
                .ToList();
        }


        public LaddrAutoCompleteSolution CreateSolution(uint laddr)
        {
            // The registry lookup takes a ushort, so e.g. 70000 becomes an invalid solution with
            // text "70000" instead of being narrowed by the cast below.
            if (laddr > ushort.MaxValue)
            {
                return LaddrAutoCompleteSolution.CreateInvalid(laddr.ToString());
            }
            var module = ModuleRegistry.Find((ushort)laddr);
            // An address with no module still yields a valid solution, with a null name.
            return new LaddrAutoCompleteSolution(laddr, module?.Name);
        }
    }
}
