using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator
{
    /// <summary>
    /// This class is responsible to validate the value of a MetaData.
    /// </summary>
    internal class MetaDataValueValidator : IPropertyValidateValue
    {
        /// <summary>
        /// Set to get if empty / null value is allowed to set.
        /// </summary>
        private readonly bool m_IsNullValueAllowed;

        /// <summary>
        /// Set to get if empty / null value is allowed to set.
        /// </summary>
        private readonly bool m_IsEmptyValueAllowed;

        /// <summary>
        /// Instance to Rule DO
        /// </summary>
        private readonly IRuleDO m_RuleDo;

        /// <summary>
        /// The value of a Version field should match this regular expression
        /// </summary>
        private const string VersionRegularExpression = @"^\d{1,2}\.\d{1,2}$";

        /// <summary>
        /// Constant for the version validation resource
        /// </summary>
        private const string VersionValidation = "VersionValidation";

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaDataValueValidator"/> class.
        /// </summary>
        /// <param name="isNullValueAllowed">If empty / null value allowed.</param>
        /// <param name="isEmptyValueAllowed">If empty value allowed.</param>
        /// <param name="ruleDo">IRuleDO instance</param>
        internal MetaDataValueValidator(bool isNullValueAllowed, bool isEmptyValueAllowed, IRuleDO ruleDo)
        {
            // Null and empty values are handled separately: null is a null reference, and empty is
            // a ToString() result of zero length.
            m_IsNullValueAllowed = isNullValueAllowed;
            m_IsEmptyValueAllowed = isEmptyValueAllowed;

            if (ruleDo == null)
            {
                throw new System.ArgumentNullException("ruleDo");
            }

            m_RuleDo = ruleDo;
        }

        /// <summary>
        /// This method validates the new value of a MetaData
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

            if (inputValue == null)
            {
                return IsProvidedValueNull(errorInfo);
            }

            string input = inputValue.ToString();
            // A whitespace-only string is not empty here and goes on to the property checks.
            if (string.IsNullOrEmpty(input))
            {
                return IsProvidedValueEmpty(errorInfo);
            }

            // The rule's "Property" attribute chooses the check, not the value itself. A rule
            // without that attribute fails at this lookup.
            if (m_RuleDo.Attributes["Property"].Equals("Version"))
            {
                // Requires one or two digits, a dot, then one or two digits. For example "1.0" and
                // "12.34" pass, while "1", "1.234" and "v1.0" fail.
                if (!new Regex(VersionRegularExpression).IsMatch(input))
                {
                    // This is the only message localized with the caller's culture; the others use
                    // EditorResource texts directly.
                    errorInfo.ErrorDescription = new Automation.Basics.MultiLanguageString(VersionValidation, typeof(EditorResource)).ToString(cultureInfo);
                    errorInfo.ErrorState = ErrorState.UserInputError;
                    // A bad version is only marked as an error. The value is still accepted, like
                    // every other result of this validator.
                    return true;
                }
            }
            else if (m_RuleDo.Attributes["Property"].Equals("Comment"))
            {
                // Comments have no length limit.
                errorInfo.ErrorState = ErrorState.OK;
                return true;
            }
            else
            {
                // The limit is 1 to 125 characters. Empty text is already handled above, so in
                // practice only longer text triggers this, for example 126 characters.
                if (inputValue.ToString().Length < 1 || inputValue.ToString().Length > MinMaxForRuleConstants.MaxforMetadata)
                {
                    return SetInvalidErrorInfo(errorInfo, EditorResource.MetadataLengthError);
                }

                return SetValidErrorInfo(errorInfo);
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
        /// Checks whether there is no value set by the user.
        /// </summary>
        /// <param name="errorInfo">Object that contains the error information.</param>
        /// <returns>Returns false, if null value is not allowed.</returns>
        private bool IsProvidedValueEmpty(IErrorInfo errorInfo)
        {
            // if Accept null values, return ok
            if (m_IsEmptyValueAllowed)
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
