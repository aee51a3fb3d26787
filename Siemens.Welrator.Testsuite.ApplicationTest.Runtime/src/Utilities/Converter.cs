/*
 * Maps between the test suite's DataType enum and the simulator's EPrimitiveDataType, and packs or
 * unpacks single values in SDataValue. BuildDataValue uses ConvertToPlcSimType to tag the value,
 * then writes the one field that matches the DataType. BuildDynamic reads the field chosen by that
 * tag back out as a dynamic. The two lookup tables are not inverses: several DataType values share
 * one primitive, so a round trip returns the canonical type, for example WORD to EPDT_UINT16 to
 * UINT. No state is shared, and each lookup table is rebuilt on every call.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Simulation.Runtime;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities
{
    /// <summary>
    /// Type converter between <see cref="DataType"/> and <see cref="EPrimitiveDataType"/>.
    /// </summary>
    internal static class Converter
    {
        /// <summary>
        /// Converts <see cref="DataType"/> to <see cref="EPrimitiveDataType"/>.
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns>A proper <see cref="EPrimitiveDataType"/>.</returns>
        public static EPrimitiveDataType ConvertToPlcSimType(this DataType dataType)
        {
            // Several keys map to the same primitive: BYTE and USINT to EPDT_UINT8, WORD and UINT
            // to EPDT_UINT16, and so on. Time and date types are carried as plain integers (MyTIME
            // as INT32, LTIME as INT64, DATE as UINT16). STRING, WSTRING and Void have no
            // primitive and map to EPDT_UNKNOWN.
            Dictionary<DataType, EPrimitiveDataType> typeConvert = new Dictionary<DataType, EPrimitiveDataType>
            {
                {DataType.Void, EPrimitiveDataType.EPDT_UNKNOWN},
                {DataType.BOOL, EPrimitiveDataType.EPDT_BOOL},

                {DataType.SINT, EPrimitiveDataType.EPDT_INT8},
                {DataType.INT, EPrimitiveDataType.EPDT_INT16},
                {DataType.DINT, EPrimitiveDataType.EPDT_INT32},
                {DataType.LINT, EPrimitiveDataType.EPDT_INT64},

                {DataType.USINT, EPrimitiveDataType.EPDT_UINT8},
                {DataType.BYTE, EPrimitiveDataType.EPDT_UINT8},
                {DataType.UINT, EPrimitiveDataType.EPDT_UINT16},
                {DataType.WORD, EPrimitiveDataType.EPDT_UINT16},
                {DataType.UDINT, EPrimitiveDataType.EPDT_UINT32},
                {DataType.DWORD, EPrimitiveDataType.EPDT_UINT32},
                {DataType.ULINT, EPrimitiveDataType.EPDT_UINT64},
                {DataType.LWORD, EPrimitiveDataType.EPDT_UINT64},

                {DataType.REAL, EPrimitiveDataType.EPDT_FLOAT},
                {DataType.LREAL, EPrimitiveDataType.EPDT_DOUBLE},

                {DataType.CHAR, EPrimitiveDataType.EPDT_CHAR},
                {DataType.WCHAR, EPrimitiveDataType.EPDT_CHARACTER},
                {DataType.STRING, EPrimitiveDataType.EPDT_UNKNOWN},
                {DataType.WSTRING, EPrimitiveDataType.EPDT_UNKNOWN},
                
                {DataType.MyTIME, EPrimitiveDataType.EPDT_INT32},
                {DataType.LTIME, EPrimitiveDataType.EPDT_INT64},
                {DataType.DATE, EPrimitiveDataType.EPDT_UINT16},
            };

            // Any DataType not listed also falls back to EPDT_UNKNOWN, so callers cannot tell an
            // unmapped type from one mapped to unknown.
            return typeConvert.ContainsKey(dataType)
                ? typeConvert[dataType]
                : EPrimitiveDataType.EPDT_UNKNOWN;
        }

        /// <summary>
        /// Converts <see cref="EPrimitiveDataType"/> to <see cref="DataType"/>.
        /// </summary>
        /// <param name="primitiveType"><see cref="EPrimitiveDataType"/></param>
        /// <returns>A proper <see cref="DataType"/>.</returns>
        public static DataType ConvertToDataType(this EPrimitiveDataType primitiveType)
        {
            // Holds one entry per primitive and picks USINT, UINT, UDINT and ULINT over BYTE,
            // WORD, DWORD and LWORD, so EPDT_UINT8 gives USINT and never BYTE. Because MyTIME,
            // LTIME and DATE share integer primitives, they come back as DINT, LINT and UINT; for
            // example, MyTIME goes to EPDT_INT32 and then to DINT.
            Dictionary<EPrimitiveDataType, DataType> typeConvert = new Dictionary<EPrimitiveDataType, DataType>
                                                                  {
                                                                      {EPrimitiveDataType.EPDT_BOOL,      DataType.BOOL},
                                                                      {EPrimitiveDataType.EPDT_INT8,      DataType.SINT},
                                                                      {EPrimitiveDataType.EPDT_INT16,     DataType.INT},
                                                                      {EPrimitiveDataType.EPDT_INT32,     DataType.DINT},
                                                                      {EPrimitiveDataType.EPDT_INT64,     DataType.LINT},
                                                                      {EPrimitiveDataType.EPDT_UINT8,     DataType.USINT},
                                                                      {EPrimitiveDataType.EPDT_UINT16,    DataType.UINT},
                                                                      {EPrimitiveDataType.EPDT_UINT32,    DataType.UDINT},
                                                                      {EPrimitiveDataType.EPDT_UINT64,    DataType.ULINT},
                                                                      {EPrimitiveDataType.EPDT_FLOAT,     DataType.REAL},
                                                                      {EPrimitiveDataType.EPDT_DOUBLE,    DataType.LREAL},
                                                                      {EPrimitiveDataType.EPDT_CHAR,      DataType.CHAR},
                                                                      {EPrimitiveDataType.EPDT_CHARACTER, DataType.WCHAR},
                                                                  };

            // EPDT_UNKNOWN, EPDT_UNION and any other unlisted primitive become DataType.Void.
            return typeConvert.ContainsKey(primitiveType)
                ? typeConvert[primitiveType]
                : DataType.Void;
        }

        /// <summary>
        /// Converts value to <see cref="SDataValue"/>.
        /// </summary>
        /// <param name="dataType"><see cref="DataType"/></param>
        /// <param name="value">value</param>
        /// <returns>Built <see cref="SDataValue"/>.</returns>
        public static SDataValue BuildDataValue(this DataType dataType, dynamic value)
        {
            // Taking Type from ConvertToPlcSimType keeps the tag consistent with the field written
            // below, which BuildDynamic relies on to read the value back.
            SDataValue result = new SDataValue
            {
                Type = dataType.ConvertToPlcSimType()
            };
            // Each assignment converts the dynamic value at run time using only implicit
            // conversions, so the value's runtime type must fit the target field. A bool is needed
            // for BOOL, and an sbyte (not an int) for SINT; an int passed for SINT throws
            // RuntimeBinderException. Widening works: a short passed for DINT is stored as Int32.
            switch (dataType)
            {
                case DataType.BOOL:
                    result.Bool   = value;
                    break;
                case DataType.SINT:
                    result.Int8   = value;
                    break;
                case DataType.INT:
                    result.Int16  = value;
                    break;
                case DataType.DINT:
                    result.Int32  = value;
                    break;
                case DataType.LINT:
                    result.Int64  = value;
                    break;
                case DataType.BYTE:
                case DataType.USINT:
                    result.UInt8  = value;
                    break;
                case DataType.WORD:
                case DataType.UINT:
                    result.UInt16 = value;
                    break;
                case DataType.DWORD:
                case DataType.UDINT:
                    result.UInt32 = value;
                    break;
                case DataType.LWORD:
                case DataType.ULINT:
                    result.UInt64 = value;
                    break;
                case DataType.REAL:
                    result.Float  = value;
                    break;
                case DataType.LREAL:
                    result.Double = value;
                    break;
                case DataType.CHAR:
                    result.Char   = value;
                    break;
                case DataType.WCHAR:
                    result.WChar  = value;
                    break;
                // Special handling code for time
                case DataType.MyTIME:
                    // Unlike the cases above, the time and date types go through Convert, so any
                    // IConvertible with a compatible value is accepted. For example, a long 1500
                    // becomes Int32 1500. A value outside the target range throws
                    // OverflowException.
                    result.Int32  = Convert.ToInt32(value);
                    break;
                case DataType.LTIME:
                    result.Int64  = Convert.ToInt64(value);
                    break;
                case DataType.DATE:
                    result.UInt16 = Convert.ToUInt16(value);
                    break;
                // STRING, WSTRING and Void are left unassigned.
                default:
                    break;
            }
            // For STRING, WSTRING, Void and unlisted types, the result carries EPDT_UNKNOWN and no
            // value field is written.
            return result;
        }

        /// <summary>
        /// Reverses BuildDataValue by reading only the field selected by Type. Values stored
        /// through the time and date cases come back as the plain integer; for example, MyTIME 1500
        /// returns int 1500.
        /// </summary>
        public static dynamic BuildDynamic(SDataValue dataValue)
        {
            // Stays null for EPDT_UNKNOWN, EPDT_UNION and any primitive not listed, so a null
            // result means no readable value rather than a stored null.
            dynamic result = null;
            switch (dataValue.Type)
            {
                case EPrimitiveDataType.EPDT_BOOL:
                    result = dataValue.Bool;
                    break;
                case EPrimitiveDataType.EPDT_INT8:
                    result = dataValue.Int8;
                    break;
                case EPrimitiveDataType.EPDT_INT16:
                    result = dataValue.Int16;
                    break;
                case EPrimitiveDataType.EPDT_INT32:
                    result = dataValue.Int32;
                    break;
                case EPrimitiveDataType.EPDT_INT64:
                    result = dataValue.Int64;
                    break;
                case EPrimitiveDataType.EPDT_UINT8:
                    result = dataValue.UInt8;
                    break;
                case EPrimitiveDataType.EPDT_UINT16:
                    result = dataValue.UInt16;
                    break;
                case EPrimitiveDataType.EPDT_UINT32:
                    result = dataValue.UInt32;
                    break;
                case EPrimitiveDataType.EPDT_UINT64:
                    result = dataValue.UInt64;
                    break;
                case EPrimitiveDataType.EPDT_FLOAT:
                    result = dataValue.Float;
                    break;
                case EPrimitiveDataType.EPDT_DOUBLE:
                    result = dataValue.Double;
                    break;
                case EPrimitiveDataType.EPDT_CHAR:
                    result = dataValue.Char;
                    break;
                case EPrimitiveDataType.EPDT_CHARACTER:
                    result = dataValue.WChar;
                    break;
                case EPrimitiveDataType.EPDT_UNKNOWN:
                    break;
                case EPrimitiveDataType.EPDT_UNION:
                    break;

                default:
                    break;


            }
            // Callers receive the exact field type, so an EPDT_UINT8 value is a byte whether the
            // original DataType was BYTE or USINT.
            return result;
        }
    }
}
