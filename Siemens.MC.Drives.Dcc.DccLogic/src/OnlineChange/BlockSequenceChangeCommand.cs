namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

    /// <summary>
    /// Command for a block sequence id change
    /// </summary>
    internal class BlockSequenceChangeCommand : ChangeCommand
    {
        /// <summary>
        /// Gets the block identifier.
        /// </summary>
        public BlockIdentifier BlockIdentifier { get; }

        /// <summary>
        /// Gets the new sequence ID
        /// </summary>
        public ushort NewSequenceId { get; }

        /// <summary>
        /// Gets the DriveObject id.
        /// </summary>
        public override ushort DriveObjectId => this.BlockIdentifier.GetDriveObjectId();

        /// <summary>
        /// Initializes a new instance of the <see cref="BlockSequenceChangeCommand"/> class.
        /// </summary>
        /// <param name="blockIdentifier">
        /// The block identifier
        /// </param>
        /// <param name="newSequenceId">
        /// The new sequence id
        /// </param>
        public BlockSequenceChangeCommand(BlockIdentifier blockIdentifier, ushort newSequenceId) : base(DeltaChangeOpcode.BlockSequenceIdChange)
        {
            // NewSequenceId is the absolute id carried to the drive. The processor maps it back to
            // a chart-local id through the model context when converting to a change info.
            this.BlockIdentifier = blockIdentifier;
            // The value is stored as given, with no range check.
            this.NewSequenceId = newSequenceId;
        }

        /// <inheritdoc />
        public override ChangeInfo ProcessToChangeInfo(IDeltaChangeProcessor commandProcessor)
        {
            // Passing this selects the BlockSequenceChangeCommand overload, which converts the
            // absolute sequence id to a local one.
            return commandProcessor.ConvertFromRaw(this);
        }

        /// <inheritdoc />
        public override System.IO.Stream ToHeaderlessBytes(ICommandBinarizer commandBinarizer)
        {
            return commandBinarizer.GetHeaderlessBytes(this);
        }
    }
}
