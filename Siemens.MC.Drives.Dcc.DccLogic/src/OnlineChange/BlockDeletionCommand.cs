namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

    /// <summary>
    /// Represents an online change command for delete block
    /// </summary>
    internal class BlockDeletionCommand : ChangeCommand
    {
        /// <summary>
        /// Gets the block identifier.
        /// </summary>
        public BlockIdentifier BlockIdentifier { get; }

        /// <summary>
        /// Gets the DriveObject id.
        /// </summary>
        public override ushort DriveObjectId => this.BlockIdentifier.GetDriveObjectId();

        /// <summary>
        /// Initializes a new instance of the <see cref="BlockDeletionCommand"/> class.
        /// </summary>
        /// <param name="blockIdentifier">the block identifier</param>
        public BlockDeletionCommand(BlockIdentifier blockIdentifier) : base(DeltaChangeOpcode.BlockDeletion)
        {
            // The identifier is the only payload. DriveObjectId is read from it on each access.
            this.BlockIdentifier = blockIdentifier;
        }

        /// <inheritdoc />
        public override ChangeInfo ProcessToChangeInfo(IDeltaChangeProcessor commandProcessor)
        {
            // Passing this selects the BlockDeletionCommand overload, which returns a
            // BlockDeletionInfo with the same identifier.
            return commandProcessor.ConvertFromRaw(this);
        }

        /// <inheritdoc />
        public override System.IO.Stream ToHeaderlessBytes(ICommandBinarizer commandBinarizer)
        {
            // Passing this selects the BlockDeletionCommand overload of the binarizer.
            return commandBinarizer.GetHeaderlessBytes(this);
        }
    }
}
