/*
 * Identifies a text block directly under a chart by appending TextblockId to the chart's ID
 * sequence.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel
{
    internal class TextblockIdentifier : DomainObjectIdentifier
    {
        public ChartIdentifier RootChartIdentifier { get; }
        public ushort TextblockId { get; }

        public TextblockIdentifier(ChartIdentifier rootChartIdentifier, ushort textblockId)
        {
            RootChartIdentifier = rootChartIdentifier;
            TextblockId = textblockId;
        }

        #region Overrides of DomainObjectIdentifier

        /// <inheritdoc />
        [SuppressMessage("Usage", "DEVDIV_VSX_Diagnostics_MissingVsServiceCallAttribute:Visual Studio service requests should indicate the service provider.")]
        public override List<ushort> GetIdSequence()
        {
            // Chart 5 and text block 3 give [5, 3], the same numbers as a ChartStatementIdentifier
            // with pseudo ID 3; the base Equals also compares runtime types, which keeps the two
            // apart.
            var rootSequence = RootChartIdentifier.GetIdSequence();
            rootSequence.Add(TextblockId);
            return rootSequence;
        }

        /// <inheritdoc />
        public override ChartIdentifier GetChartIdentifier()
        {
            return RootChartIdentifier;

        }

        #endregion Overrides of DomainObjectIdentifier

      
    }

}
