/*
 * Checks a proposed test case name in three steps: blank, length, then file-system reserved words.
 * Each step is handed to a fresh NameValidator, and the first step that fails stops the chain and
 * returns its localized message through the out parameter. A true answer from NameValidator means
 * the name failed that step.
 */
using System;

using Siemens.Welrator.Testsuite.Common.Resources;
using Resources = Siemens.Welrator.Testsuite.Common.Resources.Resources;
using Siemens.Welrator.Testsuite.Common.Validators;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Validators
{
	internal class TestcaseNameValidator
	{
		public bool ValidateTestcaseName(string inputValue, out string errorMessage)
		{
			if (inputValue == null)
			{
				throw new ArgumentNullException("inputValue");
			}

			// Trimming first means a name made only of spaces counts as empty, and surrounding
			// spaces do not count toward the length limit.
			string nameToCheck = inputValue.ToString().Trim();

			errorMessage = string.Empty;
			if (!ValidateNullOrEmpty(nameToCheck, out errorMessage))
			{
				return false;
			}

			// This is the same trimmed text as nameToCheck, so the length check sees "  abc  " as
			// three characters.
			if (!ValidateLength(inputValue.ToString().Trim(), out errorMessage))
			{
				return false;
			}

			if (!ValidateFileSystemReservedKeywords(nameToCheck, out errorMessage))
			{
				return false;
			}

			return true;
		}

		private bool ValidateNullOrEmpty(string inputValue, out string errorMessage)
		{
			var nameValidator = new NameValidator();

			if(nameValidator.ValidateNullOrEmpty(inputValue))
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

			if(nameValidator.ValidateFileSystemReservedKeywords(inputValue))
			{
				errorMessage = Resources.Validation.Error_SpecialCharacterValidation;
				return false;
			}

			errorMessage = string.Empty;
			return true;
		}
	}
}
