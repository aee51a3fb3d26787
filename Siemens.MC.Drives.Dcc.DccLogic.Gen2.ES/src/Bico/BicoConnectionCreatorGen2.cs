using Siemens.It.Data;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico;
using System;
using System.Linq;


namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.ESAdapter.Bico
{
    /// <summary>
    /// Handles the interconnection of bico pins in Gen2.
    /// </summary>
    class BicoConnectionCreatorGen2 : BicoConnectionCreator
    {
        /// <summary>
        /// Fixes the value of a pin to a value which effectively disconnects that pin.
        /// </summary>
        /// <param name="pin">The pin whose value will be fixed.</param>
        /// <param name="value">OPTIONAL. If value is present it's used, else the pins current value is used.</param>
        protected override object SetBicoValue(UBlockPin pin, object value = null)
        {
            // On or off is decided against the zero of pin.VariableDataType, and a given value
            // is converted using pin.VariableDataType as well.
            IComparable zeroValue = DataTypeHelper.GetZeroValue(pin.VariableDataType);

            //Get and convert value.
            if (value != null)
            {   //value parameter is present
                value = DataTypeHelper.GetComparableValue(pin.VariableDataType, value);
            }
            else //No value is given, get the current value from the pin.
                value = pin.GetValue();

            object newValue;
            UInt32 bicoValue;
            // Only a value strictly above zero counts as on. For example 0.5 stores MaxValue and
            // returns 0x10000, while 0 or -3 stores MinValue and returns 0.
            if (zeroValue.CompareTo(value) < 0)
            {   //On. Set the value as 1
                newValue = pin.PinType.MaxValue;
                bicoValue = 0x10000; //1 
            }
            else
            {   //Off or init
                newValue = pin.PinType.MinValue;
                bicoValue = 0; //0
            }
            // The pin value is written here, before ChangeConnectedBicoToFixed syncs the
            // parameter.
            pin.Value = newValue;

            return bicoValue;
        }

        /// <inheritdoc/>
        protected override void SetDisplayDataType(CfcPin cfcPin)
        {
            cfcPin.SetDisplayDataType(DataTypeHelper.ConvertToString(cfcPin.DataType));
        }

        /// <summary>
        /// Public implementation for gen2, without the checks for v1 or v2.
        /// </summary>
        /// <param name="pin">The pin whosevalue will be fixed.</param>
        /// <param name="syncToSdr"> Send changes to SDR</param>
        /// <param name="value">OPTIONAL. If value is present it's used, else the pins current value is used.</param>
        /// <returns></returns>
        public override bool ChangeConnectedBicoToFixed(IPin pin, bool syncToSdr = true, ValueType value = null)
        {
            UBlockPin ublockPin = pin.PeelAs<UBlockPin>() ?? throw new NotImplementedException("The separation is not complete yet, and a legacy type had to be assumed, which " + pin.GetType().Name + " does not satisfy!");
            var workingContext = ublockPin.DomainObject.GetWorkingContext();
            object bicoValue = SetBicoValue(ublockPin, value);
            // This SetBicoValue always returns a boxed UInt32, so the check holds for input bico
            // pins.
            ArgumentForSQ.VerifyTrue(!ublockPin.IsInput || !ublockPin.IsBico || bicoValue is uint, "Gen2 input bico pin value has to be u32");
            // With syncToSdr false the method returns true without changing the parameter.
            // Otherwise it returns the result of the parameter change.
            return !syncToSdr || ParameterHandler.ChangeParameterValue(workingContext, ublockPin, bicoValue);
        }

    }
}
