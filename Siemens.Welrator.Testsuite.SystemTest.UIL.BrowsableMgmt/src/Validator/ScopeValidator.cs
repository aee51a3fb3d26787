/*
 * Accepts a value only when it appears in a list of allowed strings supplied at construction. A
 * constructor flag decides how null is treated. For null input, IsProvidedValueNull returns the
 * flag's verdict. For other input, the string form must not be blank, and its lower-cased form in
 * the current culture must be in the list. Failures set ErrorState.Error. Passing values get an
 * Information state with a scope hint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Common = Siemens.Welrator.Testsuite.SystemTest.Common;


namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Validator
{
    internal class ScopeValidator : IPropertyValidateValue
    {
        private readonly bool m_IsNullValueAllowed;

        private readonly List<string> m_PossibleSolution;

        /// <summary>
        /// The list may be omitted, but it is used for every non-null value. Without it, only null
        /// input can be checked. Contains uses the list's default string equality, so only entries
        /// stored in lower case can match the lowered input.
        /// </summary>
        public ScopeValidator(bool isNullValueAllowed, List<string> collection = null)
        {
            m_IsNullValueAllowed = isNullValueAllowed;
            m_PossibleSolution = collection;
        }

        /// <summary>
        /// Validates the property value
        /// </summary>
        /// <param name="inputValue">Value to be validated</param>
        /// <param name="errorInfo">ErrorDescription object</param>
        /// <param name="typeContext">Type descriptor context</param>
        /// <param name="cultureInfo">Culture Info</param>
        /// <returns>If the property value is valid or not</returns>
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

            if (!PropertyValueValidation(inputValue, errorInfo))
            {
                return false;
            }
            return true;
        }


        private bool IsProvidedValueNull(IErrorInfo errorInfo)
        {
            if (!m_IsNullValueAllowed)
            {
                // This is a literal text, not a resource string, so it shows unchanged in every
                // culture.
                errorInfo.ErrorDescription = "NullValue";
                errorInfo.ErrorState = ErrorState.Error;
                return false;
            }

            // A permitted null sets Success but keeps whatever ErrorDescription was already there.
            errorInfo.ErrorState = ErrorState.Success;
            return true;
        }

        /// <summary>
        /// Validates the property value
        /// </summary>
        /// <param name="inputValue">Value to be validated</param>
        /// <param name="errorInfo">ErrorDescription object</param>
        /// <returns>If the property value is valid or not</returns>
        private bool PropertyValueValidation(object inputValue, IErrorInfo errorInfo)
        {
            string valueToValidate = inputValue.ToString();

            // Trim is used only for the blank test; the lookup uses the untrimmed value. With
            // "local" in the list, "Local" lowers to "local" and passes, but " local" fails.
            if (string.IsNullOrEmpty(valueToValidate.Trim()) || !m_PossibleSolution.Contains(valueToValidate.ToLower(CultureInfo.CurrentCulture)))
            {
                return SetErrorInfo(errorInfo);
            }
            SetInformationMessage(Common.StringResources.Editor.Information_Scope, errorInfo);
            return true;
        }

        private static void SetInformationMessage(string informationMsg, IErrorInfo errorInfo)
        {
            errorInfo.ErrorDescription = informationMsg;
            errorInfo.ErrorState = ErrorState.Information;
        }

        /// <summary>
        /// Only the state is set here. Any earlier ErrorDescription in errorInfo stays in place.
        /// </summary>
        private static bool SetErrorInfo(IErrorInfo errorInfo)
        {
            errorInfo.ErrorState = ErrorState.Error;
            return false;
        }

    }
}
