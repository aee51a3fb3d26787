/*
 * Checks a proposed testcase name after trimming. The null-or-empty, length and reserved-keyword
 * checks run in that order and stop at the first failure, whose localized message is returned
 * through errorMessage.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.BL.Validators
{
    using Siemens.Welrator.Testsuite.Common.Validators;

    using System;

    using Siemens.Welrator.Testsuite.Common.Resources;
    using Resources = Siemens.Welrator.Testsuite.Common.Resources.Resources;

    internal class TestcaseNameValidator
    {
        public bool ValidateTestcaseName(string inputValue, out string errorMessage)
        {
            // Null input throws rather than returning false; an input of only spaces is trimmed to
            // an empty string before it reaches the null-or-empty check.
            if (Object.ReferenceEquals(inputValue, null))
            {
                throw new ArgumentNullException("inputValue");
            }

            string testcaseName = inputValue.ToString().Trim();
            errorMessage = string.Empty;

            if (!this.ValidateNullOrEmpty(testcaseName, out errorMessage))
            {
                return false;
            }

            // The value is trimmed again here, which gives the same string as testcaseName.
            if (! this.ValidateLength(inputValue.ToString().Trim(), out errorMessage))
            {
                return false;
            }

            if (! this.ValidateFileSystemReservedKeywords(testcaseName, out errorMessage))
            {
                return false;
            }

            // On success errorMessage holds the empty string set by the last check.
            return true;
        }

        /// <summary>
        /// Each helper creates its own NameValidator and treats a true result from it as a
        /// violation, mapping that to one resource message; otherwise it clears errorMessage and
        /// returns true.
        /// </summary>
        private bool ValidateNullOrEmpty(string inputValue, out string errorMessage)
        {
            var nameValidator = new NameValidator();
            if (nameValidator.ValidateNullOrEmpty(inputValue))
            {
                errorMessage = Resources.Validation.Error_WhiteSpaceValidation;
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        private bool ValidateLength(string inputValue, out string errorMessage)
        {
            var nameValidator = new NameValidator();
            if (nameValidator.ValidateLength(inputValue))
            {
                errorMessage = Resources.Validation.Error_PnvCharacterLengthValidation;
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        private bool ValidateFileSystemReservedKeywords(string inputValue, out string errorMessage)
        {
            var nameValidator = new NameValidator();
            if (nameValidator.ValidateFileSystemReservedKeywords(inputValue))
            {
                errorMessage = Resources.Validation.Error_SpecialCharacterValidation;
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

    }
}
