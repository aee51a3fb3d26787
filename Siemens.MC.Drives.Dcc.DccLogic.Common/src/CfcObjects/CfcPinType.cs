using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.CfcObjects
{
    /// <summary>
    /// A pin type implemented using Function Charts pins.
    /// </summary>
    public class CfcPinType : CfcObject, IPinType
    {
        #region Fields

        /// <summary>The ES I/O variable type, i.e. the IEC type.</summary>
        private readonly IDomainObject m_IoVariableType;
        /// <summary>
        /// Parses default and subrange strings into values typed by the variable's IEC type.
        /// </summary>
        private readonly ValueConverter m_ValueConverter;

        #endregion

        /// <summary>
        /// Casts the wrapped domain object on each access, so an object that is not an
        /// IIecTypeMemberInfo fails here on first use rather than at construction.
        /// </summary>
        internal IIecTypeInfo IecTypeInfo { get { return ((IIecTypeMemberInfo)this.m_DomainObject).GetTypeInfo(); } }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CfcPinType"/> class.
        /// </summary>
        /// <param name="ioVariableType">The io variable type.</param>
        public CfcPinType(IDomainObject ioVariableType, ValueConverter valueConverter)
            : base(ioVariableType, false)
        {
            // Rejects null and any domain object whose type id is not 23 before the fields are
            // set. The base constructor has already received the object at this point.
            if (ioVariableType == null || ioVariableType.GetObjectType().Id != 23)
            {
                throw new ArgumentException("IOVariable is required as IDomainObject!");
            }
            m_IoVariableType = ioVariableType;
            m_ValueConverter = valueConverter;
        }

        /// <summary>
        /// Derives the converter from the working context of the given variable.
        /// </summary>
        public CfcPinType(IDomainObject ioVariable)
            : this(ioVariable, new ValueConverter(Utilities.GetWorkingContext(ioVariable)))
        {
        }
        #endregion





        #region Properties

        public object MinValue
        {
            get
            {
                // A subrange bound takes precedence. The full range of the data type applies only
                // when no bound is available.
                object val = GetSubrangeMinimum();
                if (val == null)
                {
                    val = DataTypeHelper.GetMinValue(DataType);
                }
                return val;
            }
        }

        public object MaxValue
        {
            get
            {
                object val = GetSubrangeMaximum();
                if (val == null)
                {
                    val = DataTypeHelper.GetMaxValue(DataType);
                }
                return val;
            }
        }

        public object DefaultValue
        {
            get
            {
                // The default is stored as text in a custom attribute set and is parsed according
                // to the variable's IEC type.
                string defaultStringValue = Convert.ToString(m_DomainObject.GetCustomAttributeSet(701).GetAttribute("DccPinDefaultValue"));
                object defaultValue;
                m_ValueConverter.ConvertFromString(IecTypeInfo, defaultStringValue, out defaultValue);
                return defaultValue;
            }
        }

        public DccDataType DataType
        {
            get
            {
                // Maps the IEC data type onto the DCC enumeration. The binary branch for the
                // subrange limits depends on this value.
                return DataTypeHelper.ConvertToDcc(IecTypeInfo.DataType);
            }
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Gets the minimum of the subrange of the bit variable that is attributed to this user variable.
        /// </summary>
        /// <returns>Minimum subrange value, <c>null</c> if not available.</returns>
        private object GetSubrangeMinimum()
        {
            object subrangeMin;
            // Binary variables keep their limits as separate target attributes instead of in the
            // subrange list.
            if (this.DataType == DccDataType.BINARY)
            {
                subrangeMin = this.GetTargetAttribute("MinimumValue");
            }
            else
            {
                subrangeMin = GetSubrangeMinOrMax(false);
            }
            return subrangeMin;
        }

        /// <summary>
        /// Gets the maximum of the subrange of the bit variable that is attributed to this user variable.
        /// </summary>
        /// <returns>Maximum subrange value, <c>null</c> if not available.</returns>
        private object GetSubrangeMaximum()
        {
            object subrangeMax;
            if (this.DataType == DccDataType.BINARY)
            {
                subrangeMax = this.GetTargetAttribute("MaximumValue");
            }
            else
            {
                subrangeMax = GetSubrangeMinOrMax(true);
            }
            return subrangeMax;
        }

        /// <summary>
        /// Gets the minimum or maximum of the subrange of the bit variable that is attributed to this user variable.
        /// </summary>
        /// <param name="maxNeeded"><c>true</c> means that the maximum is asked for, <c>false</c> means that the minimum is asked for.</param>
        /// <returns>Minimum or maximum of subrange, <c>null</c> if not available.</returns>
        private object GetSubrangeMinOrMax(bool maxNeeded)
        {
            IList<string> subrange = this.Subrange;
            if (subrange != null)
            {
                // The list holds the minimum at index 0 and the maximum at index 1, so it needs at
                // least two entries.
                string subrangeMinOrMax = subrange[maxNeeded ? 1 : 0];
                // An empty entry means that bound is open, and the caller then falls back to the
                // full range of the type.
                if (string.IsNullOrEmpty(subrangeMinOrMax))
                {
                    return null;
                }
                else
                {
                    object typedSubrangeMinOrMax;
                    // A value that fails to parse is treated as absent rather than raising an
                    // error.
                    if (m_ValueConverter.ConvertFromString(IecTypeInfo, subrangeMinOrMax, out typedSubrangeMinOrMax).IsOK)
                    {
                        return typedSubrangeMinOrMax;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the subrange of this variable as array of two entries (minimum, then maximum), each as string, or null.
        /// </summary>
        private IList<string> Subrange
        {
            get
            {
                // An attribute value that is not a string list yields null, which means no
                // subrange.
                return m_DomainObject.GetAttribute(21) as IList<string>;
            }
        }

        #endregion


        /// <summary>Returns a string that represents this instance.</summary>
        /// <returns>A string that represents this instance.</returns>
        public override string ToString()
        {
            return ToDebugString();
        }

        private string ToDebugString()
        {
            // Shows whether target-system hooks are suppressed, so that wrappers around the same
            // object can be told apart.
            return "a " + (m_TargetSystemHookSuppression != null ? "target-system-hook-disabling " : "") + "CfcPinType wrapping " + m_DomainObject.ToString();
        }
    }
}
