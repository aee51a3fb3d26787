using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator
{
    /// <summary>
    /// This class is responsible to validate the new name lenth value of a Namespace prefix.
    /// </summary>
    internal class NameLengthValueValidator : IPropertyValidateValue
    {
        /// <summary>
        /// Set to get if empty / null value is allowed to set.
        /// </summary>
        private readonly bool m_IsNullValueAllowed;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="NameLengthValueValidator"/> class.
        /// </summary>
        /// <param name="isNullValueAllowed">If empty / null value allowed.</param>
        internal NameLengthValueValidator(bool isNullValueAllowed)
        {
            m_IsNullValueAllowed = isNullValueAllowed;
        }

        /// <summary>
        /// This method validates the new name length value of a Namespace prefix.
        /// </summary>
        /// <param name="inputValue">Brand new value, that will be validate by this method.</param>
        /// <param name="typeContext">Describes the context of this operation.</param>
        /// <param name="cultureInfo">Specifies the culture info.</param>
        /// <param name="errorInfo">Returns error message for user.</param>
        /// <returns>Returns true, if the provided input is valid, otherwise false.</returns>
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            if (errorInfo == null)
            {
                throw new ArgumentNullException("errorInfo");
            }

            // Limits are inclusive: "2" and "127" pass, while "1" and "128" get the length error.
            int minLength = MinMaxForRuleConstants.MinforNameLength;
            int maxLength = MinMaxForRuleConstants.MaxforNameLength;

            if (inputValue == null)
            {
                // Null is the only case decided by the constructor flag; everything else goes
                // through the digit check.
                return IsProvidedValueNull(errorInfo);
            }

            // Only unsigned digit strings get this far. Signs, spaces and decimals such as "-3", "
            // 5" or "2.5" get the InvalidValue text instead of the length text.
            Regex regex = new Regex(@"^\d+$");
            if (regex.IsMatch(inputValue.ToString()))
            {
                int lengthValue;
                // Digit strings that do not parse as int, such as "99999999999", get the same
                // length error as out-of-range numbers.
                if (int.TryParse(inputValue.ToString(), out lengthValue))
                {
                    if (lengthValue < minLength || lengthValue > maxLength)
                    {
                        return SetInvalidErrorInfo(errorInfo, EditorResource.LengthError_NameLength);
                    }
                }
                else
                {
                    return SetInvalidErrorInfo(errorInfo, EditorResource.LengthError_NameLength);
                }
            }
            else
            {
                return SetInvalidErrorInfo(errorInfo, EditorResource.InvalidValue);
            }

            return SetValidErrorInfo(errorInfo);
        }

        /// <summary>
        /// Checks whether there is no value set by the user.
        /// </summary>
        /// <param name="errorInfo">Object that contains the error information.</param>
        /// <returns>Returns false, if null value is not allowed.</returns>
        private bool IsProvidedValueNull(IErrorInfo errorInfo)
        {
            // if Accept null values, return ok
            if (m_IsNullValueAllowed)
            {
                return SetValidErrorInfo(errorInfo);
            }

            // Accept error -> error info
            return SetInvalidErrorInfo(errorInfo, EditorResource.NullValue);
        }

        /// <summary>
        /// Sets an error info based on the provided resource value.
        /// </summary>
        /// <param name="errorInfo">Error information object.</param>
        /// <param name="resourceValue">Localized error text.</param>
        /// <returns>Returns always true. The value is accepted, the error is only shown.</returns>
        private bool SetInvalidErrorInfo(IErrorInfo errorInfo, string resourceValue)
        {
            // Always returns true: the field shows the error, but the value is kept.
            errorInfo.ErrorDescription = resourceValue;
            errorInfo.ErrorState = ErrorState.UserInputError;

            return true;
        }

        /// <summary>
        /// Sets a error info that the validation was successful.
        /// </summary>
        /// <param name="errorInfo">Error information object.</param>
        /// <returns>Returns always true. Indicates that the validation was successfull.</returns>
        private bool SetValidErrorInfo(IErrorInfo errorInfo)
        {
            errorInfo.ErrorState = ErrorState.OK;

            return true;
        }
    }
}
