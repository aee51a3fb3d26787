using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Styleguide.Common;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator
{
	/// <summary>
	/// Class to validate the given value input for rule .
	/// </summary>
	internal class ValueValidator : IPropertyValidateValue
	{
		#region Private Fields

		/// <summary>
		/// Value to indicate whether the property is having a null value or not.
		/// </summary>
		private readonly bool m_IsEmptyValueAllowed;
		#endregion

		#region Constructor and Destructor

		/// <summary>
		/// Initializes a new instance of the ValueValidator class.
		/// </summary>
		/// <param name="isEmptyValueAllowed">A value indicating whether value can be empty.</param>
		internal ValueValidator(bool isEmptyValueAllowed)
		{
			// When false, an empty string or an empty multi-language text is reported with the
			// NullValue message.
			m_IsEmptyValueAllowed = isEmptyValueAllowed;
		}

		#endregion

		#region Public Methods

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
			if (errorInfo == null)
			{
				throw new ArgumentNullException(nameof(errorInfo));
			}
			// Any other type, including null, is reported as valid without further checks.
			if (!(inputValue is string || inputValue is MultiLanguageString))
			{
				return SetValidErrorInfo(errorInfo);
			}
			else
			{
				// A MultiLanguageString is checked through its ToString text.
				string value = inputValue.ToString();
				if (string.IsNullOrEmpty(value))
				{
					// An empty text is not measured for length. Whether it is accepted depends
					// only on the constructor flag.
					return IsProvidedValueEmpty(errorInfo);
				}
				else
				{
					// At most 128 characters are allowed: 128 passes and 129 is a length error.
					if (value.Length < 1 || value.Length > 128)
					{
						return SetInvalidErrorInfo(errorInfo, EditorResource.LengthError);
					}
				}
			}

			return SetValidErrorInfo(errorInfo);
		}

		/// <summary>
		/// Check whether the provided input value is valid or not.
		/// </summary>
		/// <param name="errorInfo">Error info of the property to be set.</param>
		/// <returns>Return true if provided value is valid otherwise false.</returns>
		private bool IsProvidedValueEmpty(IErrorInfo errorInfo)
		{
			if (m_IsEmptyValueAllowed)
			{
				return SetValidErrorInfo(errorInfo);
			}

			return SetInvalidErrorInfo(errorInfo, EditorResource.NullValue);
		}

		/// <summary>
		/// Sets the given error information as invalid with the specifed resource value.
		/// </summary>
		/// <param name="errorInfo">true if the validation is successful otherwise false.</param>
		/// <param name="resourceValue">The value to describe as an error message.</param>
		/// <returns>true.</returns>
		private bool SetInvalidErrorInfo(IErrorInfo errorInfo, string resourceValue)
		{
			errorInfo.ErrorDescription = resourceValue;
			errorInfo.ErrorState = ErrorState.Error;

			return true;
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
