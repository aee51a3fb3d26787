/*
 * Fallback validator for additional-property types the factory does not recognise: it checks no
 * values and adds all three names, AdditionalProperty, Operator and Value, to the caller's
 * InvalidAttributeProperties.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Common.Services.Utility;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.ValidationEngine.DefaultValidationEngine
{
    internal class NullAdditionalPropertyValidator : IAdditionalPropertyValidator
    {
        readonly List<String> m_AdditionalProperty = new List<String>
        {
            "AdditionalProperty",
            "Operator",
            "Value"
        };

        public void ValidateAdditionalProperty(IDictionary<String, Object> additionalPropertyAttributes, ValidationResult validationResult)
        {
            if (additionalPropertyAttributes == null)
            {
                throw new ArgumentNullException("additionalPropertyAttributes");
            }
            // Beyond the null check the dictionary is never read, so any non-null entry, however
            // well formed, gets the same three names.
            validationResult.InvalidAttributeProperties.AddRange(m_AdditionalProperty);
        }
    }
}
