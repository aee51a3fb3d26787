namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using System.Collections.Generic;
    using InternalModel;

    /// <summary>
    /// Represent a block deletion
    /// </summary>
    internal class BlockDeletionInfo : ChangeInfo
    {
        /// <summary>
        /// Gets the block identifier.
        /// </summary>
        public BlockIdentifier BlockIdentifier { get; }

        /// <summary>
        /// Gets the drive object id.
        /// </summary>
        public override ushort DriveObjectId => this.BlockIdentifier.GetDriveObjectId();

        /// <summary>
        /// Initializes a new instance of the <see cref="BlockDeletionInfo"/> class.
        /// </summary>
        /// <param name="blockIdentifier">the block identifier</param>
        public BlockDeletionInfo(BlockIdentifier blockIdentifier)
        {
            // The identifier is the only state. Both the drive object id and the affected chart
            // come from it.
            this.BlockIdentifier = blockIdentifier;
        }

        /// <inheritdoc/>
        public override IEnumerable<ChartIdentifier> GetAffectedChartIdentifiers(IModelContextProvider modelContextProvider)
        {
            // Only the block's root chart is reported, and the model context is not consulted.
            return new[] { this.BlockIdentifier.RootChartIdentifier };
        }

        /// <inheritdoc />
        public override ChangeCommand ProcessToCommand(IDeltaChangeProcessor changeProcessor)
        {
            // Passing this selects the BlockDeletionInfo overload, which builds a
            // BlockDeletionCommand with the same identifier.
            return changeProcessor.ConvertToRaw(this);
        }

        /// <inheritdoc />
        public override void TakeEffect(IDeltaChangeModelAdapter changeApplier)
        {
            changeApplier.ApplyChange(this);
        }
    }
}
