using System;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Business logic of handling the state of parameter related data -
    /// in particular dealing with single bico vs. constant mode states.
    /// </summary>
    internal abstract class ParameterStateModifier : IParameterStateModifier
    {
        /// <summary>
        /// Gets the latest visible value; be that a Bico value or a constant value.
        /// When there is no meaningful value, yields null.
        /// </summary>
        public abstract object GetValueToRestore(IPin pin);

        /// <summary>
        /// Hook for reflecting the exchange of type names, when a single bico changes into a constant and vice versa.
        /// When -not- having a value, this method could return null.
        /// </summary>
        protected abstract string GetDisplayDataType(IPin pin);

        /// <summary>
        /// Migrates a bico param into being a const param.
        /// The bico connections of the pin are deleted and, for input pins, the last visible value is restored.
        /// </summary>
        public void UnsetBico(IPin pin, bool silentSyncToSdr)
        {
            // A null Parameter counts as not bico, so the call does nothing.
            if (pin.Parameter?.IsBico != true)
            {
                return;
            }

            // The pin must unwrap to a UBlockPin; otherwise NotImplementedException is thrown
            // before anything is changed.
            var blockPin = pin.PeelAs<UBlockPin>() ?? throw new NotImplementedException($"The separation is not complete yet, and a legacy type had to be assumed, which {pin.GetType().Name} does not satisfy!");
            var workingContext = blockPin.DomainObject.GetWorkingContext();

            // store value from bico connection
            var value = GetValueToRestore(pin);

            // The value was captured above because it comes from the bico connections removed
            // here. A failed delete throws FailedResultException, and IsBico stays true.
            IEsResult result = UBlockPin.DeleteBicoConnections(pin);
            if (!result.IsOK)
            {
                throw new FailedResultException(result);
            }

            // set value from bico connection, if pin is input pin otherwise default will be set automatically after bico connection is set to false
            if (pin.IsInput && value != null)
            {
                pin.Value = value;
            }

            // Cleared only after the connections are gone and an input's value is restored, so the
            // default for output pins applies afterwards.
            pin.Parameter.IsBico = false;

            {
                var driveObject = blockPin.DriveObject.CoreObject;
                var paramManager = ParameterHandler.GetInstance(workingContext, driveObject, false);
                // Throws InvalidOperationException if the parameter manager has no definition for
                // the pin. silentSyncToSdr is passed through unchanged.
                ParameterDefinition paramDef = paramManager.GetParameterDefinition(blockPin, workingContext).Value;
                paramManager.ModifyParameter(workingContext, blockPin, paramDef, true, silentSyncToSdr);
            }

            // Runs after the parameter is modified, so the chart's parameter guid reflects the
            // constant state.
            blockPin.Block.UChart.UpdateParameterGuid();

            // make sure that the display data type is the same as the data type 
            // because the data type is adapted and for chart variables the 
            // display data type is used for the tool tip
            pin.PeelAs<CfcPin>().SetDisplayDataType(GetDisplayDataType(pin));
        }
    }
}
