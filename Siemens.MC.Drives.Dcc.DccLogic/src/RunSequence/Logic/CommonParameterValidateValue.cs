using Siemens.Automation.Basics.DataBinding;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    /// <summary>
    /// Validates that an input value is present.
    /// </summary>
    public class CommonParameterValidateValue : IPropertyValidateValue
    {
        /// <summary>
        /// Check wether or not an input value is valid
        /// </summary>
        /// <param name="inputValue">input value from a ui control. Is expected to be a string</param>
        /// <param name="typeContext">type context</param>
        /// <param name="cultureInfo">current culture info</param>
        /// <param name="errorInfo">object that can hold error details</param>
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // Only null fails: any non-null input passes, including an empty string.
            return (null != inputValue || !string.IsNullOrEmpty(inputValue as string));
        }
    }
}
