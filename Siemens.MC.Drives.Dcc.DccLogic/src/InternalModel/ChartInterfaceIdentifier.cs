/*
 * Identifies an interface of a subchart by appending InterfacePseudoId to the subchart statement's
 * ID sequence, and takes its chart from that statement's root chart.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel
{
    internal class ChartInterfaceIdentifier : DomainObjectIdentifier
    {
        public ChartStatementIdentifier SubchartIdentifier { get; }
        public ushort InterfacePseudoId { get; }

        public ChartInterfaceIdentifier(ChartStatementIdentifier subchartIdentifier, ushort interfaceId)
        {
            SubchartIdentifier = subchartIdentifier;
            InterfacePseudoId = interfaceId;
        }

        #region Overrides of DomainObjectIdentifier

        /// <inheritdoc />
        [SuppressMessage("Usage", "DEVDIV_VSX_Diagnostics_MissingVsServiceCallAttribute:Visual Studio service requests should indicate the service provider.")]
        public override List<ushort> GetIdSequence()
        {
            // Chart 5, subchart 2 and interface 7 give [5, 2, 7]; the list comes freshly built
            // from the chart, so extending it stays local to this call.
            var idSequence = SubchartIdentifier.GetIdSequence();
            idSequence.Add(InterfacePseudoId);
            return idSequence;
        }

        /// <inheritdoc />
        public override ChartIdentifier GetChartIdentifier()
        {
            return SubchartIdentifier.RootChartIdentifier;

        }

        #endregion Overrides of DomainObjectIdentifier

      
    }

}
