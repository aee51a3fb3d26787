namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using System;
    using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

    /// <summary>
    /// Command to create a new block.
    /// </summary>
    internal class BlockCreationCommand : ChangeCommand
    {
        /// <summary>
        /// Gets the block identifier.
        /// </summary>
        public BlockIdentifier BlockIdentifier { get; }

        /// <summary>
        /// Gets the block instance path.
        /// </summary>
        public string BlockInstancePath { get; }

        /// <summary>
        /// Gets the GUID of the library.
        /// </summary>
        public Guid LibraryGuid { get; }

        /// <summary>
        /// Gets the block type id.
        /// </summary>
        public uint BlockTypeId { get; }

        /// <summary>
        /// Gets the major version of the block.
        /// </summary>
        public ushort BlockMajorVersion { get; }

        /// <summary>
        /// Gets the minor version of the block.
        /// </summary>
        public ushort BlockMinorVersion { get; }

        /// <summary>
        /// Gets the DriveObject id.
        /// </summary>
        public override ushort DriveObjectId => this.BlockIdentifier.GetDriveObjectId();

        /// <summary>
        /// Initializes a new instance of the <see cref="BlockCreationCommand"/> class.
        /// </summary>
        /// <param name="blockIdentifier">The block identifier.</param>
        /// <param name="blockInstancePath">the block instance path.</param>
        /// <param name="libraryGuid">the GUID of the library.</param>
        /// <param name="blockTypeId">The block type id.</param>
        /// <param name="blockMajorVersion">The block major version.</param>
        /// <param name="blockMinorVersion">The block minor version.</param>
        public BlockCreationCommand(BlockIdentifier blockIdentifier, string blockInstancePath, Guid libraryGuid, uint blockTypeId, ushort blockMajorVersion, ushort blockMinorVersion) : base(DeltaChangeOpcode.BlockCreation)
        {
            // Values are stored without checks. BlockTypeId is only meaningful together with
            // LibraryGuid, since the processor maps the pair to and from a type name.
            this.BlockIdentifier = blockIdentifier;
            this.BlockInstancePath = blockInstancePath;
            // The GUID travels with the command so that the reverse conversion can resolve
            // BlockTypeId within the same library.
            this.LibraryGuid = libraryGuid;
            this.BlockTypeId = blockTypeId;
            this.BlockMajorVersion = blockMajorVersion;
            this.BlockMinorVersion = blockMinorVersion;
        }

        /// <inheritdoc />
        public override ChangeInfo ProcessToChangeInfo(IDeltaChangeProcessor deserializer)
        {
            // Converting back needs the model context to turn BlockTypeId and LibraryGuid into a
            // type name, so the result depends on that context's current libraries.
            return deserializer.ConvertFromRaw(this);
        }

        /// <inheritdoc />
        public override System.IO.Stream ToHeaderlessBytes(ICommandBinarizer commandBinarizer)
        {
            // Passing this selects the BlockCreationCommand overload of GetHeaderlessBytes.
            return commandBinarizer.GetHeaderlessBytes(this);
        }
    }
}
