namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    /// <summary>
    /// Operation code of a change command in the delta file exchanged with the drive (a ushort in
    /// the command header).
    /// </summary>
    internal enum DeltaChangeOpcode : ushort
    {
        PinValueChange = 1,
        PinCommentChange = 2,
        BlockRename = 3,
        BlockRelocation = 4,
        BlockPartitionChange = 5,
        BlockCommentChange = 6,
        ChartCommentChange = 7,
        SubchartRelocation = 8,
        BlockCreation = 9,
        TextblockCreation = 10,
        TextblockRelocation = 11,
        TextblockPartitionChange = 12,
        TextblockChange = 13,
        TextblockResize = 14,
        ConnectionDeletion = 15,
        ConnectionCreation = 16,
        BlockDeletion = 17,
        TextblockDeletion = 18,
        BlockSequenceChange = 19,
        BlockGenericPinCountChange = 20,
        BlockSequenceIdChange = BlockSequenceChange
    }
}
