/*
 * Checks that a value of type T lies between MinValue and MaxValue inclusive and writes the
 * outcome into the IErrorInfo. A BadNumberValue input is reported according to its error type, and
 * an in-range value clears the error.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using JetBrains.Annotations;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Common.Resources;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Common.Validators
{
    /// <summary>
    /// Validates if value is within range.
    /// Value has to implement IComparable support = Value CompareTo OtherValue.
    /// </summary>
    public class RangeValidator<T>:IPropertyValidateValue where T : IComparable<T>

    {
        private readonly T MinValue;
        private readonly T MaxValue;
        private readonly MultiLanguageString ErrorMessageFormat;
        /// <summary>
        /// Without a message, the resource range text is used. The format is later filled with
        /// MinValue as argument 0 and MaxValue as argument 1.
        /// </summary>
        public RangeValidator(T minValue, T maxValue, MultiLanguageString errorMessageFormat=null)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            ErrorMessageFormat =
                errorMessageFormat ??
                MultiLanguage.Load(() => Resource.NumberMustBeBetweenText);
        }

        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            if (inputValue is BadNumberValue error)
            {
                SetErrorInfo(errorInfo,error);
                return false;
            }


            // The boxed type must be T itself, so a boxed int fails when T is long, and errorInfo
            // is left untouched in that case.
            if (!(inputValue is T)) return false;

            T inputNumber = (T) inputValue;
            var lessThanMin = inputNumber.CompareTo(MinValue) < 0;
            var moreThanMax = inputNumber.CompareTo(MaxValue) > 0;
            // Bounds are inclusive: with 0 and 255, 255 passes and 256 fails. If MinValue exceeds
            // MaxValue, every value fails.
            if (lessThanMin || moreThanMax)
            {
                errorInfo.ErrorDescription = string.Format(ErrorMessageFormat.ToString(), MinValue, MaxValue);
                errorInfo.ErrorState = ErrorState.Error;  
                return false;
            }
            errorInfo.ErrorDescription=string.Empty;
            errorInfo.ErrorState = ErrorState.Ok;
            return true;
        }

        private void SetErrorInfo(IErrorInfo errorInfo, BadNumberValue badValue)
        {
            // Overflow reuses the range text. Any other error type leaves the description as it
            // was, but the state still becomes Error.
            switch (badValue.ErrorType)
            {
                case BadNumberValue.Type.InvalidInputFormat:
                    errorInfo.ErrorDescription = MultiLanguage.Load(() => Resource.NotAValidNumberText, badValue.Value).ToString();
                    break;
                case BadNumberValue.Type.Overflow:
                    errorInfo.ErrorDescription = string.Format(ErrorMessageFormat.ToString(),MinValue,MaxValue);
                    break;
            }
            errorInfo.ErrorState = ErrorState.Error;

        }
    }
}
