/*
 * Identifies a statement or subchart within a chart by a pseudo ID appended to the chart's
 * sequence; ChartInterfaceIdentifier builds on it and reads RootChartIdentifier to find its chart.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel
{
    internal class ChartStatementIdentifier : DomainObjectIdentifier
    {
        public const ushort s_NonsubChartPseudoId = 0;

        public ChartIdentifier RootChartIdentifier { get; }
        public ushort SubchartPseudoId { get; }

        public ChartStatementIdentifier(ChartIdentifier rootChartIdentifier, ushort subchartPseudoId)
        {
            RootChartIdentifier = rootChartIdentifier;
            SubchartPseudoId = subchartPseudoId;
        }

        #region Overrides of DomainObjectIdentifier

        /// <inheritdoc />
        public override ChartIdentifier GetChartIdentifier()
        {
            return RootChartIdentifier;
        }

        /// <inheritdoc />
        [SuppressMessage("Usage", "DEVDIV_VSX_Diagnostics_MissingVsServiceCallAttribute:Visual Studio service requests should indicate the service provider.")]
        public override List<ushort> GetIdSequence()
        {
            // Chart 5 and SubchartPseudoId 2 give [5, 2]; ChartInterfaceIdentifier then appends
            // its own ID to this list.
            var subchartSequence = RootChartIdentifier.GetIdSequence();
            subchartSequence.Add(SubchartPseudoId);
            return subchartSequence;
        }

        #endregion Overrides of DomainObjectIdentifier

    }
}
