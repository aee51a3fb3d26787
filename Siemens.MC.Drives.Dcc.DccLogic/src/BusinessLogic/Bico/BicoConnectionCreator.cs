using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico
{
    abstract class BicoConnectionCreator : IBicoConnectionCreator
    {
        public abstract bool ChangeConnectedBicoToFixed(Common.IPin pin, bool syncToSdr = true, ValueType value = null);

        protected abstract object SetBicoValue(UBlockPin pin, object value = null);

        protected abstract void SetDisplayDataType(CfcPin cfcPin);

        /// <summary>
        /// Returns false without changes for unpublished pins. syncToSdr is only used when the
        /// parameter is already bico. syncToSdrSilently is only used when the parameter is
        /// converted to bico.
        /// </summary>
        public bool ChangeToFixedBicoParameter(Common.IPin pin, bool syncToSdr = true, bool syncToSdrSilently = false, ValueType value = null)
        {
            if (!pin.IsPublished)
            {
                // Just leave the API methods if the pin is not published
                return false;
            }

            //  Find out if we have to change the (unpublished) parameter to bico or from bico to a fixed value
            if (!pin.Parameter.IsBico)
            {
                //  The following procedure needs to be triggered for output pins too.
                //  Internal BICO connections on an bico/fixed value parameter will also state
                //  the parameter as bico. The parameter can only be changed to fixed, by changing the pin input
                //  to a fixed value.
                return ChangeParameterToBicoWithFixedValue(pin, syncToSdrSilently, value);
            }
            // For a parameter that is already bico, only input pins are switched to a fixed value.
            // Output pins return false.
            return pin.IsInput && ChangeConnectedBicoToFixed(pin, syncToSdr, value);
        }

        protected bool ChangeParameterToBicoWithFixedValue(Common.IPin pin, bool syncToSdrSilently = false, ValueType value = null)
        {
            // The pin is marked as bico before the parameter is modified, so ModifyParameter sees
            // the updated pin state.
            ArrangePinStateAsBico(pin, value);
            return ModifyParameterBasedOnPin(pin, syncToSdrSilently);
        }

        protected virtual bool ModifyParameterBasedOnPin(Common.IPin pin, bool silentSync = false)
        {
            var udcPin = pin.PeelAs<UBlockPin>();
            var workingContext = Utilities.GetWorkingContext(udcPin.DomainObject);
            ParameterHandler handlerInstance = ParameterHandler.GetInstance(workingContext, udcPin.DriveObject.CoreObject);
            var definition = handlerInstance.GetParameterDefinition(udcPin, workingContext).Value;

            return handlerInstance.ModifyParameter(workingContext, udcPin, definition, true, silentSync);
        }

        private void ArrangePinStateAsBico(Common.IPin pin, ValueType value)
        {
            // Only pins that peel to UBlockPin are supported. Any other pin type throws
            // NotImplementedException here.
            var udcPin = pin.PeelAs<UBlockPin>() ?? throw new NotImplementedException(
                "The separation is not complete yet, and a legacy type had to be assumed, " +
                $"which {pin.GetType().Name} does not satisfy!");

            // The current value is stored before SetBicoValue can overwrite it further down.
            udcPin.SavedValue = udcPin.ActualValue;
            udcPin.Parameter.IsBico = true;
            var codePin = pin.PeelAs<CfcPin>();
            SetDisplayDataType(codePin);

            // The chart's parameter GUID is renewed after IsBico changes.
            udcPin.URootChart.UpdateParameterGuid();

            // For unconnect input pins the value has to be adjusted
            // and the SPC formula updated to display the correct literal value
            if (udcPin.IsInput && !udcPin.IsConnected)
            {
                SetBicoValue(udcPin, value);
            }
        }
    }
}
