using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Provides functions for converting and formatting values.
	/// </summary>
	internal static class ValueFormatter
	{
		public const string InvalidValueString = "#?";

		/// <summary>
		/// A fresh NumberFormatInfo has culture-independent defaults, so '.' is always the decimal
		/// separator. Only the infinity and NaN symbols are replaced.
		/// </summary>
		private static readonly IFormatProvider s_RealFormatInfo =
			new NumberFormatInfo
			{
				PositiveInfinitySymbol = "#+INF",
				NegativeInfinitySymbol = "#-INF",
				NaNSymbol = "#NaN"
			};

		/// <summary>
		/// FormatReal switches from g7 to g9 below this magnitude, and FormatLReal from g15 to g17
		/// outside the range between the two LReal limits.
		/// </summary>
		private const float Real_CloseToEpsilon = 1.1754949e-38F;
		private const double LReal_CloseToEpsilon = 2.2250738585073e-308;
		private const double LReal_CloseToMax = 9.550244778956043E307;

		/// <summary>
		/// Converts a value from one type to another.
		/// </summary>
		/// <param name="oldDataType">Old data type</param>
		/// <param name="oldValue">Old (string) value.</param>
		/// <param name="newDataType">New data type</param>
		/// <param name="newBounds">New bounds</param>
		/// <param name="newSubrange">New subrange</param>
		public static string ConvertValue(IecDataType oldDataType, string oldValue, IecDataType newDataType, IList<int> newBounds, IList<string> newSubrange)
		{
			TypeDef oldDef = TypeDef.Lookup(oldDataType);
			TypeDef newDef = TypeDef.Lookup(newDataType);

			// A null result means the value cannot be converted.
			if(oldValue == null || !oldDef.IsValid || !newDef.IsValid)
				return null;

			// A generic target type has no concrete literal form.
			if(newDef.IsGeneric)
				return null;

			// A generic source skips the class check, so it may convert into any non-generic type.
			if(!oldDef.IsGeneric)
			{
				IecDataType oldClass = GetConversionClass(oldDef);
				IecDataType newClass = GetConversionClass(newDef);
				if(oldClass != newClass)
					return null;
			}

			string s;
			// The result is the normalized text that NormalizeValue writes to s.
			newDef.NormalizeValue(oldValue, newBounds, newSubrange, out s);

			return s;
		}

		public static IEsResult ConvertDisplayValue(IDomainObject expression, bool iecToDisplay, ref string value)
		{
			// A null or empty value is left unchanged and the method returns null.
			if(!String.IsNullOrEmpty(value))
			{
				IDomainObject parentPouElement = expression;
				var typeInfo = Tools.GetService<IIecTypeInfo>(parentPouElement);
				if(typeInfo != null && typeInfo.DisplayName != null)
				{
					var target = Tools.GetService<TargetSystem>(parentPouElement);
					if (target != null)
					{
						string newValue;
						IEsResult convertResult = iecToDisplay
							? target.ConvertIecToDisplayValue(typeInfo, value, out newValue)
							: target.ConvertDisplayToIecValue(typeInfo, value, out newValue);

						// The value is replaced only on an OK result with non-null text, but the
						// result is returned in every case.
						if (EsResultHelper.IsNotNullAndOK(convertResult) && newValue != null)
						{
							value = newValue;
						}

						return convertResult;
					}
				}
			}
			return null;
		}

		public static IEsResult PreformatValue(IecDataType dataType, IDomainObject expression, ref string value)
		{
			// Only TOD and DT values are converted from display to IEC form.
			if(RequiresPreformat(dataType))
			{
				var typeInfo = Tools.GetService<IIecTypeInfo>(expression);
				var target = Tools.GetService<TargetSystem>(expression);
				if (typeInfo != null && target != null)
				{
					string newValue;
					var esResult = target.ConvertDisplayToIecValue(typeInfo, value, out newValue);
					if (EsResultHelper.IsNotNullAndOK(esResult) && newValue != null)
					{
						value = newValue;
					}
					return esResult;
				}
			}
			return null;
		}

		public static void ConvertResultValues(IDomainObject expression, IEsResult result)
		{
			var esResult = result as EsResult;
			// Only boundary violations with exactly two parameters are handled. Each non-null
			// parameter is rewritten in place as display text.
			if (esResult != null && esResult.Code == (int) ResultCode.BOUNDARY_VIOLATION_1008 && esResult.Parameters != null && esResult.Parameters.Length == 2)
			{
				for(int i = 0; i < 2; i++)
				{
					if (esResult.Parameters[i] != null)
					{
						string value = esResult.Parameters[i].ToString();
						ConvertDisplayValue(expression, true /*iecToDisplay*/, ref value);
						esResult.Parameters[i] = value;
					}
				}
			}
		}

		public static string FormatReal(float value)
		{
			float magnitude = Math.Abs(value);
			// In general, we use 7 significant digits, since values with more
			// significant digits sometimes cause trouble in the code generator.
			// However, when the magnitude of the value is extremely small, we need more
			// precision to avoid changes after code generation.
			string format = (magnitude < Real_CloseToEpsilon) ? "g9" : "g7";
			string formattedValue = value.ToString(format, s_RealFormatInfo);

			return ApplyDecimalPoint(formattedValue);
		}

		public static string FormatLReal(double value)
		{
			double magnitude = Math.Abs(value);
			// In general, we use 15 significant digits, since values with more
			// significant digits sometimes cause trouble in the code generator.
			// However, when the magnitude of the value is extremely small or large, we need
			// more to avoid changes after code generation.
			string format = (magnitude < LReal_CloseToEpsilon || magnitude > LReal_CloseToMax)
				? "g17" : "g15";
			string formattedValue = value.ToString(format, s_RealFormatInfo);

			return ApplyDecimalPoint(formattedValue);
		}

		public static string FormatString(string value, bool wide)
		{
			// The 2 covers the delimiters; the rest is headroom for escape sequences.
			var sb = new StringBuilder(value.Length + 2 + 14); // overestimate
			char delim = wide ? '"' : '\'';

			sb.Append(delim);
			foreach(char c in value)
				AppendChar(sb, c, delim, wide);

			sb.Append(delim);

			return sb.ToString();
		}

		public static string FormatChar(char value, bool wide)
		{
			return FormatString(new string(value, 1), wide);
		}

		/// <summary>
		/// Returns the basic type that can be converted from or converted to the specified type.
		/// </summary>
		private static IecDataType GetConversionClass(TypeDef typeDef)
		{
			switch(typeDef.GenericClass)
			{
			case IecDataType.TypeBool:
			case IecDataType.TypeInt:
			case IecDataType.TypeUInt:
			case IecDataType.TypeReal:
			case IecDataType.TypeLReal:
			case IecDataType.TypeString:
				return typeDef.GenericClass;
			case IecDataType.GenericAny_Atom:
				// ANY_Atom itself converts to and from every class. Its other members map to UInt,
				// so TIME and WORD convert into each other.
				return (typeDef.Code == IecDataType.GenericClass) // ANY_Atom
					? IecDataType.GenericClass // (means any class, so all others can convert to/from ANY_Atom)
					: IecDataType.TypeUInt; // special case for casting between TIME and WORD
			default:
				return typeDef.Code;
			}
		}
		private static bool RequiresPreformat(IecDataType dataType)
		{
			return dataType == IecDataType.TypeTOD || dataType == IecDataType.TypeDT;
		}

		private static string ApplyDecimalPoint(string formattedValue)
		{
			// Add trailing '.0' if it is missing. This happens if the mantissa
			// is a whole number (or infinity or NaN), before the exponent.
			if (formattedValue.IndexOf('.') < 0)
			{
				// Only for values that don't include an explicit exponent
				int i = formattedValue.IndexOf('e');
				if(i < 0)
					i = formattedValue.Length;

				// For example "5" becomes "5.0" and "-0" becomes "-0.0". "#+INF" and "#NaN" do not
				// end in a digit and stay unchanged.
				if (i > 0 && InputScanner.IsDigit(formattedValue[i-1]))
				{
					formattedValue = formattedValue.Insert(i, ".0");
				}
			}
			return formattedValue;
		}

		private static void AppendChar(StringBuilder sb, char c, char delim, bool wide)
		{
			switch(c)
			{
			case '\t':
				sb.Append('$');
				sb.Append('T');
				break;
			case '\n':
				sb.Append('$');
				sb.Append('L');
				break;
			case '\f':
				sb.Append('$');
				sb.Append('P');
				break;
			case '\r':
				sb.Append('$');
				sb.Append('R');
				break;
			case '$':
				sb.Append('$');
				sb.Append('$');
				break;
			default:
				// Only the active delimiter is escaped, so the other quote character is written
				// literally.
				if(c == delim)
				{
					sb.Append('$');
					sb.Append(delim);
				}
				else if(c < ' ' || (c >= 0x7F && c <= 0x9F) || c == 0xFF || c >= 0xD7FF)
				{
					sb.Append('$');
					sb.Append(((ushort)c).ToString(wide ? "X4" : "X2", CultureInfo.InvariantCulture));
				}
				else
				{
					sb.Append(c);
				}
				break;
			}
		}
	}
}
