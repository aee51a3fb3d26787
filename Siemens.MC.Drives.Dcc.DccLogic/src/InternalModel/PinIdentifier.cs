/*
 * Identifies a pin by extending its block's ID sequence with the pin ID, and resolves its chart
 * through the block's RootChartIdentifier.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel
{
    /// <summary>
    /// Identifier of a block pin.
    /// </summary>
    internal class PinIdentifier : DomainObjectIdentifier
    {
        public BlockIdentifier BlockIdentifier { get; }
        public uint PinId { get; }

        public PinIdentifier(BlockIdentifier blockIdentifier, uint pinId)
        {
            BlockIdentifier = blockIdentifier;
            PinId = pinId;
        }

        #region Overrides of DomainObjectIdentifier

        /// <inheritdoc />
        [SuppressMessage("Usage", "DEVDIV_VSX_Diagnostics_MissingVsServiceCallAttribute:Visual Studio service requests should indicate the service provider.")]
        public override List<ushort> GetIdSequence()
        {
            // Chart 5, RtgId 0, block 12 and pin 3 give [5, 0, 12, 3]; the list is freshly built
            // by the chart, so appending does not touch the block.
            var idSequence = BlockIdentifier.GetIdSequence();
            idSequence.Add((ushort) PinId);
            return idSequence;
        }

        /// <inheritdoc />
        public override ChartIdentifier GetChartIdentifier()
        {
            return BlockIdentifier.RootChartIdentifier;
        }

        #endregion Overrides of DomainObjectIdentifier
    }
}
