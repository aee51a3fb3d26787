/*
 * Reports address validity through the supplied error info: an invalid non-empty tag or an invalid
 * existing user-entered address gets the loaded address error text, and anything else is marked
 * valid.
 */
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.SimTable.Validators
{
    public class AddressValidator : IPropertyValidateValue
    {
        private readonly MultiLanguageString ErrorText;

        public AddressValidator()
        {
            this.RegisterSingleton();
            ErrorText = MultiLanguage.Load(() => Errors.Address);
        }

        public virtual bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo,
            IErrorInfo errorInfo)
        {
            // Preset to Error so that only the final branch has to clear it.
            errorInfo.ErrorState = ErrorState.Error;
            var address = inputValue as IAddress;

            if (address == null)
                return true;

            // Tag failures are checked before address failures, and an empty tag is never flagged.
            if (!address.TagIsValid && address.Tag != "")
            {
                errorInfo.ErrorDescription = ErrorText.ToString();
            }
            else if (!address.AddressIsValid && address.AddressUserInput.Exists())
            {
                errorInfo.ErrorDescription = ErrorText.ToString();
            }
            else
            {
                errorInfo.ErrorState = ErrorState.Valid;
            }

            // Always true; callers read the validity from errorInfo.
            return true;
        }
    }
}
