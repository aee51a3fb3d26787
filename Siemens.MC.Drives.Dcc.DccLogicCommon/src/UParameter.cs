/*
 * Decorates a parameter so that values taken from its pin appear in parameter form. Number, BICO
 * flag and direction pass straight through to the wrapped parameter. Value, default and any
 * missing limits are read from its associated pin and converted, with booleans becoming 0 or 1.
 * The value and default setters throw unless a subclass overrides them.
 */
using System;
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public abstract class UParameter : IParameter
    {
        private readonly IParameter m_DecoratedParameter;
        private readonly IDccObjectBLFactory m_ObjectFactory;

        protected UParameter(IParameter decoratedParameter, IDccObjectBLFactory objectFactory)
        {
            m_DecoratedParameter = decoratedParameter;
            m_ObjectFactory = objectFactory;
        }

        /// <summary>
        /// Goes through the factory on each read, so callers get the decorated pin.
        /// </summary>
        public IPin AssociatedPin => m_ObjectFactory.DecoratePin(m_DecoratedParameter.AssociatedPin);

        /// <summary>
        /// A limit stored on the wrapped parameter wins; only a null limit falls back to the pin's
        /// limit, converted.
        /// </summary>
        public virtual object MinValue => m_DecoratedParameter.MinValue ?? PinValueToParameterValue(m_DecoratedParameter.AssociatedPin.MinValue);

        public virtual object MaxValue => m_DecoratedParameter.MaxValue ?? PinValueToParameterValue(m_DecoratedParameter.AssociatedPin.MaxValue);

        public virtual object Value
        {
            // Reads through the decorated pin, whereas the limits and default read the undecorated
            // one.
            get => PinValueToParameterValue(AssociatedPin.Value);
            set => throw new NotImplementedException("The Value setter is not implemented in UParameter");
        }

        public virtual object DefaultValue
        {
            get => PinValueToParameterValue(m_DecoratedParameter.AssociatedPin.DefaultValue);
            set => throw new NotImplementedException("The Value setter is not implemented in UParameter");
        }

        public virtual DccDataType DataType
        {
            get
            {
                // Void-typed pins report UDouble, the same type as
                // DccConstants.s_BicoAddressDataType; other types come from the decorated pin.
                if (PinDataType == DccDataType.Void)
                {
                    return DccDataType.UDouble;
                }

                return AssociatedPin.DataType;
            }
        }

        public ushort ParameterNumber
        {
            get => m_DecoratedParameter.ParameterNumber;
            set => m_DecoratedParameter.ParameterNumber = value;
        }

        public bool IsBico
        {
            get => m_DecoratedParameter.IsBico;
            set => m_DecoratedParameter.IsBico = value;
        }

        public bool IsInput => m_DecoratedParameter.IsInput;

        /// <summary>
        /// Example: true becomes 1u and false 0u; any other value, including null, is returned
        /// unchanged.
        /// </summary>
        public static object PinValueToParameterValue(object pinValue)
        {
            if (pinValue is bool)
            {
                return Convert.ToUInt32((bool)pinValue);
            }

            return pinValue;
        }

        private DccDataType PinDataType => m_DecoratedParameter.AssociatedPin.DataType;
    }
}
