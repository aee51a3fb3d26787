using System.IO;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

    /// <summary>
    /// Represents an online change command for making connections between pins.
    /// </summary>
    internal class ConnectionCreationCommand : ChangeCommand
    {
        /// <summary>
        /// Gets the sink pin identifier.
        /// </summary>
        public PinIdentifier SinkPinIdentifier { get; }

        /// <summary>
        /// Gets the source pin identifier.
        /// </summary>
        public PinIdentifier SourcePinIdentifier { get; }

        /// <summary>
        /// Gets the drive object ID of the corresponding other (sink/source) connection.
        /// </summary>
        public ushort OtherDoId { get; }

        /// <summary>
        /// Gets the DO ID.
        /// </summary>
        public override ushort DriveObjectId => this.SinkPinIdentifier.GetDriveObjectId();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionCreationCommand"/> class.
        /// </summary>
        /// <param name="sinkPinIdentifier">the sink-side (src) pin</param>
        /// <param name="sourcePinIdentifier">the source (destination) pin</param>
        /// <param name="otherDoId">the drive object ID of the corresponding other (sink/source) connection</param>
        public ConnectionCreationCommand(PinIdentifier sinkPinIdentifier, PinIdentifier sourcePinIdentifier, ushort otherDoId) : base(DeltaChangeOpcode.ConnectionCreation)
        {
            // DriveObjectId follows the sink pin.
            this.SinkPinIdentifier = sinkPinIdentifier;
            this.SourcePinIdentifier = sourcePinIdentifier;
            // OtherDoId is stored separately and is not carried into ConnectionCreationInfo by the
            // reverse conversion.
            this.OtherDoId = otherDoId;
        }

        /// <inheritdoc />
        public override ChangeInfo ProcessToChangeInfo(IDeltaChangeProcessor commandProcessor)
        {
            // Passing this selects the ConnectionCreationCommand overload. The resulting info
            // keeps only the two pin identifiers.
            return commandProcessor.ConvertFromRaw(this);
        }

        /// <inheritdoc />
        public override System.IO.Stream ToHeaderlessBytes(ICommandBinarizer commandBinarizer)
        {
            // Passing this selects the ConnectionCreationCommand overload of the binarizer.
            return commandBinarizer.GetHeaderlessBytes(this);
        }
    }
}
