using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.WorkflowHandler;
using Resources = Siemens.Welrator.Testsuite.Common.Resources.Resources;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator
{
	/// <summary>
	/// Class to validate the given name input with REsource and CONSTANT property constraints.
	/// </summary>
	internal class RulesetNameValidator : IPropertyValidateValue
	{
		#region Private Fields

		/// <summary>
		/// The Browsable Instance of Ruleset.
		/// </summary>
		private readonly IBrowsable m_Browsable = null;

		/// <summary>
		/// The DomainObject Instance of Ruleset.
		/// </summary>
		private readonly IDomainObject m_DomainObject = null;

		#endregion

		#region Internal properties

		/// <summary>
		/// The Ruleset name need to be shipped to editor.
		/// </summary>
		internal string RulesetName;

		#endregion

		#region Internal methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="browsable"><see cref="IBrowsable"/>IBrowsable Instance of Ruleset.</param>
		/// <param name="domainObject"><see cref="IDomainObject"/>IDomainObject Instance of Ruleset.</param>
		public RulesetNameValidator(IBrowsable browsable, IDomainObject domainObject)
		{
			// The domain object is read at once below, so a null domainObject makes construction
			// fail.
			m_Browsable = browsable;
			m_DomainObject = domainObject;

			// This holds the last accepted name. Input equal to it is not run through the full
			// rule chain again.
			RulesetName = m_DomainObject.Name;
		}

		#endregion Internal methods

		#region IPropertyValidateValue Members

		/// <summary>
		/// Validates the input string against the validator constraints( for validating characters/symbols/length/keywords etc.).
		/// </summary>
		/// <param name="inputValue">The input value to be validated.</param>
		/// <param name="typeContext">Type context descriptor instance(can be used to find out the model/view associated with the given property).</param>
		/// <param name="cultureInfo">Current culture info.</param>
		/// <param name="errorInfo">Object representing the error that can be associated with this properties editor view.</param>
		/// <returns>Returns true if validation is successful else false.</returns>
		public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			if (inputValue == null)
			{
				throw new ArgumentNullException(nameof(inputValue));
			}
			if (errorInfo == null)
			{
				throw new ArgumentNullException(nameof(errorInfo));
			}

			// Inputs that are not strings skip every check and are reported as valid at the end.
			if (inputValue is string localName)
			{
				// The comparison trims the input and ignores case under the current culture, so "
				// Abc " matches a stored "abc".
				bool canRename = string.Equals(localName.ToString().Trim(), RulesetName, StringComparison.CurrentCultureIgnoreCase);
				// The full chain runs unless the input matches the stored name and also passes the
				// length check. ValidateLength writes errorInfo even here, and every later step
				// overwrites it, so errorInfo reflects the last check that ran.
				if (!canRename || !ValidateLength(localName.Trim(), errorInfo))
				{
					// The untrimmed text is kept so the whitespace check below can see leading and
					// trailing blanks.
					string myInput = inputValue.ToString();
					if (!ValidateNullOrEmpty(myInput, errorInfo))
					{
						return false;
					}

					// The whitespace check runs before trimming. Length, keyword and uniqueness
					// checks then see the trimmed text.
					bool retValue = ValidateWhitespace(myInput, errorInfo);
					myInput = myInput.Trim();
					if (!retValue)
					{
						return false;
					}

					if (!ValidateLength(myInput, errorInfo))
					{
						return false;
					}

					// The checks are ordered from cheap to expensive. The uniqueness check calls a
					// workflow, so it runs only after all local checks pass.
					if (!ValidateFileSystemReservedKeywords(myInput, errorInfo))
					{
						return false;
					}

					if (!ValidateUniqueName(myInput, errorInfo))
					{
						return false;
					}

					// The stored name changes only after every check passes, so a rejected input
					// never becomes the comparison baseline.
					RulesetName = myInput;
				}
			}

			return SetValidErrorInfo(errorInfo);
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Method to find if the given input is null or Empty.
		/// </summary>
		/// <param name="inputValue">input value.</param>
		/// <param name="errorInfo">error Info.</param>
		/// <returns>true for valid have no null, empty else false.</returns>
		private bool ValidateNullOrEmpty(string inputValue, IErrorInfo errorInfo)
		{
			var validator = new NameValidator();
			// A false result from NameValidator counts as valid here. Empty input is reported with
			// the whitespace message.
			if (!validator.ValidateNullOrEmpty(inputValue))
			{
				return SetValidErrorInfo(errorInfo);
			}

			return SetInvalidErrorInfo(errorInfo, Resources.Validation.Error_WhiteSpaceValidation);
		}

		/// <summary>
		/// Method to find if the given input is White spaces.
		/// </summary>
		/// <param name="inputValue">intput value.</param>
		/// <param name="errorInfo">error Info.</param>
		/// <returns>true for valid Name, else false.</returns>
		private bool ValidateWhitespace(string inputValue, IErrorInfo errorInfo)
		{
			var validator = new NameValidator();
			// As above, a false result from NameValidator counts as valid.
			if (!validator.ValidateWhitespace(inputValue))
			{
				return SetValidErrorInfo(errorInfo);
			}

			return SetInvalidErrorInfo(errorInfo, Resources.Validation.Error_WhiteSpaceValidation);
		}

		/// <summary>
		/// Method to validate input is verified with given character length.
		/// </summary>
		/// <param name="inputValue">input value.</param>
		/// <param name="errorInfo">error Info.</param>
		/// <returns>true for valid Name, else false.</returns>
		private bool ValidateLength(string inputValue, IErrorInfo errorInfo)
		{
			var validator = new NameValidator();
			// The sense is reversed compared with the other helpers: a true result from
			// NameValidator is reported as a length error.
			if (validator.ValidateLength(inputValue))
			{
				return SetInvalidErrorInfo(errorInfo, Resources.Validation.Error_PnvCharacterLengthValidation);
			}

			return SetValidErrorInfo(errorInfo);
		}

		/// <summary>
		/// Method to find if the given input have Illegal File systems char.
		/// Check against the Reserved keyword .
		/// </summary>
		/// <param name="inputValue">intput value.</param>
		/// <param name="errorInfo">error Info.</param>
		/// <returns>true for valid Name, else false.</returns>
		private bool ValidateFileSystemReservedKeywords(string inputValue, IErrorInfo errorInfo)
		{
			var validator = new NameValidator();
			if (!validator.ValidateFileSystemReservedKeywords(inputValue))
			{
				return SetValidErrorInfo(errorInfo);
			}

			return SetInvalidErrorInfo(errorInfo, Resources.Validation.Error_SpecialCharacterValidation);
		}

		/// <summary>
		/// Validats if the new Name is proper and global new Name.
		/// </summary>
		/// <param name="inputValue">input value.</param>
		/// <param name="errorInfo">error Info.</param>
		/// <returns>true for valid Name, else false.</returns>
		private bool ValidateUniqueName(string inputValue, IErrorInfo errorInfo)
		{
			// The session is resolved from the browsable's working context, so the browsable must
			// provide an IWorkingContextProvider.
			SessionInformation sessionInformation = StyleguideManager.GetSessionInstance(m_Browsable.GetService<IWorkingContextProvider>().WorkingContext);

			var uniqueNameWF = new WfRulesetUniqueName();
			IWorkflowResult workflowResult = uniqueNameWF.Unique(sessionInformation, m_DomainObject, inputValue);

			// A null workflow result fails the check the same way as a non-success status.
			if (workflowResult?.Status != Status.Success)
			{
				return SetInvalidErrorInfo(errorInfo, Resources.Validation.Error_UniqueNameValidation);
			}

			return SetValidErrorInfo(errorInfo);
		}

		/// <summary>
		/// Sets the given error information as invalid with the specifed resource value.
		/// </summary>
		/// <param name="errorInfo">true if the validation is successful otherwise false.</param>
		/// <param name="resourceValue">The value to describe as an error message.</param>
		/// <returns>false.</returns>
		private bool SetInvalidErrorInfo(IErrorInfo errorInfo, string resourceValue)
		{
			errorInfo.ErrorDescription = resourceValue;
			errorInfo.ErrorState = ErrorState.Error;

			// Returning false lets callers return this call directly from a failed check.
			return false;
		}

		/// <summary>
		/// Sets the given error information as valid.
		/// </summary>
		/// <param name="errorInfo">Error information to be set as valid.</param>
		/// <returns>true.</returns>
		private bool SetValidErrorInfo(IErrorInfo errorInfo)
		{
			errorInfo.ErrorState = ErrorState.Valid;
			return true;
		}
		#endregion
	}
}
