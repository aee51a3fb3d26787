namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    /// <summary>
    /// Layers of the DCC tasks.
    /// </summary>
    internal enum Layer
    {
        /// <summary>
        /// Layer values 12 to 16 and TaskId values 1 to 5 follow the same T1 to T5 order.
        /// </summary>
        DccT1 = 12,
        DccT2 = 13,
        DccT3 = 14,
        DccT4 = 15,
        DccT5 = 16,
        MaxLayers = 19,
    }

    /// <summary>
    /// Ids of the DCC tasks.
    /// </summary>
    internal enum TaskId
    {
        EsDccTaskT1 = 1,
        EsDccTaskT2 = 2,
        EsDccTaskT3 = 3,
        EsDccTaskT4 = 4,
        EsDccTaskT5 = 5,
    }
}
