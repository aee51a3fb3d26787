/*
 * Lists data type names as enums with implicit values counting up from zero.
 */
using System;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility
{
    internal enum Atf_SupportedDataTypes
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
        Bool,
        Byte,
        Word,
        DWord,
        LWord,
        Char,
        WChar,
        String,
        WString,
    }


    /// <summary>
    /// Holds only Bool, integer and bit-string types, so ordinals differ from the other enum: Int
    /// is 0 there and 1 here.
    /// </summary>
    internal enum RunWithConditionEnums
    {
        Bool = 0,
        Int,
        DInt,
        SInt,
        USInt,
        UInt,
        UDInt,
        LInt,
        ULInt,
        Byte,
        Word,
        DWord,
        LWord,
    }
}
