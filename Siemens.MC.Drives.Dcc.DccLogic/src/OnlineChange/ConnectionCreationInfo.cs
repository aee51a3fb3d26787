namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using System.Collections.Generic;
    using InternalModel;

    /// <summary>
    /// Represents an creation of a connection
    /// </summary>
    internal class ConnectionCreationInfo : CreationChangeInfo
    {
        /// <summary>
        /// Gets the sink pin identifier.
        /// </summary>
        public PinIdentifier SinkPinIdentifier { get; }

        /// <summary>
        /// Gets the source pin identifier.
        /// </summary>
        public PinIdentifier SourcePinIdentifier { get; }

        /// <inheritdoc/>
        public override ushort DriveObjectId => this.SinkPinIdentifier.GetDriveObjectId();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionCreationInfo"/> class.
        /// </summary>
        /// <param name="sinkPinIdentifier">the sink pin</param>
        /// <param name="sourcePinIdentifier">the source pin</param>
        public ConnectionCreationInfo(PinIdentifier sinkPinIdentifier, PinIdentifier sourcePinIdentifier)
        {
            // The sink pin decides the drive object id, matching ConnectionCreationCommand.
            this.SinkPinIdentifier = sinkPinIdentifier;
            this.SourcePinIdentifier = sourcePinIdentifier;
        }

        /// <inheritdoc/>
        public override IEnumerable<ChartIdentifier> GetAffectedChartIdentifiers(IModelContextProvider modelContextProvider)
        {
            // A set is used so that a connection inside one chart reports that chart once, while a
            // connection across charts reports both charts.
            return new HashSet<ChartIdentifier>(new[]
            {
                this.SinkPinIdentifier.GetChartIdentifier(),
                this.SourcePinIdentifier.GetChartIdentifier()
            });
        }

        /// <inheritdoc />
        public override ChangeCommand ProcessToCommand(IDeltaChangeProcessor translator)
        {
            // Passing this selects the ConnectionCreationInfo overload, which builds the command
            // from both pins.
            return translator.ConvertToRaw(this);
        }

        /// <inheritdoc />
        public override void TakeEffect(IDeltaChangeModelAdapter changeApplier)
        {
            // Passing this selects the ConnectionCreationInfo overload of ApplyChange.
            changeApplier.ApplyChange(this);
        }
    }
}
