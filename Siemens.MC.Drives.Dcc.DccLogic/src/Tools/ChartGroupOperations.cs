using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    /// <summary>
    /// Works on a set of selected root charts. Every "outside the selection" test compares
    /// ChartGuid values.
    /// </summary>
    internal class ChartGroupOperations
    {
        private readonly HashSet<UChart> m_UCharts;
        private readonly HashSet<Guid> m_ChartsGuids;

        internal ChartGroupOperations(IEnumerable<UChart> selectedCharts, bool selectOnlyKhpCharts = false)
        {
            // validate and initialize ctors params
            if (selectOnlyKhpCharts)
            {
                // Filtering runs before the root-chart check, so a non-root chart without know-how
                // protection is dropped instead of rejected.
                m_UCharts = selectedCharts.Where(chart => chart.IsChartKnowHowProtected).ToHashSet();
            }
            else
            {
                m_UCharts = selectedCharts.ToHashSet();
            }

            m_ChartsGuids = m_UCharts.Select(uc => uc.ChartGuid).ToHashSet();

            // Subcharts cannot be selected directly. A subchart is covered through the root chart
            // that contains it.
            if (m_UCharts.Any(chart => !chart.IsRootChart))
            {
                throw new ArgumentException("Only rootcharts are supported as selected charts!");
            }
        }

        /// <summary>
        /// Don't allow any connectors:
        /// 1. At subcharts which are part of the selection -> to subcharts which are NOT part of the selection neither inside the selected root chart nor outside
        /// 2. To the blocks/pins within the selected subcharts -> from subcharts which are NOT part of the selection
        /// </summary>
        /// <returns>List of objects, where invalid connections were found</returns>
        internal List<IConnectableObject> FindDisallowedConnections()
        {
            List<IConnectableObject> outboundConnectingPins = new List<IConnectableObject>(); 

            foreach (UChart uRootChart in m_UCharts)
            {
                // The list is shared across charts and the recursive check returns true once it
                // holds any entry. The search therefore stops at the first chart with an outbound
                // connection and returns all of that chart's offending objects. An empty list
                // means no violations.
                if (CheckDisallowedConnectionsRecursively(uRootChart, outboundConnectingPins))
                {
                    // if true -> search can stop here (as soon as at least one violation was found)
                    break;
                }
            }

            return outboundConnectingPins;
        }

        /// <summary>
        /// In order to protect some root charts, it is necessary that 
        /// they use the same encryption id for the encrypted KHP region
        /// because only one common encryption-object will be necessary.
        /// </summary>
        /// <returns>TRUE if the selected charts have different encryption ids or charts outside the selection use the same encryption id, otherwise FALSE</returns>
        internal bool CheckEncryptionIDInconsistencies(out IEnumerable<UChart> offendingCharts)
        {
            // in first step - check if selected charts do have the same encryption id
            HashSet<Guid> foundEncryptionIds = m_UCharts.Select(chart => chart.UDccChartData.Value.EncryptionID).ToHashSet();

            if (foundEncryptionIds.Count > 1)
            {
                // In this case offendingCharts is null, not empty, so callers have to check for
                // null before using it.
                offendingCharts = null;
                return true; // charts do not have the same encryption id
            }

            // in second step check if EncryptionID is available outside selected charts as well
            if (foundEncryptionIds.Count == 0)
            {
                offendingCharts = Enumerable.Empty<UChart>();
                return false;
            }

            Guid selectedChartEncryptionId = foundEncryptionIds.First();

            offendingCharts = IdenticalEncryptionIDsFoundOutsideGroup(selectedChartEncryptionId);   
            
            // offendingCharts is a lazy query. Any() evaluates it here, and each later enumeration
            // runs it again.
            return offendingCharts.Any();
        }

        /// <summary>
        /// Check complete group, compare found encryption ids with selected KHP charts and creates a set
        /// with charts with offending encryption ids.
        /// </summary>
        /// <returns>Set of charts which does have offending encryption ids.</returns>
        internal HashSet<UChart> CheckEncryptionIDInconsistenciesOutside()
        {
            HashSet<UChart> offendingCharts = new HashSet<UChart>();

            HashSet<Guid> foundEncryptionIds = m_UCharts.Select(chart => chart.UDccChartData.Value.EncryptionID).ToHashSet();

            // This early return also avoids the First() call in
            // IdenticalEncryptionIDsFoundOutsideGroup, which would throw on an empty selection.
            if (!foundEncryptionIds.Any())
            {
                return offendingCharts;
            }

            // in second step check if encryption ids are corresponding with found ids outside group
            foreach (Guid selectedChartEncryptionId in foundEncryptionIds)
            {
                IEnumerable<UChart> temp = IdenticalEncryptionIDsFoundOutsideGroup(selectedChartEncryptionId);
                // UnionWith keeps each chart once, even when several encryption ids find it.
                offendingCharts.UnionWith(temp);
            }

            return offendingCharts;
        }

        /// <summary>
        /// Checks if connectable object is connected outside selected charts
        /// </summary>
        /// <param name="connectableObject">Connectable object (a block pin or a chart interface) which should be tested.</param>
        /// <returns>TRUE if connectable is linked outside selected charts</returns>
        private bool IsObjectConnectedOutsideSelectedCharts(IConnectableObject connectableObject)
        {
            // The far end is compared by its root chart, so a connection to a subchart inside a
            // selected root chart counts as inside.
            return connectableObject.ConnectedPins.Any(pin => !m_ChartsGuids.Contains(pin.URootChart.ChartGuid)) ||
                   connectableObject.ConnectedChartInterfaces.Any(chartIF => !m_ChartsGuids.Contains(chartIF.UChart.URootChart.ChartGuid));
        }
        /// <summary>
        /// Search for identical encryption ids outside the selected group (but only in one library = given IUDccChartData)
        /// </summary>
        private IEnumerable<UChart> IdenticalEncryptionIDsFoundOutsideGroup(Guid encryptionIDToFind)
        {
            // Only the container of the first selected chart is searched.
            return m_UCharts.First().UChartContainer.RootUCharts
                            .Where(chart => chart.IsChartKnowHowProtected)           // check only KHP charts
                            .Where(chart => !m_ChartsGuids.Contains(chart.ChartGuid)) // select only charts which are outside the selected group
                            .Where(chart => chart.UDccChartData.Value.EncryptionID.Equals(encryptionIDToFind));
        }

        /// <summary>
        /// Check recursively if current chart has a connection to another chart or block which 
        /// does not belong to selection.
        /// </summary>
        /// <param name="uChart">Current chart which will be checked regarding connections</param>
        /// <param name="outboundConnectingPins">List of pins which have connections to other charts which is not allowed</param>
        /// <returns>TRUE if for selected chart entities there were inadmissible connections found</returns>
        private bool CheckDisallowedConnectionsRecursively(UChart uChart, List<IConnectableObject> outboundConnectingPins)
        {
            // add connectable objects (which are connected outside current group) to a list
            // first: check each block pins, second: chart interface pins of chart entities (subcharts)
            uChart.TraverseStatementsInSequenceOrder(
                uBlock =>
                {
                    foreach (UBlockPin blockPin in uBlock.UPins)
                    {
                        // The cheap IsConnected test runs first, so unconnected pins skip the
                        // lookup of their connections.
                        if (blockPin.IsConnected && IsObjectConnectedOutsideSelectedCharts(blockPin))
                        {
                            outboundConnectingPins.Add(blockPin);
                        }
                    }

                    return true;
                },
                subchart =>
                {
                    foreach (UChartInterface uChartInterface in subchart.ChartInterfaces)
                    {
                        if (uChartInterface.HasOutboundConnection && IsObjectConnectedOutsideSelectedCharts(uChartInterface))
                        {
                            outboundConnectingPins.Add(uChartInterface);
                        }
                    }

                    return true;
                }, true);

            return outboundConnectingPins.Count > 0;
        }
    }
}
