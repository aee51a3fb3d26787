namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

    /// <summary>
    /// Represents an online change command for removing connections between pins.
    /// </summary>
    internal class ConnectionDeletionCommand : ChangeCommand
    {
        /// <summary>
        /// Gets the sink pin identifier.
        /// </summary>
        public PinIdentifier SinkPinIdentifier { get; }

        /// <summary>
        /// Gets the DO ID.
        /// </summary>
        public override ushort DriveObjectId => this.SinkPinIdentifier.GetDriveObjectId();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionDeletionCommand"/> class.
        /// </summary>
        /// <param name="sinkPinIdentifier">the sink-side (src) pin</param>
        public ConnectionDeletionCommand(PinIdentifier sinkPinIdentifier) : base(DeltaChangeOpcode.ConnectionDeletion)
        {
            // Only the sink pin is carried. The source end is looked up in the model when the
            // affected charts are needed.
            this.SinkPinIdentifier = sinkPinIdentifier;
        }

        /// <inheritdoc />
        public override ChangeInfo ProcessToChangeInfo(IDeltaChangeProcessor commandProcessor)
        {
            // Passing this selects the ConnectionDeletionCommand overload, which builds a
            // ConnectionDeletionInfo from the sink pin.
            return commandProcessor.ConvertFromRaw(this);
        }

        /// <inheritdoc />
        public override System.IO.Stream ToHeaderlessBytes(ICommandBinarizer commandBinarizer)
        {
            // Passing this selects the ConnectionDeletionCommand overload of the binarizer.
            return commandBinarizer.GetHeaderlessBytes(this);
        }
    }
}
