/*
 * Lists the data types accepted in ST, numbered from zero, including the long time, S5Time and
 * date and time types.
 */
using System;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility
{
    internal enum ST_SupportedDataTypes
    {
        Int = 0,
        SInt,
        DInt,
        USInt,
        UInt,
        UDInt,
        LInt,
        ULInt,
        Real,
        LReal,
        Time,
        LTIME,
        S5Time,
        Bool,
        Byte,
        Word,
        DWord,
        LWord,
        Char,
        WChar,
        String,
        WString,
        Date,
        Time_Of_Day,
        LTOD,
        Date_And_Time,
        LDT,
        DTL,
    }
}
