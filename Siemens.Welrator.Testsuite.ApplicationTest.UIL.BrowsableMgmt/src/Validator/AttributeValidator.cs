/*
 * Checks values typed into a testcase attribute and writes the outcome into the caller's
 * IErrorInfo. The property name given at construction picks the rule: Author and Version are
 * checked by the shared AuthorValidator and VersionValidator, Comment is always accepted, and any
 * other name passes without touching errorInfo. A value that passes is reported with the
 * Information state and a property-specific hint, not with Valid. A failing value gets the Error
 * state and a resource message, and the method returns false.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Validators;
using System;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Validator
{
    internal class AttributeValidator : IPropertyValidateValue
    {
        private readonly string m_PropertyName;

        internal AttributeValidator(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName)) { throw new ArgumentNullException("propertyName"); }
            m_PropertyName = propertyName;
        }

        /// <summary>
        /// Both nulls throw rather than report an error, so callers must not pass a null value for
        /// a cleared field.
        /// </summary>
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            if (errorInfo == null) { throw new ArgumentNullException("errorInfo"); }
            if (inputValue == null) { throw new ArgumentNullException("inputValue"); }
            return PropertyValueValidation(inputValue, errorInfo);
        }

        private bool PropertyValueValidation(object inputValue, IErrorInfo errorInfo)
        {
            string propertyValue = inputValue.ToString();

            // The C# string switch compares exactly, so "author" or "AUTHOR" fall through to the
            // default and are accepted unchecked.
            switch (m_PropertyName)
            {
                case "Author":
                    return ValidateAuthor(propertyValue, errorInfo);

                case "Version":
                    return ValidateVersion(propertyValue, errorInfo);

                case "Comment":
                    SetInformationMessage(TestcasePropertyResource.Information_Message_Comment, errorInfo);
                    break;
            }

            return true;
        }

        /// <summary>
        /// The order matters: an all-blank value such as "   " is reported with the blank-space
        /// message even when its length would also fail, and only non-blank values reach the length
        /// check.
        /// </summary>
        private bool ValidateAuthor(string authorValue, IErrorInfo errorInfo)
        {
            var authorValidator = new AuthorValidator();
            if (authorValidator.ConsistsOfOnlyWhiteSpaces(authorValue))
                return SetErrorInfo(TestcasePropertyResource.AuthorValidationBlankSpace, errorInfo);

            if (!authorValidator.IsValidCharacterLength(authorValue))
                return SetErrorInfo(TestcasePropertyResource.AuthorValidation, errorInfo);

            SetInformationMessage(TestcasePropertyResource.Information_Message_Author, errorInfo);
            return true;
        }

        private bool ValidateVersion(string versionValue, IErrorInfo errorInfo)
        {
            var versionValidator = new VersionValidator();
            if (!versionValidator.IsValid(versionValue))
                return SetErrorInfo(TestcasePropertyResource.VersionValidation, errorInfo);

            SetInformationMessage(TestcasePropertyResource.Information_Message_Version, errorInfo);
            return true;
        }

        private static void SetInformationMessage(string informationMsg, IErrorInfo errorInfo)
        {
            errorInfo.ErrorDescription = informationMsg;
            errorInfo.ErrorState = ErrorState.Information;
        }

        /// <summary>
        /// Returns false so that callers can pass the result straight back as the outcome of the
        /// check.
        /// </summary>
        private static bool SetErrorInfo(string errorMsg, IErrorInfo errorInfo)
        {
            errorInfo.ErrorDescription = errorMsg;
            errorInfo.ErrorState = ErrorState.Error;
            return false;
        }
    }
}
