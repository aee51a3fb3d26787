using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.Common.DataType
{
	/// <summary>
	/// Helper class for controlling mapping between types.
	/// </summary>
	public static class DataTypeHelper
	{
		/// <summary>
		/// Culture for dealing with numerical strings representing data types
		/// </summary>
		private static readonly CultureInfo s_DataStringCulture = CultureInfo.InvariantCulture;

		/// <summary>
		/// Smallest positive normalized single-precision value. ConvertToInvariantFormat raises
		/// smaller nonzero magnitudes to it.
		/// </summary>
		private static readonly float s_RealEpsilon = 1.175494351E-38F;

		/// <summary>
		/// Slightly below float.MaxValue. This is the default ceiling ConvertToInvariantFormat uses
		/// when writing values.
		/// </summary>
		private static readonly float s_RealMaxValueForCFC = 3.402823E+38f;

		/// <summary>
		/// Equal to float.MaxValue. It is the Real and SDTime maximum, and ConvertToInvariantFormat
		/// uses it when useNativeRealMax is set.
		/// </summary>
		private static readonly float s_RealMaxValueForPD = 3.4028235E+38f;

		/// <summary>
		/// Matrix for checking whether an Iec value of one type can be assigned to a Iec value of another type
		/// </summary>
		private static bool[][] s_DataTypeMatrix = new bool[][]
		{
			new bool[] { true, false, false, false, false, false, false, false, false, false, false, false},
			new bool[] { false, true, false, false, true, false, true, false, false, false, false, false},
			new bool[] { false, false, true, false, true, false, false, true, false, false, false, false},
			new bool[] { false, false, false, true, false, true, false, false, true, false, false, false},
			new bool[] { false, false, true, false, true, false, false, true, false, false, false, false},
			new bool[] { false, false, false, true, false, true, false, false, true, false, false, false},
			new bool[] { false, true, false, false, true, false, true, false, false, false, false, false},
			new bool[] { false, false, true, false, true, false, false, true, false, false, false, false},
			new bool[] { false, false, false, true, false, true, false, false, true, false, false, false},
			new bool[] { false, false, false, false, false, false, false, false, false, true, true, false},
			new bool[] { false, false, false, false, false, false, false, false, false, true, true, false},
			new bool[] { false, false, false, false, false, false, false, false, false, false, false, true},
		};

		/// <summary>
		/// Checks the types of the two values
		/// Determine wheter I can assign the source to the sink.
		/// </summary>
		public static bool CanAssign(IecDataType source, IecDataType sink)
		{
			DccDataType sourceType = ConvertToDcc(source);
			DccDataType sinkType = ConvertToDcc(sink);

			return CanAssign(sourceType, sinkType);
		}

		/// <summary>
		/// Checks the types of the two values
		/// Determine wheter I can assign the source to the sink.
		/// </summary>
		public static bool CanAssign(DccDataType source, DccDataType sink)
		{
			// Row is the source type and column the sink type, both indexed by the DccDataType
			// value, so the enum values must stay 0 to 11 in the matrix order; any other value
			// throws IndexOutOfRangeException. The matrix is not symmetric: row 1 allows sink 4
			// but row 4 does not allow sink 1, so swapping the arguments can change the result.
			return s_DataTypeMatrix[(int)source][(int)sink];
		}

		/// <summary>
		/// Converts an IecDataType to an DccDataType.
		/// </summary>
		public static DccDataType ConvertToDcc(IecDataType iecDataType)
		{
			switch (iecDataType)
			{
				case IecDataType.Bool:
					return DccDataType.Bool;
				case IecDataType.Byte:
					return DccDataType.Byte;
				case IecDataType.DInt:
					return DccDataType.DInt;
				case IecDataType.DWord:
					return DccDataType.DWord;
				case IecDataType.Int:
					return DccDataType.Int;
				case IecDataType.Real:
					return DccDataType.Real;
				case IecDataType.SDTime:
					return DccDataType.SDTime;
				case IecDataType.SInt:
					// DCC has no SInt, so SInt widens to Int. ConvertToIec maps Int back to Int,
					// so SInt does not round-trip.
					return DccDataType.Int;
				case IecDataType.StructAlarmID:
					return DccDataType.StructAlarmId;
				case IecDataType.UDInt:
					return DccDataType.UDInt;
				case IecDataType.UInt:
					return DccDataType.UInt;
				case IecDataType.USInt:
					return DccDataType.USInt;
				case IecDataType.Word:
					return DccDataType.Word;
				default:
					// Void and any other type without a DCC counterpart throw, whereas
					// ConvertToIec returns Void for unmapped values.
					throw new ArgumentException("Invalid type for DCC!");
			}
		}

		/// <summary>
		/// IecDataTypes allowed for process values of chart interface
		/// </summary>
		/// <returns>list of IecDataTypes</returns>
		public static List<IecDataType> GetIecDataTypeForChartInterface()
		{
			// sequence of IecDataType elements need to match ConvertToIec in CfcToDccFactory for correct initial binding
			// of CFC virtual components when opening an DCC project for the first time and command drives have been
			// inserted.
			return new List<IecDataType>
			{
				IecDataType.Bool,
				IecDataType.Byte,
				IecDataType.Word,
				IecDataType.DWord,
				IecDataType.Int,
				IecDataType.DInt,
				IecDataType.USInt,
				IecDataType.UInt,
				IecDataType.UDInt,
				IecDataType.Real,
				IecDataType.SDTime,
			};
		}

		/// <summary>
		/// Return all supported data types in Iec type for ChartInterface.
		/// </summary>
		/// <returns>A list of all supported data types cast to IDisplayItem.</returns>
		public static List<IDisplayItem> GetAllSupportedDataType()
		{
			// The cast after Select turns the TypeDisplayItem list into a List<IDisplayItem>,
			// because List<T> is not covariant.
			return GetIecDataTypeForChartInterface().Select(x => new TypeDisplayItem(x)).ToList().Cast<IDisplayItem>().ToList();
		}

		/// <summary>
		/// Checks given IecDataType if it is supported for process value on chart interface.
		/// </summary>
		/// <param name="dataType">Iec data type to be checked</param>
		/// <returns>true if supported, else false</returns>
		public static bool IsIecDataTypeSupportedOnChartInterface(IecDataType dataType)
		{
			return GetIecDataTypeForChartInterface().Contains(dataType);
		}

		/// <summary>
		/// Converts a DccDataType to an IecDataType.
		/// </summary>
		public static IecDataType ConvertToIec(DccDataType dccType)
		{
			switch (dccType)
			{
				case DccDataType.Bool:
					return IecDataType.Bool;
				case DccDataType.Byte:
					return IecDataType.Byte;
				case DccDataType.Word:
					return IecDataType.Word;
				case DccDataType.DWord:
					return IecDataType.DWord;
				case DccDataType.Int:
					return IecDataType.Int;
				case DccDataType.DInt:
					return IecDataType.DInt;
				case DccDataType.USInt:
					return IecDataType.USInt;
				case DccDataType.UInt:
					return IecDataType.UInt;
				case DccDataType.UDInt:
					return IecDataType.UDInt;
				case DccDataType.Real:
					return IecDataType.Real;
				case DccDataType.SDTime:
					return IecDataType.SDTime;
				case DccDataType.StructAlarmId:
					return IecDataType.StructAlarmID;
				default:
					// Unmapped values give Void instead of throwing.
					return IecDataType.Void;
			}
		}

		/// <summary>
		/// Converts the text representation of a data type (case insensitive) to a DccDataType.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "The argument is checked using Argument.VerifyNotNull(), but it is not visible for code analyzer.")]
		public static DccDataType ConvertToDcc(this string dataType)
		{
			ArgumentForSQ.VerifyNotNull(dataType, "dataType");

			// Upper-casing with the invariant culture keeps matching independent of the user's
			// culture, so "bool", "Bool" and "BOOL" all give Bool.
			switch (dataType.ToUpper(s_DataStringCulture))
			{
				case "BOOL":
					return DccDataType.Bool;
				case "BYTE":
					return DccDataType.Byte;
				case "INT":
					return DccDataType.Int;
				case "DINT":
					return DccDataType.DInt;
				case "UINT":
					return DccDataType.UInt;
				case "USINT":
					return DccDataType.USInt;
				case "UDINT":
					return DccDataType.UDInt;
				case "REAL":
					return DccDataType.Real;
				case "WORD":
					return DccDataType.Word;
				case "DWORD":
					return DccDataType.DWord;
				case "SDTIME":
					return DccDataType.SDTime;
				case "STRUCTALARMID":
					return DccDataType.StructAlarmId;
				default:
					// Unknown text, including "SInt", throws ArgumentOutOfRangeException.
					throw new ArgumentOutOfRangeException("dataType");
			}
		}

		/// <summary>
		/// Converts a DCC data type enum's value to the corresponding text representation.
		/// </summary>
		/// <param name="dataType">Enum value to be converted.</param>
		/// <returns>Text representation.</returns>
		/// <remarks>Text representation is not localized.</remarks>
		public static string ConvertToString(this DccDataType dataType)
		{
			switch (dataType)
			{
				case DccDataType.Bool:
					return "Bool";
				case DccDataType.Byte:
					return "Byte";
				case DccDataType.Word:
					return "Word";
				case DccDataType.DWord:
					return "DWord";
				case DccDataType.Int:
					return "Int";
				case DccDataType.DInt:
					return "DInt";
				case DccDataType.USInt:
					return "USInt";
				case DccDataType.UInt:
					return "UInt";
				case DccDataType.UDInt:
					return "UDInt";
				case DccDataType.Real:
					return "Real";
				case DccDataType.SDTime:
					return "SDTime";
				case DccDataType.StructAlarmId:
					return "StructAlarmID";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Converts DccDataType to ACX acxdisplaytype.
		/// </summary>
		public static acxdisplaytype GetAcxDisplayType(DccDataType dataType)
		{
			switch (dataType)
			{
				// Bool and the bit-string types are shown in hex, and all numeric types in
				// decimal.
				case DccDataType.Bool:
					return acxdisplaytype.ACX_DISPLAY_HEX;
				case DccDataType.Byte:
					return acxdisplaytype.ACX_DISPLAY_HEX;
				case DccDataType.Word:
					return acxdisplaytype.ACX_DISPLAY_HEX;
				case DccDataType.DWord:
					return acxdisplaytype.ACX_DISPLAY_HEX;
				case DccDataType.Int:
					return acxdisplaytype.ACX_DISPLAY_DEC;
				case DccDataType.DInt:
					return acxdisplaytype.ACX_DISPLAY_DEC;
				case DccDataType.USInt:
					return acxdisplaytype.ACX_DISPLAY_DEC;
				case DccDataType.UInt:
					return acxdisplaytype.ACX_DISPLAY_DEC;
				case DccDataType.UDInt:
					return acxdisplaytype.ACX_DISPLAY_DEC;
				case DccDataType.Real:
					return acxdisplaytype.ACX_DISPLAY_DEC;
				case DccDataType.SDTime:
					return acxdisplaytype.ACX_DISPLAY_DEC;
				case DccDataType.StructAlarmId:
					return acxdisplaytype.ACX_DISPLAY_DEC;
				default:
					throw new ArgumentException("Invalid type for DCC!");
			}
		}

		/// <summary>
		/// Converts DccDataType to ACX acxdatatype.
		/// </summary>
		public static acxdatatype GetAcxDataType(this DccDataType dataType, bool convertBool = true)
		{
			switch (dataType)
			{
				case DccDataType.Bool:
					// Bool is carried as a 32-bit unsigned value unless convertBool is false.
					// ConvertFromSpareValue supplies the matching uint.
					return convertBool ? acxdatatype.ACX_DATA_UDINT : acxdatatype.ACX_DATA_BOOL;
				case DccDataType.Byte:
					return acxdatatype.ACX_DATA_USINT;
				case DccDataType.Word:
					return acxdatatype.ACX_DATA_UINT;
				case DccDataType.DWord:
					return acxdatatype.ACX_DATA_UDINT;
				case DccDataType.Int:
					return acxdatatype.ACX_DATA_INT;
				case DccDataType.DInt:
					return acxdatatype.ACX_DATA_DINT;
				case DccDataType.USInt:
					return acxdatatype.ACX_DATA_USINT;
				case DccDataType.UInt:
					return acxdatatype.ACX_DATA_UINT;
				case DccDataType.UDInt:
					return acxdatatype.ACX_DATA_UDINT;
				case DccDataType.Real:
					return acxdatatype.ACX_DATA_REAL;
				case DccDataType.SDTime:
					return acxdatatype.ACX_DATA_REAL;
				case DccDataType.StructAlarmId:
					return acxdatatype.ACX_DATA_UDINT;
				default:
					throw new ArgumentException("Invalid type for DCC!");
			}
		}

		/// <summary>
		/// This reverses GetAcxDataType but is not one-to-one. UDINT always gives UDInt (never
		/// Bool, DWord or StructAlarmId), USINT gives USInt rather than Byte, UINT gives UInt
		/// rather than Word, and REAL gives Real rather than SDTime. BOOL, SINT and any other value
		/// throw.
		/// </summary>
		public static DccDataType GetDccDataType(acxdatatype acxdatatype)
		{
			switch (acxdatatype)
			{
				case acxdatatype.ACX_DATA_INT:
					return DccDataType.Int;
				case acxdatatype.ACX_DATA_DINT:
					return DccDataType.DInt;
				case acxdatatype.ACX_DATA_USINT:
					return DccDataType.USInt;
				case acxdatatype.ACX_DATA_UINT:
					return DccDataType.UInt;
				case acxdatatype.ACX_DATA_UDINT:
					return DccDataType.UDInt;
				case acxdatatype.ACX_DATA_REAL:
					return DccDataType.Real;
				default:
					throw new ArgumentException($"Unknown acxdatatype: {acxdatatype}", nameof(acxdatatype));
			}
		}

		/// <summary>
		/// Check if a data type can be enumerated in bits.
		/// </summary>
		/// <param name="dccDataType">The data type to check.</param>
		/// <returns>True if the data type can be enumerated, else false.</returns>
		public static bool IsBitEnumerated(DccDataType dccDataType)
		{
			switch (dccDataType)
			{
				case DccDataType.Byte:
				case DccDataType.Word:
				case DccDataType.DWord:
					return true;

				default: return false;
			}
		}

		/// <summary>
		/// Return the decimal places of the ACX data type for a DCC data type.
		/// </summary>
		public static sbyte GetAcxDecimalPlaces(DccDataType dataType)
		{
			if (dataType == DccDataType.Real)
			{
				// Only Real gets three decimal places, and every other type gets none.
				return 3;
			}

			return 0;
		}

		/// <summary>
		/// Returns the smalest possible value of the data type. Returns null if unknown.
		/// </summary>
		public static object GetMinValue(this DccDataType dataType)
		{
			// Each case returns a different boxed type (bool, float, uint, byte, short, int,
			// ushort), so callers must compare against a value of the same type, such as one from
			// GetComparableValue. Real goes down to float.MinValue, and its maximum is
			// s_RealMaxValueForPD.
			switch (dataType)
			{
				case DccDataType.Bool:
					return false;
				case DccDataType.SDTime:
					return 0.0F;
				case DccDataType.StructAlarmId:
					// Alarm numbers run from 51050 to 51069, the span that
					// GetStructAlarmIdValue(uint) formats.
					return 51050u;
				case DccDataType.Byte:
					return byte.MinValue;
				case DccDataType.Int:
					return short.MinValue;
				case DccDataType.DInt:
					return int.MinValue;
				case DccDataType.Real:
					return float.MinValue;
				case DccDataType.Word:
					return ushort.MinValue;
				case DccDataType.DWord:
					return uint.MinValue;
				case DccDataType.USInt:
					return byte.MinValue;
				case DccDataType.UInt:
					return ushort.MinValue;
				case DccDataType.UDInt:
					return uint.MinValue;
			}

			return null;
		}

		/// <summary>
		/// Returns the biggest possible value of the data type. Returns null if unknown.
		/// </summary>
		public static object GetMaxValue(this DccDataType dataType)
		{
			switch (dataType)
			{
				case DccDataType.Bool:
					return true;
				case DccDataType.SDTime:
					return s_RealMaxValueForPD;
				case DccDataType.StructAlarmId:
					return 51069u;
				case DccDataType.Byte:
					return byte.MaxValue;
				case DccDataType.Int:
					return short.MaxValue;
				case DccDataType.DInt:
					return int.MaxValue;
				case DccDataType.Real:
					return s_RealMaxValueForPD;
				case DccDataType.Word:
					return ushort.MaxValue;
				case DccDataType.DWord:
					return uint.MaxValue;
				case DccDataType.USInt:
					return byte.MaxValue;
				case DccDataType.UInt:
					return ushort.MaxValue;
				case DccDataType.UDInt:
					return uint.MaxValue;
			}

			return null;
		}

		/// <summary>
		/// Convert a given value to a value with a useful full range for arithmetic operations to be used in plot diagrams.
		/// </summary>
		/// <param name="dccDataType">DCC data type that can be retrieved from the diver parameter by asking for the ACX data type.</param>
		/// <param name="value">Value to be converted.</param>
		/// <returns>Converted value.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "The argument is checked using Argument.VerifyNotNull(), but it is not visible for code analyzer.")]
		public static IComparable GetComparableAcxValue(acxdatatype dccDataType, object value)
		{
			ArgumentForSQ.VerifyNotNull(value, "value");

			// Strings are converted with the invariant culture. Values outside the target range
			// throw OverflowException, and ACX_DATA_UNKNOWN or any other value gives null.
			switch (dccDataType)
			{
				case acxdatatype.ACX_DATA_BOOL:
					return Convert.ToBoolean(value, s_DataStringCulture);
				case acxdatatype.ACX_DATA_REAL:
					return Convert.ToSingle(value, s_DataStringCulture);
				case acxdatatype.ACX_DATA_INT:
					return Convert.ToInt16(value, s_DataStringCulture);
				case acxdatatype.ACX_DATA_DINT:
					return Convert.ToInt32(value, s_DataStringCulture);
				case acxdatatype.ACX_DATA_SINT:
					return Convert.ToSByte(value, s_DataStringCulture);
				case acxdatatype.ACX_DATA_UINT:
					return Convert.ToUInt16(value, s_DataStringCulture);
				case acxdatatype.ACX_DATA_UDINT:
					return Convert.ToUInt32(value, s_DataStringCulture);
				case acxdatatype.ACX_DATA_USINT:
					return Convert.ToByte(value, s_DataStringCulture);

				/* flow to default */
				case acxdatatype.ACX_DATA_UNKNOWN:
				default:
					return null;
			}
		}

		/// <summary>
		/// Convert a given value to a value with a useful full range for arithmetic operations.
		/// </summary>
		/// <param name="dccDataType">DCC data type that can be retrieved from the diver parameter by asking for the ACX data type.</param>
		/// <param name="value">Value to be converted.</param>
		/// <returns>Converted value.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "The argument is checked using Argument.VerifyNotNull(), but it is not visible for code analyzer.")]
		public static IComparable GetComparableValue(DccDataType dccDataType, object value)
		{
			ArgumentForSQ.VerifyNotNull(value, "value");

			// The boxed result types match those of GetZeroValue, so CompareTo between them works.
			// Out-of-range input throws OverflowException, and Byte and USInt both give byte.
			switch (dccDataType)
			{
				case DccDataType.Bool:
					return Convert.ToBoolean(value, s_DataStringCulture);
				case DccDataType.Byte:
					return Convert.ToByte(value, s_DataStringCulture);
				case DccDataType.Word:
					return Convert.ToUInt16(value, s_DataStringCulture);
				case DccDataType.DWord:
					return Convert.ToUInt32(value, s_DataStringCulture);
				case DccDataType.Int:
					return Convert.ToInt16(value, s_DataStringCulture);
				case DccDataType.DInt:
					return Convert.ToInt32(value, s_DataStringCulture);
				case DccDataType.USInt:
					return Convert.ToByte(value, s_DataStringCulture);
				case DccDataType.UInt:
					return Convert.ToUInt16(value, s_DataStringCulture);
				case DccDataType.UDInt:
					return Convert.ToUInt32(value, s_DataStringCulture);
				case DccDataType.Real:
					return Convert.ToSingle(value, s_DataStringCulture);
				case DccDataType.SDTime:
					// The value goes through its string form so that an "ms" suffix and comma
					// decimals are accepted. A boxed float formatted by a culture with a decimal
					// comma, "1,5", still reads as 1.5.
					return GetSdTimeValue(value.ToString());
				case DccDataType.StructAlarmId:
					return Convert.ToUInt32(value, s_DataStringCulture);

				default:
					return null;
			}
		}

		/// <summary>
		/// Converts the string value read from CFC to a byte array
		/// </summary>
		/// <param name="dccDataType">Internal data type of Acx</param>
		/// <param name="value">Value read from Cfc in string format</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "The argument is checked using Argument.VerifyNotNull(), but it is not visible for the code analyzer.")]
		public static byte[] CfcStringToByteArray(DccDataType dccDataType, string value)
		{
			ArgumentForSQ.VerifyNotNull(value, "value");

			if (value.StartsWith("16#"))
			{
				// A "16#" prefix marks a hexadecimal literal. It is rewritten as a decimal string
				// before the type-specific parse, so "16#FF" becomes "255". The digits are read as
				// a 64-bit value, so "16#FFFF" for an Int gives 65535 and Int16.Parse throws
				// OverflowException rather than producing -1.
				value = Convert.ToString(Convert.ToInt64(value.Substring(3), 16));
			}

			byte[] rawDate;
			// The integer cases parse with the current culture, and only Real uses
			// s_DataStringCulture. The bytes are in machine byte order, and an unmapped type gives
			// null.
			switch (dccDataType)
			{
				case DccDataType.Bool:
					// Only the exact text "1" gives true, which matches the "1"/"0" that
					// GetCFCStringStorageFormat writes for bool. Text such as "true" gives false.
					rawDate = BitConverter.GetBytes(value == "1");
					break;
				case DccDataType.Byte:
					// Byte and USInt are widened to short, so the result is two bytes long rather
					// than one.
					rawDate = BitConverter.GetBytes((short)Byte.Parse(value));
					break;
				case DccDataType.Word:
					rawDate = BitConverter.GetBytes(UInt16.Parse(value));
					break;
				case DccDataType.DWord:
					rawDate = BitConverter.GetBytes(UInt32.Parse(value));
					break;
				case DccDataType.Int:
					rawDate = BitConverter.GetBytes(Int16.Parse(value));
					break;
				case DccDataType.DInt:
					rawDate = BitConverter.GetBytes(Int32.Parse(value));
					break;
				case DccDataType.USInt:
					rawDate = BitConverter.GetBytes((short)Byte.Parse(value));
					break;
				case DccDataType.UInt:
					rawDate = BitConverter.GetBytes(UInt16.Parse(value));
					break;
				case DccDataType.UDInt:
					rawDate = BitConverter.GetBytes(UInt32.Parse(value));
					break;
				case DccDataType.Real:
					rawDate = BitConverter.GetBytes(Single.Parse(value, s_DataStringCulture));
					break;
				case DccDataType.SDTime:
					rawDate = BitConverter.GetBytes(GetSdTimeValue(value));
					break;
				case DccDataType.StructAlarmId:
					rawDate = BitConverter.GetBytes(GetStructAlarmIdValue(value));
					break;
				default:
					rawDate = null;
					break;
			}

			return rawDate;
		}

		/// <summary>
		/// Converts the byte array value to the good CfcType
		/// </summary>
		/// <param name="dccDataType">Internal data type of Acx</param>
		/// <param name="value">Value read from Cfc in string format</param>
		/// <returns>Options.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "The argument is checked using Argument.VerifyNotNull(), but it is not visible for the code analyzer.")]
		public static object InterpretBytesAsGivenType(DccDataType dccDataType, byte[] value)
		{
			ArgumentForSQ.VerifyNotNull(value, "value");

			// Values are read from offset 0 in machine byte order, and an array shorter than the
			// type's size throws.
			switch (dccDataType)
			{
				case DccDataType.Bool:
					return BitConverter.ToBoolean(value, 0);
				case DccDataType.Byte:
					// Only the first byte is read. This matches the two-byte short that
					// CfcStringToByteArray writes for Byte and USInt on a little-endian machine:
					// 200 is stored as C8 00 and read back as 200.
					return value[0];
				case DccDataType.Word:
					return BitConverter.ToUInt16(value, 0);
				case DccDataType.DWord:
					return BitConverter.ToUInt32(value, 0);
				case DccDataType.Int:
					return BitConverter.ToInt16(value, 0);
				case DccDataType.DInt:
					return BitConverter.ToInt32(value, 0);
				case DccDataType.USInt:
					return value[0];
				case DccDataType.UInt:
					return BitConverter.ToUInt16(value, 0);
				case DccDataType.UDInt:
					return BitConverter.ToUInt32(value, 0);
				case DccDataType.Real:
					return BitConverter.ToSingle(value, 0);
				case DccDataType.SDTime:
					return BitConverter.ToSingle(value, 0);
				case DccDataType.StructAlarmId:
					return BitConverter.ToUInt32(value, 0);

				default:
					return null;
			}
		}

		public static IComparable GetZeroValue(DccDataType dccDataType)
		{
			// Each boxed type matches the one GetComparableValue returns for the same data type.
			// The StructAlarmId zero lies below the alarm range of 51050 to 51069.
			switch (dccDataType)
			{
				case DccDataType.Bool:
					return false;
				case DccDataType.Byte:
					return (byte)0;
				case DccDataType.Word:
					return (ushort)0;
				case DccDataType.DWord:
					return (uint)0;
				case DccDataType.Int:
					return (short)0;
				case DccDataType.DInt:
					return 0;
				case DccDataType.USInt:
					return (byte)0;
				case DccDataType.UInt:
					return (ushort)0;
				case DccDataType.UDInt:
					return (uint)0;
				case DccDataType.Real:
					return (float)0;
				case DccDataType.SDTime:
					return (float)0;
				case DccDataType.StructAlarmId:
					return (uint)0;

				default:
					return null;
			}
		}

		public static Type GetUnderlyingType(DccDataType dccDataType)
		{
			switch (dccDataType)
			{
				case DccDataType.Bool:
					return typeof(Boolean);
				case DccDataType.Byte:
					return typeof(Byte);
				case DccDataType.Word:
					return typeof(UInt16);
				case DccDataType.DWord:
					return typeof(UInt32);
				case DccDataType.Int:
					return typeof(Int16);
				case DccDataType.DInt:
					return typeof(Int32);
				case DccDataType.USInt:
					return typeof(Byte);
				case DccDataType.UInt:
					return typeof(UInt16);
				case DccDataType.UDInt:
					return typeof(UInt32);
				case DccDataType.Real:
					return typeof(float);
				case DccDataType.SDTime:
					return typeof(float);
				case DccDataType.StructAlarmId:
					// StructAlarmId maps to string here, although GetComparableValue and
					// InterpretBytesAsGivenType give uint for it.
					return typeof(string);

				default:
					return null;
			}
		}

		/// <summary>
		/// Only the integer types that GetUnderlyingType returns count, so SByte, Int64 and UInt64
		/// are reported as non-integer.
		/// </summary>
		public static bool IsIntegerType(System.Type type)
		{
			ArgumentForSQ.VerifyNotNull(type, "type");

			return (type.Equals(typeof(Byte)) || type.Equals(typeof(UInt16)) || type.Equals(typeof(UInt32)) || type.Equals(typeof(Int16)) || type.Equals(typeof(Int32)));
		}

		public static string GetSdTimeCfcString(float value)
		{
			// 1.5f gives "1.5ms", which GetSdTimeValue reads back as 1.5.
			return value.ToString(s_DataStringCulture) + @"ms";
		}

		/// <summary>
		/// Converts the given object instance into an invariant culture compatible string format.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "The argument is checked using Argument.VerifyNotNull(), but it is not visible for code analyzer.")]
		public static string ConvertToInvariantFormat(object value, bool useNativeRealMax = false)
		{
			ArgumentForSQ.VerifyNotNull(value, "value");

			// By default the slightly smaller CFC limit is used, so float.MaxValue (3.4028235E+38)
			// is written as 3.402823E+38. useNativeRealMax keeps the full float range.
			var realMaxValue = useNativeRealMax ? s_RealMaxValueForPD : s_RealMaxValueForCFC;

			string returnValue;
			if (value is double)
			{
				// G7 keeps seven significant digits, so 1234567.89 becomes "1234568".
				returnValue = ((double)value).ToString("G7", s_DataStringCulture.NumberFormat);
			}
			else if (value is float)
			{
				var absValue = Math.Abs((float)value);
				// Nonzero magnitudes below the smallest normal single are raised to plus or minus
				// s_RealEpsilon, and zero stays zero. absValue is taken before either adjustment,
				// so both checks test the original value.
				if ((absValue > 0) && (absValue < s_RealEpsilon))
				{
					value = ((float)value > 0.0F) ? s_RealEpsilon : -s_RealEpsilon;
				}

				// Values beyond the limit, including infinities, are clamped to plus or minus
				// realMaxValue. NaN fails every comparison and is written as "NaN".
				if (absValue > realMaxValue)
				{
					value = ((float)value > 0.0F) ? realMaxValue : -realMaxValue;
				}

				// "R" writes a string that parses back to the same float.
				returnValue = ((float)value).ToString("R", s_DataStringCulture.NumberFormat);
			}
			else
			{
				returnValue = value.ToString();
			}

			return returnValue;
		}

		public static string GetCFCStringStorageFormat(this object value)
		{
			ArgumentForSQ.VerifyNotNull(value, "value");

			if (value is bool)
			{
				bool boolValue = (bool)value;
				// "1"/"0" is the form CfcStringToByteArray reads back for Bool.
				return boolValue ? "1" : "0";
			}

			return ConvertToInvariantFormat(value);
		}

		/// <summary>
		/// Converts DccDataTypes that are currently not supported by the function chart's ProcessValue
		/// to their string representation.
		/// </summary>
		public static string GetCFCStringStorageFormat(object value, DccDataType dccDataType)
		{
			ArgumentForSQ.VerifyNotNull(value, "value");

			var stringValue = value as string;
			// Strings are returned unchanged, without being checked against dccDataType.
			if (stringValue != null)
			{
				return stringValue;
			}

			if (dccDataType == DccDataType.StructAlarmId)
			{
				// A uint is written in alarm text form, and other non-string values fall back to
				// ToString.
				if (value is uint)
				{
					var uvalue = (uint)value;
					return GetStructAlarmIdValue(uvalue);
				}

				return value.ToString();
			}

			if (dccDataType == DccDataType.SDTime)
			{
				// The value must be a boxed float, and any other type throws InvalidCastException
				// on unboxing.
				return GetSdTimeCfcString((float)value);
			}

			return GetCFCStringStorageFormat(value);
		}

		/// <summary>
		/// Converts SDTime specific string representation ("1,22ms")into an according float value.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "The argument is checked using Argument.VerifyNotNull(), but it is not visible for code analyzer.")]
		public static float GetSdTimeValue(string value)
		{
			// A comma is accepted as decimal separator and "ms" is stripped, so "1,22ms" gives
			// 1.22. Because every comma becomes a point, a grouped value such as "1,000.5" does
			// not parse.
			ArgumentForSQ.VerifyNotNull(value, "value");

			return Convert.ToSingle(value.Replace(",", ".").Replace("ms", ""), s_DataStringCulture.NumberFormat);
		}

		/// <summary>
		/// Every "F" and "A" is removed (case-sensitive) before parsing, so "F51055" gives 51055
		/// and "A51060" gives 51060. No range check is made, so "F1" gives 1, and lower-case
		/// prefixes throw FormatException.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "The argument is checked using Argument.VerifyNotNull(), but it is not visible for code analyzer.")]
		public static uint GetStructAlarmIdValue(string value)
		{
			ArgumentForSQ.VerifyNotNull(value, "value");

			uint number = Convert.ToUInt32(value.Replace(@"F", "").Replace(@"A", ""), s_DataStringCulture.NumberFormat);

			return number;
		}

		/// <summary>
		/// Numbers 51050 to 51059 get an "F" prefix and 51060 to 51069 an "A" prefix, so 51063
		/// gives "A51063". Any other number, including the zero from GetZeroValue, is written as
		/// "F51050".
		/// </summary>
		public static string GetStructAlarmIdValue(uint number)
		{
			string value = "F" + 51050u.ToString();
			if ((51050u <= number) && (number <= 51059u))
			{
				value = "F" + number.ToString();
			}
			else if ((51059u < number) && (number <= 51069u))
			{
				value = "A" + number.ToString();
			}

			return value;
		}

		/// <summary>
		/// Parsing uses the current culture, unlike the other methods, which use
		/// s_DataStringCulture. The result is null when parsing fails or the value is out of range,
		/// and for BOOL or any unlisted selector.
		/// </summary>
		public static System.ValueType ConvertToValueType(acxdatatype selector, string value)
		{
			switch (selector)
			{
				case acxdatatype.ACX_DATA_USINT:
					byte uByte;
					if (!byte.TryParse(value, out uByte))
					{
						return null;
					}

					return uByte;

				case acxdatatype.ACX_DATA_UINT:
					UInt16 uuInt16;
					if (!UInt16.TryParse(value, out uuInt16))
					{
						return null;
					}

					return uuInt16;

				case acxdatatype.ACX_DATA_UDINT:
					uint uInt32;
					if (!uint.TryParse(value, out uInt32))
					{
						return null;
					}

					return uInt32;

				case acxdatatype.ACX_DATA_SINT:
					sbyte sByte;
					if (!sbyte.TryParse(value, out sByte))
					{
						return null;
					}

					return sByte;

				case acxdatatype.ACX_DATA_INT:
					Int16 iInt16;
					if (!Int16.TryParse(value, out iInt16))
					{
						return null;
					}

					return iInt16;

				case acxdatatype.ACX_DATA_DINT:
					int iInt32;
					if (!Int32.TryParse(value, out iInt32))
					{
						return null;
					}

					return iInt32;

				case acxdatatype.ACX_DATA_REAL:
					float fValue;
					if (!float.TryParse(value, out fValue))
					{
						return null;
					}

					return fValue;
			}

			return null;
		}

		/// <summary>
		/// Converts a spare value to the type of the associated pin; Bool pins get a UInt32 value.
		/// </summary>
		/// <param name="associatedPinDataType"></param>
		/// <param name="sinkValue"></param>
		/// <returns></returns>
		public static object ConvertFromSpareValue(DccDataType associatedPinDataType, object sinkValue)
		{
			// Bool pins carry a uint, matching the default Bool-to-UDINT mapping in
			// GetAcxDataType. true gives 1, false gives 0, and Convert.ToUInt32 on null gives 0.
			if (associatedPinDataType == DccDataType.Bool)
			{
				return Convert.ToUInt32(sinkValue);
			}

			return DataTypeHelper.GetComparableValue(associatedPinDataType, sinkValue);
		}
	}
}
