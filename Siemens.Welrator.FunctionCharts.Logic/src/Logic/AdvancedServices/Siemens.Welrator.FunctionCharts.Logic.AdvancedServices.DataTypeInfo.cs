using System;
using System.Collections.Generic;
using System.Collections;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
	/// <summary>
	/// Provides static methods for evaluation of IEC types.
	/// </summary>
	public static class DataTypeInfo
	{
    /// <summary>
    /// Returns a normalized string name for the type given.
    /// </summary>
    /// <param name="dataType">The type. Generic types are NOT allowed. Examine() should be performed first for this case.</param>
    /// <returns>A normalized string name.</returns>
    public static string GetName(object dataType)
    {
      return TypeDef.GetName(dataType);
    }

		/// <summary>
		/// Returns a normalized string name for the type given.
		/// </summary>
		/// <param name="dataType">The type. Generic types are NOT allowed. Examine() should be performed first for this case.</param>
		/// <returns>A normalized string name.</returns>
		public static string GetName(IecDataType dataType)
		{
			return TypeDef.GetName(dataType);
		}

		/// <summary>
		/// Returns a normalized string name for the type info given.
		/// </summary>
		/// <param name="typeInfo">The type info. The type can be generic. Aspects will be ignored.</param>
		/// <returns>A normalized string name.</returns>
		public static string GetName(IIecTypeInfo typeInfo)
		{
			// This overload uses all aspects except unavailable ones, unlike the two-argument
			// Compare.
			return TypeDef.GetName(typeInfo, TypeInfoAspects.AllExceptUnavailable);
		}

        /// <summary>
        /// Returns a normalized string name for the type info given.
        /// </summary>
        /// <param name="typeInfo">The type info. The type can be generic.</param>
        /// <param name="aspects">Considered aspects.</param>
        /// <returns>A normalized string name.</returns>
        public static string GetName(IIecTypeInfo typeInfo, TypeInfoAspects aspects)
		{
			return TypeDef.GetName(typeInfo, aspects);
		}

		/// <summary>
		/// Examines the data type.
		/// </summary>
		/// <param name="dataType">The data type to examine.</param>
		/// <returns>The data type flags.</returns>
		public static IecDataTypeFlags Examine(IecDataType dataType)
		{
			// No validity check is made here. Flags are returned for whatever Lookup yields.
			TypeDef dataTypeDef = TypeDef.Lookup(dataType);

			return dataTypeDef.Flags;
		}

		/// <summary>
		/// Returns true if the given data type is valid (not undefined or anything like that).
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>True, if data type is valid</returns>
		public static bool IsValid(IecDataType dataType)
		{
			return TypeDef.Lookup(dataType).IsValid;
		}

		/// <summary>
		/// Returns true if the given (valid) data type is generic. Returns false for custom data types.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>True, if data type is generic.</returns>
		public static bool IsGeneric(IecDataType dataType)
		{
			return TypeDef.Lookup(dataType).IsGeneric;			
		}

		/// <summary>
		/// Returns true if the given (valid) data type is parameterizable.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>True, if data type is parameterizable.</returns>
		public static bool IsParameterizable(IecDataType dataType)
		{
			return TypeDef.Lookup(dataType).IsParameterizable;
		}

		/// <summary>
		/// Returns true if the given (valid) data type is structured.
		/// hint: structured types have members with unique member names
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>True, if data type is structured.</returns>
		public static bool IsStructured(IecDataType dataType)
		{
			return TypeDef.IsStructured(dataType);
		}

		/// <summary>
		/// Returns true if the given type has a value part. Calling GetValue(IIecValue) do not raise an exception. Custom types return false.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>True, if data type has value.</returns>
		public static bool HasValue(this IecDataType dataType)
		{
			return TypeDef.HasValue(dataType);
		}

		/// <summary>
		/// Returns true if the given type has a time unit part. Calling GetTimeUnit(IIecValue) do not raise an exception. Custom types return false.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns>True, if data type has unit.</returns>
		public static bool HasUnit(IecDataType dataType)
		{
			return TypeDef.HasUnit(dataType);
		}

		/// <summary>
		/// Compares two iec type infos.
		/// </summary>
		/// <param name="typeInfo1">The ITypeInfo to compare. The type can be generic. Subranges will be ignored.</param>
		/// <param name="typeInfo2">The ITypeInfo to compare. The type can be generic. Subranges will be ignored.</param>
		/// <returns>True, if both types are equal. Note that name of custom types are also considered.</returns>
		public static bool Compare(IIecTypeInfo typeInfo1, IIecTypeInfo typeInfo2)
		{
      // Only the type itself is compared. Use the aspects overload to compare more.
      return TypeDef.Compare(typeInfo1, typeInfo2, TypeInfoAspects.TypeOnly);
		}

		/// <summary>
		/// Compares two iec type infos.
		/// </summary>
		/// <param name="typeInfo1">The ITypeInfo to compare. The type can be generic.</param>
		/// <param name="typeInfo2">The ITypeInfo to compare. The type can be generic.</param>
		/// <param name="aspects">Considered aspects.</param>
		/// <returns>True, if both types are equal. Note that name of custom types are also considered.</returns>
		public static bool Compare(IIecTypeInfo typeInfo1, IIecTypeInfo typeInfo2, TypeInfoAspects aspects)
		{
			return TypeDef.Compare(typeInfo1, typeInfo2, aspects);
		}

		/// <summary>
		/// Returns a copy of the given IEC type info.
		/// </summary>
		/// <param name="source">Source type info.</param>
		/// <returns>Copy of the source type info.</returns>
		public static IIecTypeInfo Copy(IIecTypeInfo source)
		{
			return TypeDef.Copy(source);
		}

		/// <summary>
		/// Returns the type info defined by the name.
		/// </summary>
		/// <param name="name">The name (will be normalized, capital case insensitive).</param>
		/// <returns>The parsed type info together with the parse result.</returns>
		public static IEsResult<IIecTypeInfo> ParseName(string name)
		{
			IIecTypeInfo typeInfo;
			// The type info is wrapped with the parse result even on failure, so callers must
			// check the result before using the value.
			IEsResult result = TypeDef.ParseName(name, out typeInfo);

			return new EsResult<IIecTypeInfo>(typeInfo, result);
		}

		/// <summary>
		/// Returns the internal representation of the given string value.
		/// </summary>
		/// <param name="dataType">Data type.</param>
		/// <param name="bounds">[-1..-1] = unbounded [bi..bo] = bound [-1,bo] empty and index ignored (e.g. TIME or DINT like types)</param>
		/// <param name="subrange">Only enumeration support yet</param>
		/// <param name="strict">Enables strict parse, means no extension types</param>
		/// <returns>Return value is directly used for Add() call in IValue</returns>
        public static IEsResult<object> ParseValue(IecDataType dataType, string valueString,
			IList<int> bounds, IList<string> subrange, bool strict)
		{
			TypeDef def = TypeDef.Lookup(dataType);

			// Invalid types are rejected before parsing. The result carries a null value and the
			// type's name as its argument.
			if (!def.IsValid)
			{
				return new EsResult<object>(null, new EsResult(ResultCode.InvalidDataType, new object[] { dataType.ToString() }));
			}

			object result;
			// The parsed object is returned together with the parse result, whether or not parsing
			// succeeded.
			IEsResult esResult = def.ParseValue(valueString, bounds, subrange, strict, out result);
			return new EsResult<object>(result, esResult);
		}

		/// <summary>
		/// Returns the string representation of the given IEC value.
		/// </summary>
		/// <param name="dataType">Data type.</param>
		/// <param name="value">Value. (not null!)</param>
		/// <returns>The string value</returns>
		public static string FormatValue(IecDataType dataType, object value)
		{
			// No validity check is made here. value must not be null.
			TypeDef typeDef = TypeDef.Lookup(dataType);

			return typeDef.FormatValue(value);
		}

		/// <summary>
		/// Returns a normalized string value. (also called canonical)
		/// </summary>
		/// <param name="dataType">Data type.</param>
		/// <param name="input">The string value, can be formatted on errors, may stay unchanged on all other cases.</param>
		/// <param name="bounds">[-1..-1] = unbounded,  [bi..bo] = bounded, [-1,bo] empty but index ignored (TIME like data types)</param>
		/// <param name="subrange">Only enumeration support yet</param>
		/// <returns>IErrorResult error or result</returns>
		public static IEsResult<string> NormalizeValue(IecDataType dataType, string input,
			IList<int> bounds, IList<string> subrange)
		{
			TypeDef typeDef = TypeDef.Lookup(dataType);
			// Invalid types yield a null string together with an InvalidDataType result.
			if (!typeDef.IsValid)
			{
				return new EsResult<string>(null, new EsResult(ResultCode.InvalidDataType, new object[] { dataType.ToString() }));
			}

			string result;
			IEsResult esResult = typeDef.NormalizeValue(input, bounds, subrange, out result);
			return new EsResult<string>(result, esResult);
		}

		#region Advanced Functions
		/// <summary>
		/// Returns true if the dataType parameter is compatible to the genericDataType parameter.
		/// </summary>
		public static bool IsCompatible(IecDataType dataType, IecDataType genericDataType)
		{
			TypeDef typeDef = TypeDef.Lookup(dataType);

			// An invalid data type is never compatible with anything.
			if (!typeDef.IsValid)
			{
				return false;
			}
			else
			{
				return typeDef.IsCompatible(genericDataType);
			}
		}

		/// <summary>
		/// Returns the highest common base type for two given data types given by the type classification, an IecDataType
		/// is only a type classification and not an instance of a type.
		/// </summary>
		/// <param name="dataType1">First data type.</param>
		/// <param name="dataType2">Second data type.</param>
		/// <returns>The 'highest' IecDataType common class.</returns>
		public static IecDataType GetCommonBaseType(IecDataType dataType1, IecDataType dataType2)
		{
			// Climbs dataType2's generic classes until dataType1 is compatible, and returns the
			// first match. Example: if dataType1 is compatible with dataType2, dataType2 is
			// returned unchanged. Otherwise dataType2's generic class is tried, then that class's
			// generic class, and so on.
			if (IsCompatible(dataType1, dataType2))
			{
				return dataType2;
			}
			else
			{
				// The second type is looked up here. Its generic class is the next candidate.
				TypeDef typeDef1 = TypeDef.Lookup(dataType2);
				IecDataType genericClass = typeDef1.GenericClass;

				// None ends the climb, which bounds the recursion by the length of the generic
				// class chain.
				if (genericClass != IecDataType.None)
				{
					return GetCommonBaseType(dataType1, genericClass);
				}

				return IecDataType.None;
			}
		}
		#endregion
	}
}
