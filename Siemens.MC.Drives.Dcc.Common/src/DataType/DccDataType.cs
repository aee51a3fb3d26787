/*
 * Enumerates data types under fixed numeric codes 0 to 28, then maps alternative spellings onto
 * those codes as aliases.
 */
using System;

namespace Siemens.MC.Drives.Dcc.Common.DataType
{
    /// <summary>
    /// Binary serialization stores the numeric value, so renumbering a member would change what
    /// stored data means.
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
        StructAlarmId = 11,
        /// <summary>
        /// None, Invalid and the two unknown entries are four distinct codes, not aliases of one
        /// another.
        /// </summary>
        None = 12,
        Invalid = 13,
        TYPE_UNKNOWN = 14,
        UNKNWON = 15,
        Void = 16,
        BICO = 17,
        BINARY = 18,
        Ascii = 19,
        DDate = 20,
        DTime = 21,
        SINT = 22,
        LINT = 23,
        ULINT = 24,
        LREAL = 25,
        UnsignedPointer32 = 26,
        /// <summary>
        /// These two output-pin kinds have their own codes and do not compare equal to Word or
        /// DWord.
        /// </summary>
        Sinamics_2_0_OUTPUTPIN_Word = 27,
        Sinamics_2_0_OUTPUTPIN_DWord = 28,

        // Other spellings of the types above: the library texts' upper-case names, the YDB file's
        // element types (by size) and the drive's sized names.
        BOOL = Bool,
        /// <summary>
        /// Since aliases share a value, parsing an alias name works, but ToString on that value may
        /// return any name with the same number.
        /// </summary>
        DccBool = Bool,
        Bit = Bool,
        BYTE = Byte,
        DccChar8 = Byte,
        ToDo_T = Byte,
        WORD = Word,
        DccMemInfo8 = Word,
        DWORD = DWord,
        DccPtr32 = DWord,
        INT = Int,
        DccInt16 = Int,
        Integer16 = Int,
        DINT = DInt,
        Dint = DInt,
        INTEGER32 = DInt,
        DccInt32 = DInt,
        Integer32 = DInt,
        Usint = USInt,
        UInt8 = USInt,
        DccUint8 = USInt,
        Integer8 = USInt,
        UINT = UInt,
        Uint = UInt,
        UInt16 = UInt,
        DccUint16 = UInt,
        ComConnectorIn = UInt,
        UDINT = UDInt,
        UInt32 = UDInt,
        DccUint32 = UDInt,
        UDouble = UDInt,
        Bicoinput = UDInt,
        REAL = Real,
        Float = Real,
        DccSingle = Real,
        SDTimeValue = SDTime,
        DccDummyFloat = SDTime,
        Double = SDTime,
        DccAlarmParam32 = StructAlarmId,
        Bicooutput = StructAlarmId,
        Lreal = LREAL
    }
}
