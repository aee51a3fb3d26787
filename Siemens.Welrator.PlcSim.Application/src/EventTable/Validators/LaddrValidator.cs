/*
 * Accepts a logical address only when the converted value is a LaddrAutoCompleteSolution marked
 * valid, and writes the result into the supplied error info.
 */
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Application.EventTable.Presentation;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Validators
{
    internal class LaddrValidator : IPropertyValidateValue
    {
        /// <summary>
        /// Loaded once per validator and reused as the description for every rejected value.
        /// </summary>
        private readonly MultiLanguageString InvalidLaddrErrorText = MultiLanguage.Load(() => Resources.InvalidLaddrErrorText);

        public bool ValidateValue(object inputValue,
            ITypeDescriptorContext typeContext,
            System.Globalization.CultureInfo cultureInfo,
            IErrorInfo errorInfo)
        {
            var laddrCustomValue = inputValue as LaddrAutoCompleteSolution;
            if (laddrCustomValue != null
                && laddrCustomValue.IsValid)
            {
                errorInfo.ErrorDescription = string.Empty;
                errorInfo.ErrorState = ErrorState.OK;
                return true;
            }

            // Any other input, including null, raw text or an invalid solution, is reported as an
            // error with the localized text.
            errorInfo.ErrorState = ErrorState.Error;
            errorInfo.ErrorDescription = InvalidLaddrErrorText.ToString();
            return false;
        }
    }
}
