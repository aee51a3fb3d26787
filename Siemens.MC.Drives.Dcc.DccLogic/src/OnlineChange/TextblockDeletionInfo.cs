namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using System.Collections.Generic;
    using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

    /// <summary>
    /// Represent a textblock deletion
    /// </summary>
    internal class TextblockDeletionInfo : ChangeInfo
    {
        /// <summary>
        /// Gets the TextblockIdentifier
        /// </summary>
        public TextblockIdentifier TextblockIdentifier { get; }

        /// <summary>
        /// Gets the drive object id.
        /// </summary>
        public override ushort DriveObjectId => this.TextblockIdentifier.GetDriveObjectId();

        /// <summary>
        /// Initializes a new instance of the <see cref="TextblockDeletionInfo"/> class.
        /// </summary>
        /// <param name="textblockIdentifier">the textblock identifier</param>
        public TextblockDeletionInfo(TextblockIdentifier textblockIdentifier)
        {
            // The identifier is the only state. Both DriveObjectId and the affected chart are
            // derived from it on each call.
            this.TextblockIdentifier = textblockIdentifier;
        }

        /// <inheritdoc/>
        public override IEnumerable<ChartIdentifier> GetAffectedChartIdentifiers(IModelContextProvider modelContextProvider)
        {
            // Only the identifier's root chart is reported. The model context is not consulted for
            // a deletion.
            return new[] { this.TextblockIdentifier.RootChartIdentifier };
        }

        /// <inheritdoc />
        public override ChangeCommand ProcessToCommand(IDeltaChangeProcessor changeProcessor)
        {
            // Passing this selects the TextblockDeletionInfo overload, which builds the matching
            // TextblockDeletionCommand.
            return changeProcessor.ConvertToRaw(this);
        }

        /// <inheritdoc />
        public override void TakeEffect(IDeltaChangeModelAdapter changeApplier)
        {
            changeApplier.ApplyChange(this);
        }
    }
}
