namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IDccStatement : IDccObject
    {
        /// <summary>
        /// X Position.
        /// </summary>
        int PositionX { get; set; }

        /// <summary>
        /// Y Position.
        /// </summary>
        int PositionY { get; set; }

        /// <summary>
        /// Gets or sets the partition Id of the statement.
        /// Associated chart partition will be created if not existing.
        /// </summary>
        byte PartitionId { get; set; }

        /// <summary>
        /// Chart holding this statement. DccObjectNavigation reaches it from a pin through IBlock.
        /// </summary>
        IChart Chart { get; }
    }
}
