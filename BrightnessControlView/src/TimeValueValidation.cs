/*
 * Validates text entered as a time value for WPF binding, checking only that it parses as a whole
 * number, so any integer passes, negatives included; empty or non-numeric text gets the WrongInput
 * message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

using BrightnessControlView.Lan;

namespace BrightnessControlView
{
    public class TimeValueValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, string.Empty);

            Int32 number;
            if (String.IsNullOrEmpty((string)value) || Int32.TryParse((string)value, out number) == false)
                result = new ValidationResult(false, Strings.WrongInput);
            
            return result;
        }
    }
}
