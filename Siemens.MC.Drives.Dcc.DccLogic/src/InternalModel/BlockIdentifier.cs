/*
 * Identifies a block inside a chart by its chart, an RtgId and a block ID, and extends the chart's
 * ID sequence with both numbers so the base class can compare blocks by that sequence.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel
{
    internal class BlockIdentifier : DomainObjectIdentifier
    {
        /// <summary>
        /// RtgId that the two-argument constructor fills in, so a block created without one gets
        /// RtgId 0.
        /// </summary>
        public const ushort s_TiaDefaultRtg = 0;

        public ChartIdentifier RootChartIdentifier { get; }
        public ushort RtgId { get; }
        public ushort BlockId { get; }

        public BlockIdentifier(ChartIdentifier rootChartIdentifier, ushort rtgId, ushort blockId)
        {
            RootChartIdentifier = rootChartIdentifier;
            RtgId = rtgId;
            BlockId = blockId;
        }

        internal BlockIdentifier(ChartIdentifier rootChartIdentifier, ushort blockId) : this(rootChartIdentifier,
            s_TiaDefaultRtg, blockId)
        {
        }

        #region Overrides of DomainObjectIdentifier

        /// <inheritdoc />
        [SuppressMessage("Usage", "DEVDIV_VSX_Diagnostics_MissingVsServiceCallAttribute:Visual Studio service requests should indicate the service provider.")]
        public override List<ushort> GetIdSequence()
        {
            // The chart builds a new list on each call, so appending here changes no shared state;
            // chart 5, RtgId 0 and block 12 give [5, 0, 12].
            var rootSequence = RootChartIdentifier.GetIdSequence();
            rootSequence.Add(RtgId);
            rootSequence.Add(BlockId);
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
