/*
 * Exposes a CFC pin as a parameter. The parameter number and the BiCo flag are read and written as
 * target attributes through the CfcObject base. The minimum and maximum are also read from target
 * attributes; string values are converted with the pin's IEC type information, and the result is
 * mapped by UParameter.PinValueToParameterValue. The input direction comes from a flags attribute
 * of the wrapped domain object. Value and DefaultValue read as null and their setters throw, and
 * DataType throws.
 */
using System;
using System.Globalization;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.CfcObjects
{
    /// <summary>
    /// A parameter implemented using Function Charts with CFC pins.
    /// </summary>
    public class CfcPinBasedParameter : CfcObject, IParameter
    {
        #region Fields

        /// <summary>The cfc pin.</summary>
        private readonly CfcPin m_CfcPin;
        /// <summary>
        /// Parses minimum and maximum values stored as strings into values of the pin's IEC type.
        /// </summary>
        private readonly ValueConverter m_ValueConverter;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CfcPinBasedParameter"/> class.
        /// </summary>
        /// <param name="pin">The pin.</param>
        public CfcPinBasedParameter(CfcPin pin, ValueConverter valueConverter)
            : base(pin?.DomainObject, suppressTargetHooks: false) // because CFC-pin works like this.
        {
            // The base call reads pin?.DomainObject, so a null pin reaches this check without
            // being dereferenced first.
            ArgumentForSQ.VerifyNotNull(pin, "pin");
            m_CfcPin = pin;
            m_ValueConverter = valueConverter;
        }

        /// <summary>
        /// Builds a ValueConverter from the working context of the pin's domain object and
        /// delegates to the two-argument constructor.
        /// </summary>
        public CfcPinBasedParameter(CfcPin pin)
            :this( pin, new ValueConverter(Utilities.GetWorkingContext(pin?.DomainObject)))
        {
            ArgumentForSQ.VerifyNotNull(pin, "pin");
        }

        #endregion


        #region Properties
        /// <summary>
        /// Returns the wrapped CfcPin itself, typed as IPin.
        /// </summary>
        public IPin AssociatedPin
        {
            get
            {
                return m_CfcPin;
            }
        }

        public UInt16 ParameterNumber
        {
            get
            {
                // The attribute is converted with the invariant culture, so a string such as
                // "1234" parses the same under every locale; a null attribute converts to 0.
                return Convert.ToUInt16(base.GetTargetAttribute("ParameterNumber"), CultureInfo.InvariantCulture);
            }
            set
            {
                SetTargetAttribute("ParameterNumber", value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this UserVarpin under CFC LGO boundary is acting a BiCo interconnection.
        /// </summary>
        public virtual bool IsBico
        {
            get
            {
                // Any value that is not a boxed bool, including a missing attribute, reads as
                // false.
                return (base.GetTargetAttribute("IsBico") as bool?).GetValueOrDefault();
            }
            set
            {
                // False is stored as null, which clears the attribute; the getter reads both as
                // false.
                if (value)
                    SetTargetAttribute("IsBico", true);
                else
                    SetTargetAttribute("IsBico", null);
            }
        }

        public bool IsInput
        {
            get
            {
                // The attribute is cast to VariableFlags, and the pin counts as an input when the
                // bit with value 1 is set; for example, flags 3 give true and flags 2 give false.
                var varFlags = (VariableFlags)m_DomainObject.GetAttribute(20);
                return ((int)varFlags & 1) != 0;
            }
        }

        public object MinValue
        {
            get
            {
                object minValueTyped = null;
                object val = this.GetTargetAttribute("ParamMinValue");
                if (val != null)
                {
                    if (!string.IsNullOrEmpty(val as string))
                    {
                        m_ValueConverter.ConvertFromString(m_CfcPin.IecTypeInfo, (string)val, out minValueTyped);
                    }
                    else // as long as some parts of the system write real objects here, e.g. TIMER_MS
                    {
                        // An empty string also lands here and is passed on unchanged.
                        minValueTyped = val;
                    }
                }
                // The typed or raw value, possibly still null, is mapped to its parameter form.
                return UParameter.PinValueToParameterValue(minValueTyped);
            }
        }

        public object MaxValue
        {
            get
            {
                object maxValueTyped = null;
                object val = this.GetTargetAttribute("ParamMaxValue");
                if (val != null)
                {
                    // Unlike MinValue, any string, even an empty one, goes to the converter.
                    if (val is string)
                    {
                        m_ValueConverter.ConvertFromString(m_CfcPin.IecTypeInfo, (string)val, out maxValueTyped);
                    }
                    else // as long as some parts of the system write real objects here, e.g. TIMER_MS
                    {
                        maxValueTyped = val;
                    }
                }

                return UParameter.PinValueToParameterValue(maxValueTyped);
            }
        }

        #endregion


        #region Methods

        public object Value
        {
            get { return null; }
            set
            {
                throw new NotImplementedException("The Value setter is not implemented in UParameter");
            }
        }

        public object DefaultValue
        {
            get { return null; }
            set
            {
                throw new NotImplementedException("The Value setter is not implemented in UParameter");
            }
        }

        public DccDataType DataType
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        #endregion
    }
}
