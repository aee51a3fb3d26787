/*
 * Builds the display text for a pin's data type with its value range, and compares values against
 * the bounds of the pin's underlying type. The constructor resolves the working context from the
 * pin's domain object and builds a CFC value comparer. Both are reused by the compare and format
 * steps that BuildDisplayDataType combines.
 */
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal abstract class PinDataTypeProviderBase : IPinDataTypeProvider
    {
        /// <summary>
        /// The Ublockpin object to which the provider is created.
        /// </summary>
        protected UBlockPin m_UBlockPin;

        protected Siemens.Automation.Basics.IWorkingContext m_WorkingContext;

        readonly System.Collections.Generic.IComparer<System.IComparable> m_PinValueComparer;

        /// <summary>
        /// Initializes a new instance of the PinDataTypeProviderBase class.
        /// </summary>
        /// <param name="pin">The Ublockpin object to which the provider is created.</param>
        protected PinDataTypeProviderBase(UBlockPin pin)
        {
            m_UBlockPin = pin;
            m_WorkingContext = Utilities.GetWorkingContext(pin.DomainObject);
            var cfcTypeTools = Utilities.LoadCfcDataTypeTools(m_WorkingContext);
            m_PinValueComparer = new CfcComparerLite(cfcTypeTools);
        }

        public string BuildDisplayDataType(object minimum, object maximum, bool checkOriginalRange = true)
        {
            // Returns null when both bounds equal the full range of the pin's type, since the
            // range adds nothing. With checkOriginalRange false, the && short-circuits and text is
            // always built.
            if(checkOriginalRange && NormalizedCompareToActualTypeMin(minimum) == 0 && NormalizedCompareToActualTypeMax(maximum) == 0)
            {
                return null;
            }
            
            // Example: a pin whose data type prints as INT, with bounds 0 and 100, gives "INT
            // (0..100)". Each bound is formatted by ConvertToDisplayableValue.
            string dataType = this.m_UBlockPin.DataType.ToString() +
                            " (" +
                            this.ConvertToDisplayableValue(minimum) +
                            ".." +
                            this.ConvertToDisplayableValue(maximum) +
                            ")";

            return dataType;
        }

        public int NormalizedCompareToActualTypeMin(object value)
        {
            // The pin's IEC type is mapped to its DCC type to get that type's minimum, and 0 from
            // the comparer means the value equals it. A value not implementing IComparable throws
            // InvalidCastException at the cast.
            object firstObj = DataTypeHelper.GetMinValue(DataTypeHelper.ConvertToDcc(m_UBlockPin.PinIecTypeInfo.DataType));

            return m_PinValueComparer.Compare((IComparable)value, (IComparable)firstObj);
        }

        public int NormalizedCompareToActualTypeMax(object value)
        {
            object firstObj = DataTypeHelper.GetMaxValue(DataTypeHelper.ConvertToDcc(m_UBlockPin.PinIecTypeInfo.DataType));
            return this.m_PinValueComparer.Compare((IComparable)value, (IComparable)firstObj);
        }

        /// <summary>
        /// See IPinDataTypeProvider.BuildDisplayDataTypeFromMinMaxValue
        /// </summary>
        public string BuildDisplayDataTypeFromMinMaxValue(bool checkOriginalRange = true)
        {
            return BuildDisplayDataType(this.m_UBlockPin.MinValue, this.m_UBlockPin.MaxValue, checkOriginalRange);
        }

        private string ConvertToDisplayableValue(object value)
        {
            System.ComponentModel.TypeConverter converter = this.m_UBlockPin.GetTypeConverter();
            if (converter == null)
            {
                return value.ToString();
            }

            // The value is first turned into a string for the pin's parameter data type. The
            // converter then maps that string to display text in the DCC culture, and the "as
            // string" yields null for a non-string result.
            string convConvertedString = ValueConverter.ConvertToString(this.m_UBlockPin.ParameterDataType,
                value, this.m_UBlockPin.PinIecTypeInfo, m_WorkingContext);

            return converter.ConvertFrom(null, DccConstants.DccCultureInfo, convConvertedString) as string;
        }
    }
}
