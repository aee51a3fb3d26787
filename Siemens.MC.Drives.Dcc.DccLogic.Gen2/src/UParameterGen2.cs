/*
 * Wraps a parameter so that a pin which is both input and BICO is treated as a BICO address: its
 * type is BICO and its range is 0 to uint.MaxValue. In every other case each property falls back
 * to the wrapped UParameter behaviour. The comparer given at construction is used only to resolve
 * the current value.
 */
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2
{
    internal class UParameterGen2 : UParameter
    {
        private readonly IComparer<IComparable> m_PinValueComparer;

        public UParameterGen2(IParameter decoratedParameter, IDccObjectBLFactory objectFactory, IComparer<IComparable> pinValueComparer)
            : base(decoratedParameter, objectFactory)
        {
            this.m_PinValueComparer = pinValueComparer;
        }

        public override DccDataType DataType
        {
            get
            {
                if (IsInput && IsBico)
                {
                    return DccDataType.BICO;
                }

                return base.DataType;
            }
        }

        public override object Value
        {
            get
            {
                if (IsInput && IsBico)
                {
                    // The value is the source BICO address read from the associated pin through
                    // ParameterHandler, not the pin's own value.
                    return ParameterHandler.GetSourceBicoAddressFromInputPinValue(AssociatedPin, m_PinValueComparer);
                }
                else
                {
                    return base.Value;
                }
            }
        }

        public override object DefaultValue
        {
            get
            {
                if (IsInput && IsBico)
                {
                    object defaultValue = AssociatedPin.DefaultValue;
                    IComparable zeroForPinType = DataTypeHelper.GetZeroValue(AssociatedPin.DataType);
                    // CompareTo is negative when zero is below the pin default. So a default of 1
                    // yields 0x10000 (65536), while a default of 0 or a negative default yields 0,
                    // both as uint.
                    if (zeroForPinType.CompareTo(defaultValue) < 0)
                    {
                        return (uint)0x10000;
                    }

                    return (uint)0;
                }

                return base.DefaultValue;
            }
        }

        public override object MinValue
        {
            get
            {
                if(IsInput && IsBico)
                {
                    return (uint)0;
                }

                return base.MinValue;
            }
        }

        public override object MaxValue
        {
            get
            {
                if (IsInput && IsBico)
                {
                    return uint.MaxValue;
                }

                return base.MaxValue;
            }
        }
    }
}
