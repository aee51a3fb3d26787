/*
 * Root of every identifier chain: holds the drive object and chart IDs, starts each ID sequence
 * with a fresh list holding only the chart ID, and returns itself as its chart.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel
{
    internal class ChartIdentifier : DomainObjectIdentifier
    {
        public ushort DriveObjectId { get; }
        public ushort ChartId { get; }


        public ChartIdentifier(ushort driveObjectId, ushort chartId)
        {
            DriveObjectId = driveObjectId;
            ChartId = chartId;
        }

        #region Methods

        #region Overrides of DomainObjectIdentifier

        /// <inheritdoc />
        [SuppressMessage("Usage", "DEVDIV_VSX_Diagnostics_MissingVsServiceCallAttribute:Visual Studio service requests should indicate the service provider.")]
        public override List<ushort> GetIdSequence()
        {
            // DriveObjectId is left out of the sequence; callers reach it through
            // GetChartIdentifier instead. A new list on each call lets derived identifiers append
            // to it.
            return new List<ushort> {ChartId};
        }

        /// <inheritdoc />
        public override ChartIdentifier GetChartIdentifier()
        {
            return this;
        }
        
        #endregion Overrides of DomainObjectIdentifier

        #endregion

        public static explicit operator ushort(ChartIdentifier value)
        {
            // Throws NullReferenceException when value is null.
            return value.ChartId;
        }
    }
}
