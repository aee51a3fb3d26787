/*
 * Checks one additional-property entry of the DataType kind and writes its findings into the
 * ValidationResult the caller passes in, letting many entries share one result. Keys are first
 * compared with the three accepted names by AdditionalPropertyValidationUtility; then Operator and
 * Value are each checked against a config entry under the "DataType" scope, and a true result adds
 * that name to InvalidAttributeProperties.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine.DefaultValidationEngine.AdditionalProperty
{
    internal class DataTypeValidator : IAdditionalPropertyValidator
    {
        /// <summary>
        /// The same three accepted names as the BlockType, MemberType and null validators.
        /// </summary>
        readonly List<String> m_AdditionalProperty = new List<String>
                                                         {
                                                             "AdditionalProperty",
                                                             "Operator",
                                                             "Value"
                                                         };

        /// <summary>
        /// Only the dictionary is null-checked here; validationResult has to be non-null, because
        /// its InvalidAttributeProperties list is appended to directly.
        /// </summary>
        public void ValidateAdditionalProperty(IDictionary<String, Object> additionalPropertyAttributes, ValidationResult validationResult)
        {
            if (additionalPropertyAttributes == null)
            {
                throw new ArgumentNullException("additionalPropertyAttributes");
            }

            AdditionalPropertyValidationUtility validationUtility = new AdditionalPropertyValidationUtility();

            validationUtility.CheckForMissingAndInvalidKeys(additionalPropertyAttributes, m_AdditionalProperty, validationResult);

            if (validationUtility.CheckPropertyValue(additionalPropertyAttributes, "DataType", "Operator", "AdditionalPropertyOperatorConfig"))
            {
                validationResult.InvalidAttributeProperties.Add("Operator");
            }

            // Independent of the Operator check above, so one entry can report both names.
            if (validationUtility.CheckPropertyValue(additionalPropertyAttributes, "DataType", "Value", "AdditionalPropertyValueConfig"))
            {
                validationResult.InvalidAttributeProperties.Add("Value");
            }


        }
    }
}
