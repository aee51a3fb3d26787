/*
 * Validates a value entered for one property, picking the rule by the property name given at
 * construction. ValidateValue checks its arguments and hands the value's string form to
 * PropertyValueValidation, which sends "Author" to AuthorValidator and "Version" to
 * VersionValidator. "Comment" and any other name pass without checks. The outcome is reported
 * twice: as the return value, and in the caller's IErrorInfo. A failure sets Error with a message;
 * a pass on one of the three known properties sets Information with a hint text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.ValidationSupport;
using Siemens.Welrator.Testsuite.Common.Validators;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Validator
{
    internal class AttributeValidator : IPropertyValidateValue
    {
        #region Private fields

        private readonly string m_PropertyName;

        #endregion

        #region Constructor

        internal AttributeValidator(string propertyName)
        {
            // Both null and empty names are rejected, each with ArgumentNullException.
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            m_PropertyName = propertyName;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Validates the given input value. Returns true, if the input value is valid.
        /// </summary>
        /// <param name="inputValue">Input value to validate.</param>
        /// <param name="typeContext">Type descriptor context.</param>
        /// <param name="cultureInfo">Culture info.</param>
        /// <param name="errorInfo">Output, if validation fails.</param>
        /// <returns>True, if the validation succeeds.</returns>
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            if (errorInfo == null)
            {
                throw new ArgumentNullException("errorInfo");
            }

            if (null == inputValue)
            {
                throw new ArgumentNullException("inputValue");
            }

            return PropertyValueValidation(inputValue, errorInfo);
        }

        #endregion

        #region Private Methods

        private bool PropertyValueValidation(object inputValue, IErrorInfo errorInfo)
        {

            string valueToValidate = inputValue.ToString();

            // The string switch matches case-sensitively, so "author" falls to default and is
            // accepted unchecked. On the default path errorInfo is left exactly as the caller
            // passed it.
            switch (m_PropertyName)
            {
                case "Author":
                    {
                        return ValidateAuthor(valueToValidate, errorInfo);
                    }
                case "Version":
                    {
                        return ValidateVersion(valueToValidate, errorInfo);
                    }
                case "Comment":
                    {
                        // Comment text has no rule. It only gets a hint message, then breaks out
                        // to the shared true result.
                        SetInformationMessage(Common.StringResources.TestcasePropertyResource.Information_Message_Comment, errorInfo);
                        break;
                    }
                default:
                    break;
            }

            return true;
        }

        private bool ValidateAuthor(string authorValue, IErrorInfo errorInfo)
        {
            AuthorValidator authorvalidator = new AuthorValidator();
            // The blank check runs before the length check. A whitespace-only value that also
            // breaks the length rule therefore reports only the blank-space message.
            if (authorvalidator.ConsistsOfOnlyWhiteSpaces(authorValue))
            {
                return SetErrorInfo(Common.StringResources.TestcasePropertyResource.AuthorValidationBlankSpace, errorInfo);
            }

            if (!(authorvalidator.IsValidCharacterLength(authorValue)))
            {
                return SetErrorInfo(Common.StringResources.TestcasePropertyResource.AuthorValidation, errorInfo);
            }

            SetInformationMessage(Common.StringResources.TestcasePropertyResource.Information_Message_Author, errorInfo);
            return true;
        }

        private bool ValidateVersion(string versionValue, IErrorInfo errorInfo)
        {
            VersionValidator versionValidator = new VersionValidator();
            if (!(versionValidator.IsValid(versionValue)))
            {
                return SetErrorInfo(Common.StringResources.TestcasePropertyResource.VersionValidation, errorInfo);
            }

            SetInformationMessage(Common.StringResources.TestcasePropertyResource.Information_Message_Version, errorInfo);
            return true;
        }

        /// <summary>
        /// Information is the state used for a passing value that still shows a hint to the user.
        /// </summary>
        private static void SetInformationMessage(string informationMsg, IErrorInfo errorInfo)
        {
            errorInfo.ErrorDescription = informationMsg;
            errorInfo.ErrorState = ErrorState.Information;
        }

        /// <summary>
        /// Returns false so failing checks can return its result directly.
        /// </summary>
        private static bool SetErrorInfo(string errorMsg, IErrorInfo errorInfo)
        {
            errorInfo.ErrorDescription = errorMsg;
            errorInfo.ErrorState = ErrorState.Error;
            return false;
        }

        #endregion
    }
}
