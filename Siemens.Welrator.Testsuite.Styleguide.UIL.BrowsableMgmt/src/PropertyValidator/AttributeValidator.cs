using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.Styleguide.Common;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator
{
    /// <summary>
    /// This class enables to validates the string for certain constraints
    /// and sets approriate error message to error info
    /// </summary>
    internal class AttributeValidator : IPropertyValidateValue
	{
        /// <summary>
        /// Selects which rules apply. The switch below compares it case-sensitively against
        /// "Author", "Version" and "Comment".
        /// </summary>
        private readonly string m_PropertyName;

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeValidator"/> class.
        /// </summary>
        /// <param name="propertyName">The property name for validation.</param>
        internal AttributeValidator(string propertyName)
        {
			// An empty name is rejected the same way as null, with ArgumentNullException.
			if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            m_PropertyName = propertyName;
		}

		/// <summary>
		/// Validates the string for certain constraints
		/// and sets approriate error message to error info
		/// </summary>
		/// <param name="inputValue">The string which has to be validated</param>
		/// <param name="typeContext">The type descriptor context</param>
		/// <param name="cultureInfo">The culture info</param>
		/// <param name="errorInfo">The error info</param>
		/// <returns>true if the string is valid, else false.</returns>
		public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			if (errorInfo == null)
			{
				throw new ArgumentNullException("errorInfo");
			}

			if (inputValue == null)
			{
				throw new ArgumentNullException("inputValue");
			}

            // Here the value is validated without typeContext or cultureInfo.
            return PropertyValueValidation(inputValue, errorInfo);
        }

        /// <summary>
        /// Validate the string for certain constraints
        /// and sets approriate error message to error info
        /// </summary>
        /// <param name="inputValue">The string which has to be validated</param>
        /// <param name="errorInfo">The error info</param>
        /// <returns>true if the string is valid, else false.</returns>
        private bool PropertyValueValidation(object inputValue, IErrorInfo errorInfo)
        {
            // Every value is checked as its ToString() text.
            string propertyValueString = inputValue.ToString();
            switch (m_PropertyName)
            {
                case "Author":
                    AuthorValidator authorValidator = new AuthorValidator();
                    // The blank check runs before the length check, so text made only of spaces
                    // gets its own message instead of the length message.
                    if (authorValidator.ConsistsOfOnlyWhiteSpaces(propertyValueString))
                    {
                        return SetErrorInfo(RulesetPropertyResource.AuthorValidationBlankSpace, errorInfo);
                    }
                    if (!authorValidator.IsValidCharacterLength(propertyValueString))
                    {
                        return SetErrorInfo(RulesetPropertyResource.AuthorValidation, errorInfo);
                    }
                    // On success the field shows a hint in the Information state, which replaces
                    // any earlier error text. The method still returns true.
                    SetInformationMessage(RulesetPropertyResource.Information_Message_Author, errorInfo);
                    break;
                case "Version":
                    VersionValidator versionValidator = new VersionValidator();
                    if (!versionValidator.IsValid(propertyValueString))
                    {
                        return SetErrorInfo(RulesetPropertyResource.VersionValidation, errorInfo);
                    }
                    SetInformationMessage(RulesetPropertyResource.Information_Message_Version, errorInfo);
                    break;
                case "Comment":
                    // Comments are never rejected; only the hint is shown.
                    SetInformationMessage(RulesetPropertyResource.Information_Message_Comment, errorInfo);
                    break;
                default:
                    // Any other property name is valid, and errorInfo is left as it was.
                    break;
            }

            return true;
        }
        
        /// <summary>
        /// Method to update the error info message with the provided information message.
        /// </summary>
        /// <param name="informationMsg">Information message that will show in UI as information.</param>
        /// <param name="errorInfo">The error info</param>
        private static void SetInformationMessage(string informationMsg, IErrorInfo errorInfo)
        {
            // The description is set together with the state, so a hint never shows a stale error
            // text.
            errorInfo.ErrorDescription = informationMsg;
            errorInfo.ErrorState = ErrorState.Information;
        }

        /// <summary>
        /// Method to update the error info with the provided message message.
        /// </summary>
        /// <param name="errorMsg">Error message that will show if any validation fails in UI.</param>
        /// <param name="errorInfo">The error info</param>
        /// <returns>returns a FALSE</returns>
        private static bool SetErrorInfo(string errorMsg, IErrorInfo errorInfo)
        {
            errorInfo.ErrorDescription = errorMsg;
            errorInfo.ErrorState = ErrorState.UserInputError;
            return false;
        }
    }
}
