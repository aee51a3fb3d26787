/*
 * Resolves identifier objects into model objects by walking down from the device: the drive
 * object, its resource's chart, an optional subchart, and then a block, pin, chart interface or
 * statement. A pin is found through its block, the block through its root chart, and a chart
 * interface through its chart or subchart. Each step returns null as soon as a link is missing, so
 * callers get null rather than an exception for stale identifiers. Subcharts, interfaces and
 * statements are picked by position, not by a stored key.
 */
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation
{
    internal static class CFCNavigationHelper
    {
        public static UBlockPin GetPin(UDevice device, PinIdentifier pinIdentifier, IWorkingContext workingContext)
        {
            // Null when the block cannot be resolved, so the pin lookup is skipped.
            return GetBlock(device, pinIdentifier.BlockIdentifier, workingContext)?.GetPinById(pinIdentifier.PinId);
        }

        public static UChartInterface? GetChartInterface(UDevice device, ChartInterfaceIdentifier chartInterfaceIdentifier, IWorkingContext workingContext)
        {
            var chart = GetChartStatement(device, chartInterfaceIdentifier.SubchartIdentifier, workingContext);
            if (chart == null)
            {
                return default;
            }

            // InterfacePseudoId is a zero-based position in ChartInterfaces. The cast makes an
            // index past the end yield null; with three interfaces, pseudo ID 3 returns null.
            return chart.ChartInterfaces?.Cast<UChartInterface?>().ElementAtOrDefault(chartInterfaceIdentifier.InterfacePseudoId);
        }

        public static UBlock? GetBlock(UDevice device, BlockIdentifier blockIdentifier, IWorkingContext workingContext)
        {
            var chart = GetChart(device, blockIdentifier.RootChartIdentifier, workingContext);
            if (chart == null)
            {
                return default;
            }

            // Returns the first block in run-sequence order whose BlockId matches. Null entries
            // never match.
            return chart.UBlocksInRunSequenceOrder?.FirstOrDefault(block => block?.BlockId == blockIdentifier.BlockId);
        }

        public static UChart? GetChart(UDevice device, ChartIdentifier chartIdentifier, IWorkingContext workingContext)
        {
            return GetChart(device.GetDriveObjectById(chartIdentifier.DriveObjectId), chartIdentifier, workingContext);
        }

        public static UChart? GetChart(UDriveObject? driveObject, ChartIdentifier chartIdentifier, IWorkingContext workingContext)
        {
            // A missing drive object or resource yields null. The chart itself is looked up by the
            // identifier's ushort conversion.
            return driveObject?.GetUResource(workingContext)?.GetChartById((ushort)chartIdentifier, workingContext);
        }

        public static UChart? GetChartStatement(UDevice device, ChartStatementIdentifier chartStatementIdentifier, IWorkingContext workingContext)
        {
            UChart? subChart = null;
            var chart = GetChart(device, chartStatementIdentifier.RootChartIdentifier, workingContext);
            // Pseudo ID 0 means the root chart itself, so no traversal is needed.
            if (chartStatementIdentifier.SubchartPseudoId == 0 || chart == null)
            {
                return chart;
            }

            // Subcharts are numbered from 1 in traversal order. Pseudo ID 2 selects the second
            // subchart visited, where the callback returns false instead of true. With fewer
            // subcharts, subChart stays null.
            ushort pseudoIdCounter = 0;
            chart.TraverseSubchartsInSequenceOrder(candidate =>
            {
                if (++pseudoIdCounter == chartStatementIdentifier.SubchartPseudoId)
                {
                    subChart = candidate;
                    return false;
                }

                return true;
            });

            return subChart;
        }

        internal static UStatement? GetStatementBySequenceId(UChart containingChart, int sequenceIndex)
        {
            // An index outside UStatements yields null instead of throwing.
            if (containingChart.UStatements.TryGetElementAt(sequenceIndex, out var statement))
                return statement;
            else
                return null;
        }
    }
}
