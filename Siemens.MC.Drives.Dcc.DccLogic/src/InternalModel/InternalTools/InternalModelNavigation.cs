/*
 * Resolves identifiers into objects of the in-memory chart model by linear searches over a
 * container's collections. Finding a chart by its numeric id is the base step: block, text block
 * and subchart lookups first find the root chart and then search inside it, and pin lookup builds
 * on block lookup plus the library pin type. Subcharts and interfaces are addressed by position
 * rather than by a stored id, so their results depend on traversal and collection order. Most
 * lookups return null when nothing matches.
 */
using System;
using System.Linq;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools
{
    internal static class InternalModelNavigation
    {
        /// <summary>
        /// Both the library pin type and the block must resolve. The pin is then matched on the
        /// block by the type's name, so null means an unknown type, an unknown block or no pin of
        /// that name.
        /// </summary>
        internal static Pin GetPin(ChartContainer container, PinIdentifier pinIdentifier)
        {
            DcbPin sinkPinType = LibraryHelpers.GetDcbPinType(container, pinIdentifier);
            if (sinkPinType == null)
            {
                return null;
            }
            Block sinkBlock = InternalModelNavigation.GetBlock(container, pinIdentifier.BlockIdentifier);
            if (sinkBlock == null)
            {
                return null;
            }
            return sinkBlock.Pins.FirstOrDefault((Pin pin) => pin.Name.Equals(sinkPinType.Name));
        }

        /// <summary>
        /// Only the first connection whose target equals the resolved sink pin is returned.
        /// </summary>
        internal static Connection GetConnectionTo(ChartContainer container, PinIdentifier sinkPinIdentifier)
        {
            Pin sinkPin = InternalModelNavigation.GetPin(container, sinkPinIdentifier);
            return container.ConnectionSet.FirstOrDefault((Connection connection) => connection.To.Equals(sinkPin));
        }

        /// <summary>
        /// The path is split on the element separator, with empty segments dropped, and each
        /// segment steps one level deeper by case-insensitive name. An empty path returns the given
        /// chart. Example: "A&lt;sep&gt;B" finds statement A in the chart, then B inside A.
        /// </summary>
        internal static Statement GetStatement(Chart chart, string statementPathRelativeToGivenChart)
        {
            string[] statementsToStepInto = statementPathRelativeToGivenChart.Split(new char[] { InternalModelConstants.s_CfcElementSeparator }, StringSplitOptions.RemoveEmptyEntries);
            Statement result = chart;

            foreach (string nameOfStatementToStepInto in statementsToStepInto)
            {
                // Only charts can be stepped into, so a segment that follows a non-chart or a
                // missing statement ends the walk with null.
                chart = result as Chart;
                if (chart == null)
                {
                    return null;
                }
                result = chart.OrderedStatements.Values.FirstOrDefault((Statement statement) => statement.Name.Equals(nameOfStatementToStepInto, StringComparison.InvariantCultureIgnoreCase));
            }
            return result;
        }

        internal static Block GetBlock(ChartContainer container, BlockIdentifier blockIdentifier)
        {
            // Returns null if the root chart is missing; otherwise the chart overload searches all
            // of that chart's blocks.
            Chart rootChart = GetChart(container, blockIdentifier.RootChartIdentifier);
            if (rootChart != null)
            {
                return GetBlock(rootChart, blockIdentifier);
            }
            return null;
        }

        internal static TextBlock GetTextblock(ChartContainer container, TextblockIdentifier textblockIdentifier)
        {
            // Matches the text block id against every text block of the root chart.
            return GetChart(container, textblockIdentifier.RootChartIdentifier).AllTextBlocks.FirstOrDefault((TextBlock textblock) => textblock.Id == textblockIdentifier.TextblockId);
        }

        internal static Block GetBlock(Chart chart, BlockIdentifier blockIdentifier)
        {
            // The block address is compared with the identifier's BlockId, and the first match
            // wins.
            return chart.AllBlocks.FirstOrDefault((Block block) => block.BlockAddress == blockIdentifier.BlockId);
        }

        internal static Chart GetChart(ChartContainer container, ChartIdentifier chartIdentifier)
        {
            // The identifier is cast to ushort and compared with each chart's ChartId. The map's
            // keys play no part.
            return container.ChartNameToChartMap.Values.FirstOrDefault((Chart chart) => chart.ChartId == (ushort)chartIdentifier);
        }

        internal static Chart GetChartStatement(ChartContainer container, ChartStatementIdentifier chartStatementIdentifier)
        {
            Chart rootChart = InternalModelNavigation.GetChart(container, chartStatementIdentifier.RootChartIdentifier);
            // Pseudo id 0 denotes the root chart itself.
            if (chartStatementIdentifier.SubchartPseudoId == 0 || rootChart == null)
            {
                return rootChart;
            }
            // Subchart pseudo ids are 1-based positions in sequence-order traversal. The counter
            // is incremented before the comparison, so id 1 is the first subchart visited and id 3
            // the third. Returning false stops the traversal once the subchart is found. If the id
            // exceeds the number of subcharts, the result stays null.
            ushort currentPseudoId = 0;
            Chart result = null;
            rootChart.TraverseSubchartsInSequenceOrder((Chart candidate) =>
            {
                if (++currentPseudoId == chartStatementIdentifier.SubchartPseudoId)
                {
                    result = candidate;
                    return false;
                }
                return true;
            }, true);
            return result;
        }

        internal static ChartInterface GetChartInterface(ChartContainer container, ChartInterfaceIdentifier interfaceIdentifier)
        {
            Chart subchart = InternalModelNavigation.GetChartStatement(container, interfaceIdentifier.SubchartIdentifier);
            if (subchart == null)
            {
                return null;
            }
            // The interface pseudo id is a 0-based index into the interface values. An
            // out-of-range index or a null collection yields null.
            return subchart.Interfaces?.Values?.ElementAtOrDefault(interfaceIdentifier.InterfacePseudoId);
        }

        internal static Block GetBlockBySequenceId(Chart rootChart, ushort absoluteSequenceId)
        {
            // The sequence id is a 0-based index into the blocks in run order, and an out-of-range
            // index gives null.
            return rootChart.BlocksInRunSequenceOrder.ElementAtOrDefault(absoluteSequenceId);
        }

        internal static Library GetLibrary(ChartContainer container, Guid libraryGuid)
        {
            return container.MapOfUsedLibrary.Values.FirstOrDefault((Library lib) => lib.Guid.Equals(libraryGuid));
        }

        internal static ChartInterface GetOutermostInputInterface(ChartContainer container, ChartInterface inputChartInterface)
        {
            // Follows connections outward through input interfaces. If the source feeding this
            // interface is itself an input interface, the method recurses on that source. Example:
            // X feeds Y and Y feeds the given Z, so X is returned. The walk stops at the first
            // source that is not an input interface, or where there is no connection.
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument.VerifyTrue(inputChartInterface.IsInput, "Argument is an input interface.");
            ConnectablePartner outerInterface = container.ConnectionSet.FirstOrDefault((Connection connection) => connection.To.Equals(inputChartInterface))?.From;
            if (outerInterface != null && outerInterface is ChartInterface &&
                ((ChartInterface)outerInterface).IsInput)
            {
                return GetOutermostInputInterface(container, (ChartInterface)outerInterface);
            }
            return inputChartInterface;
        }
    }
}
