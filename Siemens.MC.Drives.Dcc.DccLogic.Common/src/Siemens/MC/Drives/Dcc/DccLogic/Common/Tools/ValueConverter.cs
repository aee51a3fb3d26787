using System;

using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Tools
{
    /// <summary>
    ///  For converting the value from/to string to/from object.
    /// </summary>
    public class ValueConverter
    {
        /// <summary>
        /// Kept so the instance overload does not need the context passed on every call.
        /// </summary>
        private readonly IWorkingContext m_WorkingContext;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workingContext">working context</param>
        public ValueConverter(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
        }

        /// <summary>
        /// Convert string value to object using the CFC data type tools
        /// (see <see cref="IDataTypeTools.ValueToObject"/>).
        /// </summary>
        /// <param name="workingContext">working context</param>
        /// <param name="iecTypeInfo">the type of the member</param>
        /// <param name="stringValue">value to convert</param>
        /// <param name="objectValue">converted value</param>
        /// <returns>success state of the conversion</returns>
        public static IEsResult ConvertFromString(IWorkingContext workingContext, IIecTypeInfo iecTypeInfo, string stringValue, out Object objectValue)
        {
            // objectValue is taken from the result even when conversion fails, so callers must
            // check the returned result before using the value.
            IEsResult<Object> result = Utilities.LoadCfcDataTypeTools(workingContext).ValueToObject(iecTypeInfo, stringValue);
            objectValue = result.ReturnValue;
            return result;
        }

        /// <summary>
        /// Convert string value to object.<br/>
        /// See also <see cref="ConvertFromString(IWorkingContext, IIecTypeInfo, string, out object)"/>.
        /// </summary>
        /// <param name="iecTypeInfo">the type of the member</param>
        /// <param name="stringValue">value to convert</param>
        /// <param name="objectValue">converted value</param>
        /// <returns>success state of the conversion</returns>
        public IEsResult ConvertFromString(IIecTypeInfo iecTypeInfo, string stringValue, out Object objectValue)
        {
            return ConvertFromString(m_WorkingContext, iecTypeInfo, stringValue, out objectValue);
        }


        /// <summary>
        /// This method is converting the object to string with the CFC logic.
        /// <br/>
        /// Special cases:
        /// <list type="bullet">
        /// <item>float values are normalized through their CFC representation</item>
        /// <item>hex format for bitfields</item>
        /// </list>
        /// </summary>
        /// <param name="dccDataType">data type</param>
        /// <param name="value">object to convert</param>
        /// <param name="iecTypeInfo">IEC type info</param>
        /// <param name="workingContext">working context</param>
        /// <returns>converted string</returns>
        public static string ConvertToString(
            DccDataType dccDataType,
            Object value,
            IIecTypeInfo iecTypeInfo,
            IWorkingContext workingContext)
        {
            ArgumentForSQ.VerifyNotNull(value, "value");
            ArgumentForSQ.VerifyNotNull(iecTypeInfo, "iecTypeInfo");

            String retValue;
            // Floats are first round-tripped through their CFC text form, so the text produced
            // matches what the chart system would store rather than the full CLR precision.
            if (value is float)
            {
                IDataTypeTools dataTypeTools = Utilities.LoadCfcDataTypeTools(workingContext);
                // If the CFC tools cannot be loaded, the float is formatted as it is, without the
                // round trip.
                if (dataTypeTools != null)
                {
                    String temp = dataTypeTools.ValueToString(iecTypeInfo.DataType, value);
                    value = dataTypeTools.ValueToObject(iecTypeInfo, temp).ReturnValue;
                }

                // Formatted in the invariant format so the text does not depend on the current
                // culture.
                retValue = DataTypeHelper.ConvertToInvariantFormat(value, false);
            }
            else if (value is double)
            {
                retValue = DataTypeHelper.ConvertToInvariantFormat(value, false);
            }
            else if ((dccDataType == DccDataType.UInt8) && (value is byte))
            {
                byte toShow = (byte)value;
                retValue = "16#" + toShow.ToString("x2").ToUpper(DccConstants.DccCultureInfo);
            }
            else if ((dccDataType == DccDataType.UInt16) && (value is UInt16))
            {
                UInt16 toShow = (UInt16)value;
                retValue = "16#" + toShow.ToString("x4").ToUpper(DccConstants.DccCultureInfo);
            }
            else if ((dccDataType == DccDataType.UInt32) && (value is UInt32))
            {
                UInt32 toShow = (UInt32)value;
                retValue = "16#" + toShow.ToString("x8").ToUpper(DccConstants.DccCultureInfo);
            }
            else
            {
                // Everything else, including an unsigned value whose DCC type does not match, uses
                // the value's own ToString.
                retValue = value.ToString();
            }

            return retValue;
        }

        /// <summary>
        /// From string conversion with generics. TypeDescriptor retrieves converter for the type. Then convert from string using that converter.
        /// This method suppresses when can't convert.
        /// </summary>
        /// <typeparam name="TargetType">type of the shared reference</typeparam>
        /// <param name="value">value</param>
        /// <returns>Converted value with generics. Default if the convertion fails.</returns>
        public static TargetType SafeGenericConvert<TargetType>(String value)
        {
            // Errors accepted by ExceptionHandlerForSQ are swallowed and yield
            // default(TargetType), such as 0 for int or null for reference types, so a failed
            // parse cannot be told apart from a parsed default.
            try
            {
                var converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(TargetType));
                if (converter != null)
                {
                    return (TargetType)converter.ConvertFromString(value);
                }
            }
            catch (Exception e) when (ExceptionHandlerForSQ.IsException(e))
            {
                DummyFunctionForSQ.EmptyExceptionSink(e);
            }

            return default(TargetType);
        }
    }
}
