/*
 * Checks a folder path typed into a UI property and reports the outcome through an IErrorInfo
 * rather than through the return value. ValidateValue cleans the input text and passes it to
 * FolderPathValidator. SetErrorInfo then turns the resulting enum into a message from
 * StringResources.Scope and an ErrorState. Only Success gives Valid with an empty description,
 * Empty gives InvalidAllowButNotSet, and the other four results give Invalid.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using static Siemens.Welrator.Testsuite.SystemTest.UIL.View.Utility.FolderPathUtility;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.ScopeSelector
{
    /// <summary>
    /// Holds no state, and each call builds its own FolderPathValidator, so one instance can serve
    /// any number of validations.
    /// </summary>
    internal class FolderPathUiValidator : IPropertyValidateValue
    {
        /// <summary>
        /// Always returns true; the outcome is reported only through errorInfo.
        /// </summary>
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext,
            CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // A null errorInfo or null input throws instead of being reported as an error state,
            // so an empty path must arrive as an empty string, not as null.
            if (errorInfo == null)
                throw new ArgumentNullException(nameof(errorInfo));
            if (inputValue == null)
                throw new ArgumentNullException(nameof(inputValue));

            // The invisible U+202A character is removed before validation so pasted paths are
            // judged on their visible text.
            FolderPathValidationResult validationResult = new FolderPathValidator().Validate(inputValue.ToString().RemoveLeftToRightEmbeddingUnicodeCharacter());

            // Every handled case writes both ErrorDescription and ErrorState, so an error left
            // from an earlier call is cleared once the path becomes valid.
            SetErrorInfo(errorInfo, validationResult);
            return true;
        }

        private void SetErrorInfo(IErrorInfo errorInfo, FolderPathValidationResult validationResult)
        {
            switch (validationResult)
            {
                case FolderPathValidationResult.Success:
                    errorInfo.ErrorDescription = String.Empty;
                    errorInfo.ErrorState = ErrorState.Valid;
                    break;
                // An empty path is marked InvalidAllowButNotSet rather than Invalid, so it is
                // reported differently from a wrong path.
                case FolderPathValidationResult.Empty:
                    errorInfo.ErrorDescription = StringResources.Scope.FolderPathEmptyErrorMessage;
                    errorInfo.ErrorState = ErrorState.InvalidAllowButNotSet;
                    break;
                case FolderPathValidationResult.Invalid:
                    errorInfo.ErrorDescription = StringResources.Scope.FolderPathInvalidErrorMessage;
                    errorInfo.ErrorState = ErrorState.Invalid;
                    break;
                // TooLong, NotAccessible and Nonexistent differ only in their message and share
                // the Invalid state, so code that reads only ErrorState cannot tell them apart.
                case FolderPathValidationResult.TooLong:
                    errorInfo.ErrorDescription = StringResources.Scope.FolderPathTooLongErrorMessage;
                    errorInfo.ErrorState = ErrorState.Invalid;
                    break;
                case FolderPathValidationResult.NotAccessible:
                    errorInfo.ErrorDescription = StringResources.Scope.FolderPathNotAccessibleErrorMessage;
                    errorInfo.ErrorState = ErrorState.Invalid;
                    break;
                case FolderPathValidationResult.Nonexistent:
                    errorInfo.ErrorDescription = StringResources.Scope.FolderPathDoesNotErrorMessage;
                    errorInfo.ErrorState = ErrorState.Invalid;
                    break;
                // Any new FolderPathValidationResult value must get a case here, or validation
                // throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(validationResult), validationResult, null);
            }
        }
    }
}
