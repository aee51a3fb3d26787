using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator
{
    /// <summary>
    /// This class is responsible to validate the value of a ListBox.
    /// </summary>
    internal class ListValidator : IPropertyValidateValue
    {
        /// <summary>
        /// Set to get if empty / null value is allowed to set.
        /// </summary>
        private bool m_IsNullValueAllowed;

        /// <summary>
        /// Set to get if empty / null value is allowed to set.
        /// </summary>
        private bool m_IsEmptyValueAllowed;

        /// <summary>
        /// Set to get if invalid value is allowed to set.
        /// </summary>
        private bool m_AcceptInvalidValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListValidator"/> class.
        /// </summary>
        /// <param name="isNullValueAllowed">Is null value allowed</param>
        /// <param name="isEmptyValueAllowed">Is empty value allowed</param>
        /// <param name="acceptInvalidValue">Is invalid value allowed</param>
        internal ListValidator(bool isNullValueAllowed, bool isEmptyValueAllowed, bool acceptInvalidValue = true)
        {
            // With acceptInvalidValue left at its default of true, invalid input is flagged in
            // errorInfo but the method still returns true, so the value is kept.
            m_IsNullValueAllowed = isNullValueAllowed;
            m_IsEmptyValueAllowed = isEmptyValueAllowed;
            m_AcceptInvalidValue = acceptInvalidValue;
        }

        /// <summary>
        /// This method validates the new value of a ListBox
        /// </summary>
        /// <param name="inputValue">Brand new value, that will be validate by this method.</param>
        /// <param name="typeContext">Describes the context of this operation.</param>
        /// <param name="cultureInfo">Specifies the culture info.</param>
        /// <param name="errorInfo">Returns error message for user.</param>
        /// <returns>Returns true, if the provided input is valid, otherwise false.</returns>
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // All three arguments are required, even on paths that do not use typeContext.
            if (inputValue == null)
            {
                throw new ArgumentNullException("inputValue");
            }

            if (typeContext == null)
            {
                throw new ArgumentNullException("typeContext");
            }

            if (errorInfo == null)
            {
                throw new ArgumentNullException("errorInfo");
            }

            // This is an exact type match, so an instance of a derived type does not take this
            // branch.
            if (inputValue.GetType() == typeof(MultiLanguageString))
            {
                return MultiLanguageStringHandling((MultiLanguageString)inputValue, typeContext, errorInfo);
            }

            if (inputValue is string)
            {
                return StringHandling(inputValue.ToString(), typeContext, errorInfo);
            }
            
            // Values that are neither MultiLanguageString nor string are accepted without any
            // check.
            return SetValidErrorInfo(errorInfo);
        }
        
        /// <summary>
        /// Validates the new value of a string.
        /// </summary>
        /// <param name="input">Brand new value, that will be validate by this method.</param>
        /// <param name="typeContext">Describes the context of this operation.</param>
        /// <param name="errorInfo">Returns error message for user.</param>
        /// <returns>Returns true, if the provided input is valid, otherwise false.</returns>
        private bool StringHandling(string input, ITypeDescriptorContext typeContext, IErrorInfo errorInfo)
        {
            if (input == null)
            {
                return IsProvidedValueNull(errorInfo);
            }

            // Text made only of whitespace counts as empty. Null and empty both report the
            // NullValue text.
            if (string.IsNullOrEmpty(input.Trim()))
            {
                return IsProvidedValueEmpty(errorInfo);
            }

            // The context must supply a property adapter; any other context is a caller error.
            IPropertyAdapter propertyAdapter = (typeContext as IPETypeDescriptorContext)?.PropertyAdapter;
            if (propertyAdapter == null)
            {
                throw new ArgumentException("typeContext is invalid");
            }

            // Only MultiLanguageString properties are limited to a fixed list, so any non-blank
            // text is valid for other property types.
            if (propertyAdapter.PropertyType != typeof(MultiLanguageString))
            {
                return SetValidErrorInfo(errorInfo);
            }

            var multiLanguageAdapterInformation = propertyAdapter.GetService<IMultiLanguageAdapterInformation>();
            // Without an id collection there is no list to check against, so any text is accepted.
            if (multiLanguageAdapterInformation.IdCollection == null)
            {
                return SetValidErrorInfo(errorInfo);
            }
            
            // Typed text is matched back to a resource id through the display texts of the allowed
            // ids. If no id matches, the value is not one of the list entries.
            var resourceId = MultiLingualStringUtility.GetResourceId(multiLanguageAdapterInformation.IdCollection, multiLanguageAdapterInformation.ResourceType, input);
            if (resourceId == null)
            {
                return SetInvalidErrorInfo(errorInfo, EditorResource.InvalidValue);
            }

            return SetValidErrorInfo(errorInfo);
        }

        /// <summary>
        /// Validate the new value of a MultiLanguageString.
        /// </summary>
        /// <param name="input">Brand new value, that will be validate by this method.</param>
        /// <param name="typeContext">Describes the context of this operation.</param>
        /// <param name="errorInfo">Returns error message for user.</param>
        /// <returns>Returns true, if the provided input is valid, otherwise false.</returns>
        private bool MultiLanguageStringHandling(MultiLanguageString input, ITypeDescriptorContext typeContext, IErrorInfo errorInfo)
        {
            if (input == null)
            {
                return IsProvidedValueNull(errorInfo);
            }

            // The invariant-culture text decides emptiness, so a value that is blank in that
            // culture counts as empty.
            if (string.IsNullOrEmpty(input.ToString(CultureInfo.InvariantCulture).Trim()))
            {
                return IsProvidedValueEmpty(errorInfo);
            }

            IPropertyAdapter propertyAdapter = (typeContext as IPETypeDescriptorContext)?.PropertyAdapter;
            if (propertyAdapter == null)
            {
                throw new ArgumentException("typeContext is invalid");
            }

            if (propertyAdapter.PropertyType != typeof(MultiLanguageString))
            {
                return SetValidErrorInfo(errorInfo);
            }

            var multiLanguageAdapterInformation = propertyAdapter.GetService<IMultiLanguageAdapterInformation>();
            List<string> listOfLocIds = multiLanguageAdapterInformation.IdCollection;
            if (listOfLocIds == null)
            {
                return SetValidErrorInfo(errorInfo);
            }

            // Check resource Id
            if (!listOfLocIds.Contains(input.ResourceId))
            {
                return SetInvalidErrorInfo(errorInfo, EditorResource.InvalidValue);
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
        /// <returns>Returns whether invalid values are accepted.</returns>
        private bool SetInvalidErrorInfo(IErrorInfo errorInfo, string resourceValue)
        {
            errorInfo.ErrorDescription = resourceValue;
            errorInfo.ErrorState = ErrorState.UserInputError;

            // The return value follows the acceptInvalidValue setting, while the error state is
            // always set.
            return m_AcceptInvalidValue;
        }

        /// <summary>
        /// Sets a error info that the validation was successful.
        /// </summary>
        /// <param name="errorInfo">Error information object.</param>
        /// <returns>Returns always true. Indicates that the validation was successfull.</returns>
        private bool SetValidErrorInfo(IErrorInfo errorInfo)
        {
            // Only the state is reset; a previous error description is left in place.
            errorInfo.ErrorState = ErrorState.OK;

            return true;
        }
    }
}
