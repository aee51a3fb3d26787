/*
 * Validates text entered as a brightness for WPF binding: it must parse as a whole number from 10
 * to 100, or the result is invalid with a localized message from Strings.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

using BrightnessControlView.Lan;


namespace BrightnessControlView
{
    public class BrightnessValueValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, string.Empty);

            Int32 number;
            if (String.IsNullOrEmpty((string)value) || Int32.TryParse((string)value, out number) == false)
            { 
                result = new ValidationResult(false, Strings.WrongInput);
            }
            else
            {
                // Bounds are inclusive: "10" and "100" pass, "9" fails as below ten, and "101"
                // fails as above a hundred.
                if (10 > number)
                    result = new ValidationResult(false, Strings.ValuesLessThanTen);
                else
                    if (100 < number)
                        result = new ValidationResult(false, Strings.ValuesBiggerThanHundret);
            }

            return result;
        }
    }
}
