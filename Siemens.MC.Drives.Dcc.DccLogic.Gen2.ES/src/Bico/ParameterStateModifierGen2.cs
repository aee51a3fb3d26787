/*
 * Supplies the Gen2 versions of two ParameterStateModifier hooks. The value to restore for an
 * input pin is parsed from the pin's saved string. The display data type text comes from a
 * PinDataTypeProviderGen2 built on the unwrapped UBlockPin.
 */
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.ESAdapter.Bico
{
    /// <summary>
    /// Handler of parameter state for initializing.
    /// </summary>
    class ParameterStateModifierGen2 : ParameterStateModifier
    {
        /// <inheritdoc/>
        public override object GetValueToRestore(IPin pin)
        {
            // Output pins have nothing to restore, so null is returned for them.
            if (!pin.IsInput)
                return null;

            UBlockPin ublockPin = pin.PeelAs<UBlockPin>();
            String savedValue = ublockPin.SavedValue;
            object value = null;
            // The saved text is parsed using the pin's IEC type info in the pin's own working
            // context. The bool result of ConvertFromString is not checked, so whatever it writes
            // to value is returned as is.
            ValueConverter.ConvertFromString(ublockPin.DomainObject.GetWorkingContext(), ublockPin.PinIecTypeInfo, savedValue, out value);
            return value;
        }

        /// <inheritdoc/>
        protected override String GetDisplayDataType(IPin pin)
        {
            return new PinDataTypeProviderGen2(pin.PeelAs<UBlockPin>()).BuildDisplayDataTypeFromMinMaxValue();
        }
    }
}
