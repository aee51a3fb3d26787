using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Resources = Siemens.Welrator.Testsuite.Common.Resources.Resources;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator
{
    /// <summary>
    /// Validate the 'Name' property in Rules.
    /// </summary>
    internal class RuleNameValidator : IPropertyValidateValue
    {
        /// <summary>
        /// The value to by tested by this validator is set as both, the first and
        /// the second parameter of this method. The error information is modified within this method.
        /// </summary>
        /// <param name="inputValue">Value that should be validated. Type must match to the real property Type.</param>
        /// <param name="typeContext">Gives information about the TestSuite item. (System provided)</param>
        /// <param name="cultureInfo">Gives information about the current UI language.</param>
        /// <param name="errorInfo">IMPORTANT: Set the state your result. If the error state is on error, write the advice into the error description.</param>
        /// <returns>Test Result. TRUE, if the inputValue is valid. FALSE, if the input is invalid.</returns>
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // Both arguments are required; typeContext and cultureInfo are not used.
            if (inputValue == null)
            {
                throw new ArgumentNullException("inputValue");
            }

            if (errorInfo == null)
            {
                throw new ArgumentNullException("errorInfo");
            }

            // Only text values are checked. Any other type is rejected with the special-character
            // message.
            if (inputValue is MultiLanguageString || inputValue is string)
            {
                string ruleInput = inputValue.ToString();
                // Each step returns at the first failure. A passing step resets the state to OK,
                // so only the last failing step's message remains.
                if (ValidateNullOrEmpty(ruleInput, errorInfo) == false)
                {
                    return false;
                }

                // Whitespace-only names get the same message as empty names.
                if (ValidateWhitespace(ruleInput, errorInfo) == false)
                {
                    return false;
                }

                // Length is counted after trimming, so "  abc  " counts as 3 characters.
                ruleInput = ruleInput.Trim();
                if (ValidateLength(ruleInput, errorInfo) == false)
                {
                    return false;
                }
            }
            else
            {
                return SetInvalidErrorInfo(errorInfo, Resources.Validation.Error_SpecialCharacterValidation);
            }

            return SetValidErrorInfo(errorInfo);
        }

        /// <summary>
        /// Validate the string if null or empty
        /// </summary>
        /// <param name="inputValue">name string</param>
        /// <param name="errorInfo">error information regarding the value</param>
        /// <returns>true if its valid otherwise false</returns>
        private bool ValidateNullOrEmpty(string inputValue, IErrorInfo errorInfo)
        {
            if (string.IsNullOrEmpty(inputValue))
            {
                return SetInvalidErrorInfo(errorInfo, Resources.Validation.Error_WhiteSpaceValidation);
            }

            return SetValidErrorInfo(errorInfo);
        }

        /// <summary>
        /// Validate the string contains whitepsace
        /// </summary>
        /// <param name="inputValue">name string</param>
        /// <param name="errorInfo">error information regarding the value</param>
        /// <returns>true if its valid otherwise false</returns>
        private bool ValidateWhitespace(string inputValue, IErrorInfo errorInfo)
        {
            if (string.IsNullOrEmpty(inputValue.Trim()))
            {
                return SetInvalidErrorInfo(errorInfo, Resources.Validation.Error_WhiteSpaceValidation);
            }

            return SetValidErrorInfo(errorInfo);
        }

        /// <summary>
        /// Validate the allowed length of the string
        /// </summary>
        /// <param name="inputValue">name string</param>
        /// <param name="errorInfo">error information regarding the value</param>
        /// <returns>true if its valid otherwise false</returns>
        private bool ValidateLength(string inputValue, IErrorInfo errorInfo)
        {
            // For example, 128 characters pass and 129 fail.
            if (inputValue.Length < 0 || inputValue.Length > 128)
            {
                return SetInvalidErrorInfo(errorInfo, EditorResource.Error_RuleCharacterLengthValidation);
            }

            return SetValidErrorInfo(errorInfo);
        }

        /// <summary>
        /// Sets an error info based on the provided resource value.
        /// </summary>
        /// <param name="errorInfo">Error information object.</param>
        /// <param name="resourceValue">Localized error text.</param>
        /// <returns>Returns always false. Indicates that the validation fails.</returns>
        private bool SetInvalidErrorInfo(IErrorInfo errorInfo, string resourceValue)
        {
            errorInfo.ErrorDescription = resourceValue;
            errorInfo.ErrorState = ErrorState.UserInputError;

            // Unlike the other validators here, a failure returns false, so the name is rejected
            // and not kept.
            return false;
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
