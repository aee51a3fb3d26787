/*
 * Accepts a scope value only when its lower-cased text is in the list given at construction, and
 * reports the result through IErrorInfo. A null input is handled on its own: it is Valid when the
 * constructor allowed nulls and an Error described as "NullValue" otherwise. A non-null value that
 * matches gets the Information state with the scope hint text.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Validator
{
    internal class ScopeValidator : IPropertyValidateValue
    {
        private readonly bool m_IsNullValueAllowed;
        private readonly List<string> m_PossibleSolution;

        public ScopeValidator(bool isNullValueAllowed, List<string> collection = null)
        {
            m_IsNullValueAllowed = isNullValueAllowed;
            // The list is kept as given; a missing list counts as empty. Lookups lower the input first and Contains is
            // case-sensitive, so only lower-case entries can match.
            m_PossibleSolution = collection ?? new List<string>();
        }

        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            if (errorInfo == null) { throw new ArgumentNullException("errorInfo"); }

            // Null never reaches PropertyValueValidation, so ToString there cannot be called on
            // null.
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
                errorInfo.ErrorDescription = "NullValue";
                errorInfo.ErrorState = ErrorState.Error;
                return false;
            }

            errorInfo.ErrorState =ErrorState.Valid;
            return true;
        }

       

        /// <summary>
        /// The value is lower-cased but not trimmed before the lookup. With a list of
        /// {"global","local"}, the input "Local" becomes "local" and passes, but " local" stays "
        /// local" and fails. A blank value fails before the list is searched.
        /// </summary>
        private bool PropertyValueValidation(object inputValue, IErrorInfo errorInfo)
        {
            string propertyValue = inputValue.ToString();
            if (string.IsNullOrEmpty(propertyValue.Trim()) || !m_PossibleSolution.Contains(propertyValue.ToLower(CultureInfo.CurrentCulture)))
            {
                return SetErrorInfo(errorInfo);
            }
            
            SetInformationMessage(Scope.Information_Scope, errorInfo);
            return true;
        }

        private static void SetInformationMessage(string informationMsg, IErrorInfo errorInfo)
        {
            errorInfo.ErrorDescription = informationMsg;
            errorInfo.ErrorState = ErrorState.Information;
        }

      
        /// <summary>
        /// Only the state is set; ErrorDescription keeps whatever an earlier validation left in it.
        /// </summary>
        private static bool SetErrorInfo(IErrorInfo errorInfo)
        {
            errorInfo.ErrorState = ErrorState.Error;
            return false;
        }
    }
}
