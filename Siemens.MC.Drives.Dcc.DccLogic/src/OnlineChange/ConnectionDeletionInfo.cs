namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using System.Collections.Generic;
    using InternalModel;

    /// <summary>
    /// Represents a removal of a connection
    /// </summary>
    internal class ConnectionDeletionInfo : ChangeInfo
    {
        /// <summary>
        /// Gets the sink pin identifier.
        /// </summary>
        public PinIdentifier SinkPinIdentifier { get; }

        /// <inheritdoc/>
        public override ushort DriveObjectId => this.SinkPinIdentifier.GetDriveObjectId();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionDeletionInfo"/> class.
        /// </summary>
        /// <param name="sinkPinIdentifier">the sink pin</param>
        public ConnectionDeletionInfo(PinIdentifier sinkPinIdentifier)
        {
            this.SinkPinIdentifier = sinkPinIdentifier;
        }

        /// <inheritdoc/>
        public override IEnumerable<ChartIdentifier> GetAffectedChartIdentifiers(IModelContextProvider modelContextProvider)
        {
            // The sink's chart is always affected.
            var data = new HashSet<ChartIdentifier>(new[] { this.SinkPinIdentifier.GetChartIdentifier() });
            // The source chart is read from the current model, so the result depends on whether
            // the connection still exists there when this is called.
            ChartIdentifier chartId = modelContextProvider.GetChartOfConnectedSource(this.SinkPinIdentifier);
            // Null means no connected source was found, and only the sink chart is reported.
            if (chartId != null)
            {
                // The set drops the source chart when it equals the sink chart.
                data.Add(chartId);
            }
            return data;
        }

        /// <inheritdoc />
        public override ChangeCommand ProcessToCommand(IDeltaChangeProcessor translator)
        {
            return translator.ConvertToRaw(this);
        }

        /// <inheritdoc />
        public override void TakeEffect(IDeltaChangeModelAdapter changeApplier)
        {
            changeApplier.ApplyChange(this);
        }
    }
}
