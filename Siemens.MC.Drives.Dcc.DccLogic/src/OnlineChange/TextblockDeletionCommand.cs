namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

    /// <summary>
    /// Represents an online change command for delete textblock
    /// </summary>
    internal class TextblockDeletionCommand : ChangeCommand
    {
        /// <summary>
        /// Gets the TextblockIdentifier
        /// </summary>
        public TextblockIdentifier TextblockIdentifier { get; }

        /// <summary>
        /// Gets the DriveObject id.
        /// </summary>
        public override ushort DriveObjectId => this.TextblockIdentifier.GetDriveObjectId();

        /// <summary>
        /// Initializes a new instance of the <see cref="TextblockDeletionCommand"/> class.
        /// </summary>
        /// <param name="textblockIdentifier">
        /// The textblock identifier
        /// </param>
        public TextblockDeletionCommand(TextblockIdentifier textblockIdentifier) : base(DeltaChangeOpcode.TextblockDeletion)
        {
            // The identifier is the only payload. DriveObjectId is derived from it on every read,
            // so a null identifier makes that property throw.
            this.TextblockIdentifier = textblockIdentifier;
        }

        /// <inheritdoc />
        public override ChangeInfo ProcessToChangeInfo(IDeltaChangeProcessor commandProcessor)
        {
            // Passing this selects the TextblockDeletionCommand overload of ConvertFromRaw, so no
            // type switch is needed here.
            return commandProcessor.ConvertFromRaw(this);
        }

        /// <inheritdoc />
        public override System.IO.Stream ToHeaderlessBytes(ICommandBinarizer commandBinarizer)
        {
            return commandBinarizer.GetHeaderlessBytes(this);
        }
    }
}
