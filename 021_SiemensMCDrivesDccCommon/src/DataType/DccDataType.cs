using System;

namespace Siemens.MC.Drives.Dcc.Common.DataType
{
    /// <summary>
    /// The members carry explicit numbers and the enum is serializable, so keep existing values
    /// unchanged and add new ones at the end.
    /// </summary>
    [Serializable]
    public enum DccDataType
    {
        Bool = 0,
        Byte = 1,
        Word = 2,
        DWord = 3,
        Int = 4,
        DInt = 5,
        USInt = 6,
        UInt = 7,
        UDInt = 8,
        Real = 9,
        /// <summary>
        /// Simple-Data-Time
        /// Holds time of day and the date.
        /// </summary>
        SDTime = 10,
        StructAlarmId = 11
    }
}
