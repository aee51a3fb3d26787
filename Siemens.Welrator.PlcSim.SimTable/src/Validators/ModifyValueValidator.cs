/*
 * Validates a modify value by checking whether it still holds input that could not be converted.
 * ValidateValue sets the error state and message on errorInfo and returns the same verdict,
 * through one shared Instance.
 */
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.SimTable.Validators
{
    /// <summary>
    /// A modify value is an error while it holds input that could not be converted (InvalidInput).
    /// </summary>
    public class ModifyValueValidator : IPropertyValidateValue
    {
        public static ModifyValueValidator Instance { get; } = new ModifyValueValidator();

        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // Input of any other type, or with no InvalidInput on either interface, leaves
            // invalidInput null.
            string invalidInput = (inputValue as IModify)?.InvalidInput ?? (inputValue as IImmediateModify)?.InvalidInput;
            bool valid = !invalidInput.Exists();
            errorInfo.ErrorState = valid ? ErrorState.Valid : ErrorState.Error;
            // A valid value resets the description to null, so an earlier error message does not
            // linger.
            errorInfo.ErrorDescription = valid ? null : MultiLanguage.Load(() => Errors.Value).ToString();
            return valid;
        }
    }
}
