/*
 * Walks every chart in a container, including charts nested inside charts, and gathers the
 * distinct libraries of all block types used. The result is stored on the container as a map from
 * library name to library.
 */
using System.Collections.Generic;

using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
    internal class UsedLibraryCollector
    {
        /// <summary>
        /// The set is never cleared, so reusing one instance carries libraries from earlier
        /// containers into later maps.
        /// </summary>
        private readonly HashSet<Library> m_UsedLibraries = new HashSet<Library>();


        internal void Execute(ChartContainer chartContainer)
        {
            Process(chartContainer);

            // Replaces any earlier map rather than merging into it.
            chartContainer.MapOfUsedLibrary = new Dictionary<string, Library>();
            foreach (var library in m_UsedLibraries)
            {
                // The set removes duplicates by Library equality, not by name, so two distinct
                // Library objects with the same name make Add throw.
                chartContainer.MapOfUsedLibrary.Add(library.Name, library);
            }
        }

        private void Process(ChartContainer chartContainer)
        {
            // check chart first and then chart in chart
            foreach (var chart in chartContainer.ChartNameToChartMap.Values)
            {
                Process(chart);
            }
        }

        /// <summary>
        /// Depth-first with no depth limit. A chart's own blocks are recorded before its nested
        /// charts are visited.
        /// </summary>
        private void Process(Chart chart)
        {
            // step1 : check the blockType
            foreach (var block in chart.MapOfBlock.Values)
            {
                Process(block.BlockType);
            }

            // step2: check the chart in chart
            foreach (var chartInChart in chart.ChartNameToChartMap.Values)
            {
                Process(chartInChart);
            }
        }

        private void Process(BlockType blockType)
        {
            if (!m_UsedLibraries.Contains(blockType.Library))
            {
                m_UsedLibraries.Add(blockType.Library);
            }
        }
    }
}
